// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity UI package), not the real engine: padding,
// cell size and column count as plain values (Unity's defaults: 0, 100 x 100, 2); children are not
// laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        private int m_ConstraintCount = 2;

        public RectOffset padding { get; set; } = new RectOffset();
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value < 1 ? 1 : value; }
        }
    }
}
