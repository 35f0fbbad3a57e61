// Stand-in for Reporter (the outside in-game "Logs Viewer" asset, global namespace), not the real
// asset: nothing is drawn; OnGUIDraw (called by the game's ReporterGUI from OnGUI) does nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
