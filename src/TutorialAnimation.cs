/*
 * Serves as the base for tutorial animations, with subclasses deciding when to show and how to
 * queue. This class drives the animator's show flag and remembers the last state in isShown. It
 * mirrors that state into the manager's TutorialIsEnabled. OnEnable reapplies the remembered state
 * to the animator.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialAnimation : MonoBehaviour
{
    public abstract void Show(bool shouldShow);
    public abstract bool QueuedSuccessfully(ref List<TutorialAnimation> queue);

    protected Animator animator;
    protected int showHash;

    public bool shouldTriggerAliensView = true;

    protected bool isShown;

    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        SetAnimator(isShown);
    }

    protected void Init()
    {
        animator = GetComponent<Animator>();
        // Init is lazy: every path that touches the animator calls it when animator is null,
        // because Show can run before Start.
        showHash = MenuAnimationManager.showTutorialAnimHash;
    }

    protected void EnableTutorial(bool shouldShow)
    {
        SetAnimator(shouldShow);

        MenuAnimationManager.Instance.TutorialIsEnabled = shouldShow;
    }

    private void SetAnimator(bool shouldShow)
    {
        if (animator == null)
        {
            Init();
        }

        isShown = shouldShow;
        animator.SetBool(showHash, shouldShow);
    }
}
