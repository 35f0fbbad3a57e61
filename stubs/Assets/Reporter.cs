// Stand-in for Reporter (the outside in-game "Logs Viewer" asset, global namespace), not the real
// asset: nothing is drawn. While enabled it listens to Application.logMessageReceived and keeps
// the last MaxLogLines messages; OnGUIDraw (called by the game's ReporterGUI from OnGUI) only
// counts the draws.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>How many messages are kept.</summary>
    public const int MaxLogLines = 100;

    private readonly List<string> logLines = new List<string>();

    /// <summary>How many times OnGUIDraw was called.</summary>
    public int DrawCount { get; private set; }

    /// <summary>The last messages seen, oldest first, each as "Type: message".</summary>
    public IList<string> LogLines
    {
        get { return logLines.AsReadOnly(); }
    }

    void OnEnable()
    {
        Application.logMessageReceived += CaptureLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= CaptureLog;
    }

    public void OnGUIDraw()
    {
        DrawCount++;
    }

    private void CaptureLog(string condition, string stackTrace, LogType type)
    {
        logLines.Add(type + ": " + condition);
        if (logLines.Count > MaxLogLines)
        {
            logLines.RemoveAt(0);
        }
    }
}
