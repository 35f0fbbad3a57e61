/*
 * Acts as a scroll view that jumps back to its top (vertical normalized position 1) whenever the
 * manager snaps to the alien view, and also when it is disabled. It listens for that event only
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScrollRect : ScrollRect
{
    protected override void OnEnable()
    {
        base.OnEnable();
        MenuAnimationManager.OnSnapToAlienView += MenuAnimationManager_OnSnapToAlienView;
    }

    void MenuAnimationManager_OnSnapToAlienView()
    {
        ResetPosition();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ResetPosition();
        MenuAnimationManager.OnSnapToAlienView -= MenuAnimationManager_OnSnapToAlienView;
    }

    private void ResetPosition()
    {
        verticalNormalizedPosition = 1f;
    }
}
