/*
 * Scrolls a UI Image rightward without end by pairing it with a clone placed one width to its
 * left. The original instance makes the clone in Start, matches the clone's size to its own each
 * frame, keeps the two edge to edge, and makes a new clone if the old one is gone. Both instances
 * move themselves right and jump back to one width left of zero once they pass the parent Image's
 * width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingTexture : MonoBehaviour
{

    public float scrollSpeed = 10f;

    Image originalBar;
    GameObject duplicateBar;
    [HideInInspector]
    public bool isAChild = false;

    /// <summary>
    /// Update does nothing until Start has set originalBar.
    /// </summary>
    bool wasInitialized = false;

    // Use this for initialization
    void Start()
    {
        originalBar = GetComponent<Image>();

        if (isAChild == false)
        {
            // The original starts at x 0 so that the clone can be placed relative to it.
            originalBar.rectTransform.anchoredPosition = new Vector2(0, originalBar.rectTransform.anchoredPosition.y);
            CreateChildBar();
        }

        wasInitialized = true;
    }

    void CreateChildBar()
    {
        duplicateBar = Instantiate(this.gameObject);
        duplicateBar.transform.SetParent(this.transform.parent, false);
        duplicateBar.transform.SetSiblingIndex(1);
        duplicateBar.GetComponent<ScrollingTexture>().isAChild = true;
        duplicateBar.GetComponent<Image>().rectTransform.sizeDelta = originalBar.rectTransform.sizeDelta;
        // A 400-wide bar at x 0 puts the clone at x -400, so their edges meet.
        duplicateBar.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(originalBar.rectTransform.anchoredPosition.x - originalBar.rectTransform.sizeDelta.x, originalBar.rectTransform.anchoredPosition.y);
    }

    void OnDisable()
    {
        // Only the original destroys the clone; Update builds a new one after the component is
        // enabled again.
        if(duplicateBar != null && isAChild == false)
        {
            Destroy(duplicateBar);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (wasInitialized == false)
        {
            return;
        }

        if(duplicateBar == null && isAChild == false)
        {
            CreateChildBar();
        }

        if(isAChild == false)
        {
            duplicateBar.GetComponent<Image>().rectTransform.sizeDelta = originalBar.rectTransform.sizeDelta;

            // The bar further right leads, and the other is put exactly one width to its left, so
            // the two never drift apart and open a gap.
            if(duplicateBar.GetComponent<Image>().rectTransform.anchoredPosition.x < originalBar.rectTransform.anchoredPosition.x)
            {
                duplicateBar.GetComponent<Image>().rectTransform.anchoredPosition = new Vector2(originalBar.rectTransform.anchoredPosition.x - originalBar.rectTransform.sizeDelta.x, originalBar.rectTransform.anchoredPosition.y);
            }
            else
            {
                originalBar.rectTransform.anchoredPosition = new Vector2(duplicateBar.GetComponent<Image>().rectTransform.anchoredPosition.x - duplicateBar.GetComponent<Image>().rectTransform.sizeDelta.x, duplicateBar.GetComponent<Image>().rectTransform.anchoredPosition.y);
            }
        }
        
        originalBar.rectTransform.anchoredPosition += new Vector2(Time.deltaTime * scrollSpeed, 0);

        // After passing the parent's width, the bar jumps to one width left of zero, behind its
        // partner.
        if(originalBar.rectTransform.anchoredPosition.x >= originalBar.transform.parent.GetComponent<Image>().rectTransform.sizeDelta.x)
        {
            originalBar.rectTransform.anchoredPosition = new Vector2(-originalBar.rectTransform.sizeDelta.x, originalBar.rectTransform.anchoredPosition.y);
        }
    }
}
