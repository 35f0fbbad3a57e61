/*
 * Shows or hides a tutorial immediately and skips the call when the animator already holds the
 * requested state. When showing, it snaps to the monster view if so configured.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantTutorialAnimation : TutorialAnimation
{
    public override void Show(bool shouldShow)
    {
        if (animator == null)
        {
            Init();
        }

        if (shouldShow == animator.GetBool(showHash))
            return;

        EnableTutorial(shouldShow);

        if (shouldTriggerAliensView && shouldShow)
            MenuAnimationManager.Instance.SnapToMonsterView();
    }

    public override bool QueuedSuccessfully(ref List<TutorialAnimation> queue)
    {
       // Puts this at the front of the queue, but only while a tutorial is enabled.
       if(MenuAnimationManager.Instance.TutorialIsEnabled)
        {
            queue.Insert(0, this);
            return true;
        }

        return false;
        //only queue when tutorial is enabled!
    }
}
