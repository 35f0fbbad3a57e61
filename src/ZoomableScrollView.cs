/*
 * Adds two-finger pinch zoom to a ScrollRect. Each frame, CheckPinch measures how the distance
 * between two touches changed, and Zoom steps the scale of scrollContent up or down between
 * minScale and maxScale. While two fingers are down, scrolling is stopped and turned off; it comes
 * back only when no finger touches the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomableScrollView : MonoBehaviour
{
    private const float MAX_PINCH_DISTANCE = 1000;

    ScrollRect scrollRect;
    public GameObject scrollContent;
    public float maxScale = 2f;
    public float minScale = 1f;
    public float zoomSpeed = 0.25f;

    // Use this for initialization
    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckPinch();
    }

    void Zoom(float direction, bool pinching)
    {
        if (direction > 0)
        {
            // Only x is checked, but the scale is always set to the same value on all axes. One
            // step can overshoot: 1.99 goes to 2.015, and the next spreading frame snaps it back
            // to 2.
            if (scrollContent.transform.localScale.x < maxScale)
            {
                // Each zooming frame adds a fixed 0.1 times zoomSpeed (0.025 by default), no
                // matter how far the fingers moved.
                scrollContent.transform.localScale += Vector3.one * 0.1f * 1 * zoomSpeed;
            }
            else
            {
                scrollContent.transform.localScale = Vector3.one * maxScale;
            }
        }
        else if (direction < 0)
        {
            if (scrollContent.transform.localScale.x > minScale)
            {
                scrollContent.transform.localScale += Vector3.one * 0.1f * -1 * zoomSpeed;
            }
            else
            {
                scrollContent.transform.localScale = Vector3.one * minScale;
            }
        }
    }

    void CheckPinch()
    {
        if (Input.touchCount == 2 &&
            Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(1).phase != TouchPhase.Ended)
        {
            //Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            //Find the magnitude of the vector (the distance) between the touches in each frame.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            float movementThresholdToPreventPinchMisFiring = 0.5f;
            // Both fingers must each move more than 0.5 pixels this frame before any zoom happens;
            // scrolling is still frozen below that.
            if (touchZero.deltaPosition.magnitude > movementThresholdToPreventPinchMisFiring &&
               touchOne.deltaPosition.magnitude > movementThresholdToPreventPinchMisFiring)
            {
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                //Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
                // A positive difference means the fingers spread apart and the view zooms in, a
                // negative one zooms out, and zero changes nothing.
                Zoom(deltaMagnitudeDiff, true);
            }
            scrollRect.StopMovement();
            scrollRect.horizontal = false;
            scrollRect.vertical = false;
        }
        else
        {
            // If one finger stays down after a pinch, scrolling stays off until every finger is
            // lifted.
            if (Input.touchCount == 0)
            {
                scrollRect.horizontal = true;
                scrollRect.vertical = true;
            }
        }
    }
}
