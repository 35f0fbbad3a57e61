/*
 * Acts as an instant tutorial that also toggles a second box in step with the main animation.
 */
using UnityEngine;

public class OverlordsTutorialAnimation : InstantTutorialAnimation
{
    public GameObject secondaryTutorialBox;

    public override void Show(bool shouldShow)
    {
       base.Show(shouldShow);
        secondaryTutorialBox.SetActive(shouldShow);
    }
}
