/*
 * Widens the grid cells so that constraintCount columns fill the width of this object's
 * RectTransform. It recomputes the size whenever the rect's dimensions change, and it leaves the
 * cell height as it is. Both components are looked up on the same GameObject the first time they
 * are read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class AdaptiveGridLayout : MonoBehaviour {

        /// <summary>
        /// Cached on first read by the property below, unless a value is assigned through the
        /// setter first.
        /// </summary>
        private GridLayoutGroup theGridLayoutGroup;
        private RectTransform theRectTransform;

        public GridLayoutGroup TheGridLayoutGroup
        {
            get
            {
                if(theGridLayoutGroup == null)
                {
                    theGridLayoutGroup = GetComponent<GridLayoutGroup>();
                }
                
                return theGridLayoutGroup;
            }
            set
            {
                theGridLayoutGroup = value;
            }
        }

        public RectTransform TheRectTransform
        {
            get
            {
                if(theRectTransform == null)
                {
                    theRectTransform = GetComponent<RectTransform>();
                }

                return theRectTransform;
            }
            set
            {
                theRectTransform = value;
            }
        }

        void OnRectTransformDimensionsChange () {
            AdjustGridCellSize();
        }

        void AdjustGridCellSize()
        {
            // Subtracts the horizontal padding once for each gap between columns, then divides the
            // rest by the column count; the height is kept. For example, a width of 600, a
            // padding.horizontal of 20 and 3 columns give (600 - 20*2)/3 ≈ 186.67.
            TheGridLayoutGroup.cellSize = new Vector2((TheRectTransform.rect.width - (TheGridLayoutGroup.padding.horizontal * (TheGridLayoutGroup.constraintCount - 1)))/TheGridLayoutGroup.constraintCount, TheGridLayoutGroup.cellSize.y);
        }
    }
}
