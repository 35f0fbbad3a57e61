using UnityEngine;

/// <summary>
/// Manages the frames per second
/// </summary>
public class FPSManager : MonoBehaviour
{

    public static int MobileTargetFPS = 30;
    public static int DesktopTargetFPS = 60;

    // Use this for initialization  
    void Awake()
    {
        // Caps the whole application at 30 frames per second on every platform.
        Application.targetFrameRate = MobileTargetFPS;
    }
}
