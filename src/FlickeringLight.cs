using UnityEngine;
using UnityEngine.UI;

public class FlickeringLight : MonoBehaviour
{

    public float speed = 10f;
    public float magnitude = 1f;

    Vector3 scale;
    Image lightImage;

	// Use this for initialization
	void Start () {
        lightImage = GetComponent<Image>();
        scale = lightImage.rectTransform.localScale;
	}

    void OnEnable()
    {
        // OnEnable runs before Start, so the resting scale is captured here the first time.
        if(lightImage == null)
        {
            lightImage = GetComponent<Image>();
            scale = lightImage.rectTransform.localScale;
        }

        // Restoring the resting scale clears drift left by the frame-to-frame additions.
        ResetScale();
    }

    void OnDisable()
    {
        ResetScale();
    }

    void OnApplicationFocus(bool isInFocus)
    {
        ResetScale();
    }

    private void ResetScale()
    {
        if(lightImage != null)
        {
            lightImage.rectTransform.localScale = scale;
        }
    }

    void Update ()
    {

        // A sine offset from the resting scale, so the light flickers around it by up to
        // plus or minus magnitude.
        float delta = Mathf.Sin(Time.time * speed) * magnitude;
        RectTransform rt = lightImage.rectTransform;
        rt.localScale = scale + new Vector3(delta, delta, 0);

    }
}
