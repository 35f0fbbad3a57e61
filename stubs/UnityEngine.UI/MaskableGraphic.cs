// Stand-in for UnityEngine.UI.MaskableGraphic (Unity UI package), not the real engine: only the
// class in the hierarchy (base of Text and Image); no masking.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
