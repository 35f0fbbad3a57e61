using UnityEngine;

/// <summary>
/// Stand-in for a tutorial's animation clip: in the game the Animator's "ShowTutorial" state shows
/// the tutorial's box (text, close button, popover). The stand-in Animator plays no clips, so this
/// follows the bool and turns the box on and off, once per frame.
/// </summary>
public class TutorialBox : MonoBehaviour
{
    public GameObject box;

    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void LateUpdate()
    {
        bool shown = animator != null && animator.GetBool(MenuAnimationManager.showTutorialAnimHash);

        if (box != null && box.activeSelf != shown)
        {
            box.SetActive(shown);
        }
    }
}
