/*
 * Fires the Animator's idle trigger at random intervals for as long as the object lives, by having
 * a coroutine wait, set the trigger, then start a new copy of itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienAnimationManager : MonoBehaviour
{
    
    public static float MaxAnimationDelayPeriod = 25f;
    
    Animator animator;
    private int triggerIdleHash;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();

        triggerIdleHash = Animator.StringToHash("TriggerIdle");
        
        // The inner Random.Range picks a lower bound between 0 and the maximum, and the outer one
        // picks a delay between that bound and the maximum, so delays lean toward the long end; a
        // bound of 10 gives 10 to 25 seconds.
        StartCoroutine(TriggerAnimationAfterIdlePeriod(Random.Range(Random.Range(0, MaxAnimationDelayPeriod), MaxAnimationDelayPeriod)));
    }

    IEnumerator TriggerAnimationAfterIdlePeriod(float period)
    {
        yield return new WaitForSeconds(period);

        // With no Animator the trigger is skipped, but the waiting loop still goes on.
        if(animator != null)
        {
            animator.SetTrigger(triggerIdleHash);
        }
        
        StartCoroutine(TriggerAnimationAfterIdlePeriod(Random.Range(Random.Range(0, MaxAnimationDelayPeriod), MaxAnimationDelayPeriod)));
    }
}
