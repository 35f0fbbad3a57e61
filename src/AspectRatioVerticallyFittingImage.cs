/*
 * Keeps this element's layout height in proportion to a sprite. Whenever the rect transform
 * resizes, the preferred height becomes the width times the texture's height over its width.
 * Components are cached in Start, so resizes before then are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectRatioVerticallyFittingImage : MonoBehaviour
{
    public Image imageToFitFor;

    private LayoutElement layoutElement;
    private RectTransform rectTransform;

    void Start()
    {
        layoutElement = GetComponent<LayoutElement>();
        rectTransform = GetComponent<RectTransform>();
    }

    void OnRectTransformDimensionsChange()
    {
        if (imageToFitFor == null || layoutElement == null || rectTransform == null)
            return;

        float width = rectTransform.sizeDelta.x;
        // Example: a texture 200 wide and 100 tall gives 0.5, so a width of 300 yields a preferred
        // height of 150.
        float widthToHeightRatio = (float)imageToFitFor.sprite.texture.height / (float)imageToFitFor.sprite.texture.width;

        layoutElement.preferredHeight = width * widthToHeightRatio;
    }
}
