// Stand-in for UnityEngine.UI.Image (Unity UI package), not the real engine: holds the sprite;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
