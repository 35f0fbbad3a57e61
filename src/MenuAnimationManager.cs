using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the menus, prompts and overlays, plays the menu effects and runs the tutorial
/// queue: one tutorial highlight holds the screen at a time, later requests wait in the queue and
/// the next one starts when the shown one is hidden.
/// </summary>
public class MenuAnimationManager : SingletonBehaviour<MenuAnimationManager>
{
    public delegate void SnapToAlienView();
    public static event SnapToAlienView OnSnapToAlienView;

    /// <summary>
    /// Hash of the Animator bool every tutorial highlight shows and hides with. Set by the static
    /// initializer, so it is ready before any TutorialAnimation starts.
    /// </summary>
    public static int showTutorialAnimHash = Animator.StringToHash("ShowTutorial");

    /// <summary>
    /// Animator trigger that plays the warp particles after a relic reset.
    /// </summary>
    public static string WarpParticlesTrigger = "TriggerWarpParticles";

    #region Tutorials
    public TutorialAnimation GameBackstoryTutorial;
    public TutorialAnimation SuppliesTutorial;
    public TutorialAnimation RelicCurrencyTutorial;
    public TutorialAnimation UnobtaniumTutorial;
    public TutorialAnimation AlienTappingTutorial;
    public TutorialAnimation KeepCollectingTutorial;
    public TutorialAnimation HireAlienTutorial;
    public TutorialAnimation HireSecondAlienTutorial;
    public TutorialAnimation OverlordHiringTutorial;
    public TutorialAnimation AlienDescriptionTutorial;
    public TutorialAnimation HiringMultiplierAlienTutorial;
    public TutorialAnimation IncentivizedAdsTutorial;
    public TutorialAnimation RelicsTutorial;
    public TutorialAnimation GoToMapTutorial;
    public TutorialAnimation ProfilePanelTutorial;
    public TutorialAnimation MapTutorial;
    public TutorialAnimation MapAreasTutorial;
    public TutorialAnimation IncomeSliderTutorial;

    /// <summary>
    /// The one flag shared by all tutorials: a tutorial highlight is shown. TutorialAnimation
    /// writes it whenever any tutorial shows or hides.
    /// </summary>
    public bool TutorialIsEnabled { get; set; }

    /// <summary>
    /// A DelayedTutorialAnimation is counting down and holds the tutorial slot meanwhile.
    /// </summary>
    public bool TutorialIsOnHold { get; set; }

    /// <summary>
    /// Tutorials waiting for the slot. Instant tutorials go to the front, delayed ones to the back
    /// (TutorialAnimation.QueuedSuccessfully decides).
    /// </summary>
    private List<TutorialAnimation> tutorialQueue = new List<TutorialAnimation>();
    #endregion

    #region Panels
    public GameObject UpdatePromptPanel;
    public GameObject SupplyDropPromptPanel;
    public GameObject VictoryMessagePanel;
    public GameObject VictoryRestartMessagePanel;
    public GameObject LoadingMessagePanel;
    public GameObject UnlockNotificationPanel;
    public GameObject UnobtaniumWarningMessagePanel;
    public GameObject AreaUpgradeMenuPanel;
    public GameObject AlienSpeedUpgradeMenuPanel;
    public GameObject MapWatchAdPromptPanel;
    public GameObject MaxedOutSuppliesWarningPanel;
    public GameObject UnprocessedOrePromptPanel;

    /// <summary>
    /// The unlock notification is a toast: it closes itself after this many seconds.
    /// </summary>
    public float UnlockNotificationDuration = 3f;

    private Coroutine unlockNotificationCoroutine;
    #endregion

    #region Animations
    public Animator WarpParticlesAnimator;
    #endregion

    #region Tutorial Queue
    /// <summary>
    /// Shows (true) or hides (false) one tutorial. A tutorial asked to show while another holds
    /// the slot waits in the queue; hiding one starts the next queued tutorial once the slot is
    /// free.
    /// </summary>
    public void ShowTutorial(TutorialAnimation tutorial, bool shouldShow)
    {
        if (tutorial == null)
        {
            return;
        }

        if (shouldShow)
        {
            // Callers repeat their requests (for example on every currency change), so a tutorial
            // already shown or already waiting is not queued again.
            if (tutorialQueue.Contains(tutorial) || IsTutorialShown(tutorial))
            {
                return;
            }

            if (!tutorial.QueuedSuccessfully(ref tutorialQueue))
            {
                tutorial.Show(true);
            }
        }
        else
        {
            bool wasShown = IsTutorialShown(tutorial);
            bool wasOnHold = TutorialIsOnHold;
            bool wasEnabled = TutorialIsEnabled;

            // A hide request also cancels a pending show.
            tutorialQueue.Remove(tutorial);
            tutorial.Show(false);

            // A delayed tutorial clears the shared flag even when it was never shown; the tutorial
            // that is shown still holds the screen.
            TutorialIsEnabled = wasEnabled && !wasShown;

            // Only a tutorial that held the slot (shown, or counting down) lets the next one in;
            // callers also hide tutorials that were never shown.
            if (wasShown || (wasOnHold && !TutorialIsOnHold))
            {
                ShowNextQueuedTutorial();
            }
        }
    }

