/*
 * Shows a tutorial only after a quiet period. Show(true) sets the shared on-hold flag and starts a
 * coroutine that adds up frame time, restarting the count while any tutorial is enabled. When the
 * count finishes it shows this tutorial, clears the hold and may snap to the monster view.
 * Show(false), or Show(true) while a hold is already set, cancels this component's pending delay,
 * clears the hold and sets visibility at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedTutorialAnimation : TutorialAnimation
{
    public float delayAmount = 10f;

    private Coroutine delayCoroutine;

    public override void Show(bool shouldShow)
    {
        if(animator == null)
        {
            Init();
        }

        if (shouldShow && !MenuAnimationManager.Instance.TutorialIsOnHold)
        {
            DelayTutorial();
        }
        else
        {
            if (delayCoroutine != null)
            {
                StopCoroutine(delayCoroutine);
                delayCoroutine = null;

                MenuAnimationManager.Instance.TutorialIsOnHold = false;
            }

            EnableTutorial(shouldShow);
        }
    }

    public override bool QueuedSuccessfully(ref List<TutorialAnimation> queue)
    {
        // Adds this to the end of the queue, behind others, but only while a tutorial is showing
        // or waiting.
        if(MenuAnimationManager.Instance.TutorialIsEnabled || MenuAnimationManager.Instance.TutorialIsOnHold)
        {
            queue.Add(this);
            return true;
        }

        return false;
    }

    private void DelayTutorial()
    {
        // Allows only one countdown per component.
        if (delayCoroutine == null)
        {
            MenuAnimationManager.Instance.TutorialIsOnHold = true;
            delayCoroutine = StartCoroutine(ShowDelayedTutorialCR(delayAmount));
        }
    }

    private IEnumerator ShowDelayedTutorialCR(float delay)
    {
        float totalTimePassed = 0f;

        while(totalTimePassed < delay)
        {
            totalTimePassed += Time.deltaTime;

            // Example: with a delay of 10 and another tutorial enabled at 6 s, the count drops to
            // 0, so this one appears 10 s after that tutorial closes.
            if(MenuAnimationManager.Instance.TutorialIsEnabled)
                totalTimePassed = 0f;

            yield return null;
        }

        EnableTutorial(true);
        MenuAnimationManager.Instance.TutorialIsOnHold = false;

        if (shouldTriggerAliensView)
            MenuAnimationManager.Instance.SnapToMonsterView();

        delayCoroutine = null;
    }
}
