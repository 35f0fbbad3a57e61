/*
 * Lifts one UI element above a tutorial overlay by giving its Canvas override sorting at order 8.
 * On enable, a coroutine waits for the end of the frame and then, for non-custom types with no
 * element set, picks a button on the first or second alien cell. That cell is found by matching
 * its name text to the planet's monster at that index. Update keeps the override on, and the
 * static HighlightProgressBar flag also lifts the first alien's timer panel. OnDisable undoes both
 * and clears the flag.
 */
using System.Collections;
using UnityEngine;
using AssemblyCSharp;

public class TutorialPopover : MonoBehaviour
{
    public enum TutorialType
    {
        Custom = 0,
        FirstAlienExploreButton,
        FirstAlienHireButton,
        SecondAlienHireButton,
        FirstAlienInformationButton
    }

    public Canvas elementToHighlight;
    public GameObject alienContent;
    public TutorialType tutorialType;

    /// <summary>
    /// This flag is shared by all popovers, and the first one to disable while it is set clears it.
    /// </summary>
    public static bool HighlightProgressBar = false;

    void OnEnable()
    {
        StartCoroutine(WaitForAlienView());
    }

    private void Update()
    {
        if (HighlightProgressBar && elementToHighlight != null)
        {
            // The cell is looked up by name again on every frame while the flag is set.
            GetAlienCellByIndex(0).timerPanelRectTransform.GetComponent<Canvas>().overrideSorting = true;
            GetAlienCellByIndex(0).timerPanelRectTransform.GetComponent<Canvas>().sortingOrder = 8;
        }

        if (elementToHighlight != null && !elementToHighlight.overrideSorting)
            elementToHighlight.overrideSorting = true;
    }

    private AlienTableViewCell GetAlienCellByIndex(int index)
    {
        AlienTableViewCell[] cells = alienContent.GetComponentsInChildren<AlienTableViewCell>();
        foreach(AlienTableViewCell cell in cells)
        {
            // The name match ignores case; the method returns null when no cell shows that alien.
            if(cell.nameText.text.ToLower() == GameManager.Instance.CurrentPlanet.GetMonsterByIndex(index).Name.ToLower())
            {
                return cell;
            }
        }

        return null;
    }

    void OnDisable()
    {
        if (elementToHighlight != null)
        {
            elementToHighlight.overrideSorting = false;
        }

        if(HighlightProgressBar)
        {
            GetAlienCellByIndex(0).timerPanelRectTransform.GetComponent<Canvas>().overrideSorting = false;
            HighlightProgressBar = false;
        }
    }

    IEnumerator WaitForAlienView()
    {
        // Waiting until the end of the frame gives the alien cells time to exist before they are
        // searched.
        yield return new WaitForEndOfFrame();

        // The Custom type relies only on the element assigned to the field.
        if(elementToHighlight == null && tutorialType != TutorialType.Custom)
        {
            switch(tutorialType)
            {
                case TutorialType.FirstAlienExploreButton:
                    elementToHighlight = GetAlienCellByIndex(0).exploreButton.GetComponent<Canvas>();
                    break;
                case TutorialType.FirstAlienHireButton:
                    elementToHighlight = GetAlienCellByIndex(0).buyButton.GetComponent<Canvas>();
                    break;
                case TutorialType.SecondAlienHireButton:
                    elementToHighlight = GetAlienCellByIndex(1).buyButton.GetComponent<Canvas>();
                    break;
                case TutorialType.FirstAlienInformationButton:
                    elementToHighlight = GetAlienCellByIndex(0).descriptionButton.GetComponent<Canvas>();
                    break;
            }
        }

        if (elementToHighlight != null)
        {
            elementToHighlight.overrideSorting = true;
            elementToHighlight.sortingOrder = 8;
        }
    }
}