    /// <summary>
    /// For a tutorial's own close button (a button passes one argument): hides it and moves on to
    /// the next queued tutorial.
    /// </summary>
    public void HideTutorial(TutorialAnimation tutorial)
    {
        ShowTutorial(tutorial, false);
    }

    public void CleanTutorialQueue()
    {
        tutorialQueue.Clear();
    }

    private void ShowNextQueuedTutorial()
    {
        if (TutorialIsEnabled || TutorialIsOnHold || tutorialQueue.Count == 0)
        {
            return;
        }

        TutorialAnimation next = tutorialQueue[0];
        tutorialQueue.RemoveAt(0);

        if (next != null)
        {
            next.Show(true);
        }
    }

    private static bool IsTutorialShown(TutorialAnimation tutorial)
    {
        Animator animator = tutorial.GetComponent<Animator>();
        return animator != null && animator.GetBool(showTutorialAnimHash);
    }

    /// <summary>
    /// Brings the alien list into view so a tutorial's target can be seen.
    /// </summary>
    public void SnapToMonsterView()
    {
        if (OnSnapToAlienView != null)
        {
            OnSnapToAlienView();
        }
    }
    #endregion

    #region Prompts & Menus
    public void TriggerUpdatePrompt(bool show)
    {
        SetPanel(UpdatePromptPanel, show);
    }

    public void TriggerSupplyDropPrompt(bool show)
    {
        SetPanel(SupplyDropPromptPanel, show);
    }

    public void TriggerVictoryMessage(bool show)
    {
        SetPanel(VictoryMessagePanel, show);
    }

    /// <summary>
    /// The restart confirmation opens over the victory message. Closing it (GameManager's clean
    /// restart) ends the victory, so the victory message closes with it.
    /// </summary>
    public void TriggerVictoryRestartMessage(bool show)
    {
        SetPanel(VictoryRestartMessagePanel, show);

        if (!show)
        {
            SetPanel(VictoryMessagePanel, false);
        }
    }

    public void ShowLoadingMessage(bool show)
    {
        SetPanel(LoadingMessagePanel, show);
    }

    /// <summary>
    /// Shows the unlock toast, already filled by UnlockNotification, for UnlockNotificationDuration
    /// seconds; a new unlock restarts the time.
    /// </summary>
    public void TriggerUnlockNotification()
    {
        if (UnlockNotificationPanel == null)
        {
            return;
        }

        UnlockNotificationPanel.SetActive(true);

        if (unlockNotificationCoroutine != null)
        {
            StopCoroutine(unlockNotificationCoroutine);
        }

        unlockNotificationCoroutine = StartCoroutine(HideUnlockNotificationCR(UnlockNotificationDuration));
    }

    public void TriggerUnobtaniumWarningMessage()
    {
        TogglePanel(UnobtaniumWarningMessagePanel);
    }

    public void TriggerAreaUpgradeMenu()
    {
        TogglePanel(AreaUpgradeMenuPanel);
    }

    public void TriggerAlienSpeedUpgradeMenu()
    {
        TogglePanel(AlienSpeedUpgradeMenuPanel);
    }

    public void TriggerMapWatchAdPrompt()
    {
        TogglePanel(MapWatchAdPromptPanel);
    }

    public void TriggerMaxedOutSuppliesWarning()
    {
        TogglePanel(MaxedOutSuppliesWarningPanel);
    }

    public void TriggerUnprocessedOrePrompt()
    {
        TogglePanel(UnprocessedOrePromptPanel);
    }

    public void TriggerWarpParticles()
    {
        if (WarpParticlesAnimator != null)
        {
            WarpParticlesAnimator.SetTrigger(WarpParticlesTrigger);
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Opening a panel that is already open opens it afresh, so its OnEnable reads the new data
    /// (for example the next supply drop's reward).
    /// </summary>
    private void SetPanel(GameObject panel, bool show)
    {
        if (panel == null)
        {
            return;
        }

        if (show && panel.activeSelf)
        {
            panel.SetActive(false);
        }

        panel.SetActive(show);
    }

    private void TogglePanel(GameObject panel)
    {
        if (panel == null)
        {
            return;
        }

        panel.SetActive(!panel.activeSelf);
    }

    private IEnumerator HideUnlockNotificationCR(float delay)
    {
        yield return new WaitForSeconds(delay);

        UnlockNotificationPanel.SetActive(false);
        unlockNotificationCoroutine = null;
    }
    #endregion
}
