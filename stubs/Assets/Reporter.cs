// Stand-in for Reporter (the outside in-game "Logs Viewer" asset, global namespace), not the real
// asset: nothing is drawn; OnGUIDraw (called by the game's ReporterGUI from OnGUI) only counts the
// frames it was asked to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    /// <summary>Stand-in API: how many times OnGUIDraw was called.</summary>
    public int DrawCount { get; private set; }

    public void OnGUIDraw()
    {
        DrawCount++;
    }
}
