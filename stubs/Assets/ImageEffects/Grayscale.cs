// Stand-in for UnityStandardAssets.ImageEffects.Grayscale (Unity's standard-assets image effect),
// not the real asset: nothing is rendered; the game only turns it on and off (Behaviour.enabled).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
    }
}
