// Stand-in for UnityEngine.UI.Text (Unity UI package), not the real engine: holds the string;
// no font or rendering.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
