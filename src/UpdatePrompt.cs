/*
 * Shows an elapsed time set in static fields, split into days, hours, minutes and seconds, plus
 * the supplies earned, each time the prompt is enabled. If the game manager finds the user's
 * supplies quantity out of range, it triggers the max-supplies victory and closes the prompt
 * instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class UpdatePrompt : MonoBehaviour
{
    /// <summary>
    /// Set by other code before the prompt is enabled; for example 90061 seconds shows as 1d, 1h,
    /// 1m, 1s.
    /// </summary>
    public static TimeSpan TimeToShow;
    public static double SuppliesEarned;

    public static string DaysFormat = "{0}d";
    public static string HoursFormat = "{0}h";
    public static string MinutesFormat = "{0}m";
    public static string SecondsFormat = "{0}s";

    public Text daysText;
    public Text hoursText;
    public Text minutesText;
    public Text secondsText;

    public Text suppliesEarnedText;

    void OnEnable()
    {
        daysText.text = String.Format(DaysFormat, TimeToShow.Days);
        hoursText.text = String.Format(HoursFormat, TimeToShow.Hours);
        minutesText.text = String.Format(MinutesFormat, TimeToShow.Minutes);
        secondsText.text = String.Format(SecondsFormat, TimeToShow.Seconds);

        suppliesEarnedText.text = ReadableNumber.GetShortNumber(SuppliesEarned, ProfilePanel.DecimalFormat);
        // The range check runs after the texts are filled, so a victory replaces an already
        // populated prompt.
        if (GameManager.Instance.SuppliesAreOutOfRange(BackendClient.ClientManager.Instance.TheClient.TheUser.GetCurrencyMatchingShortCode(GameManager.SuppliesCurrencyCode).Quantity))
        {
            GameManager.Instance.TriggerVictory(GameManager.VictoryType.MaxSupplies);
            MenuAnimationManager.Instance.TriggerUpdatePrompt(false);
            return;
        }
    }

    public void OnCloseButton()
    {
        MenuAnimationManager.Instance.TriggerUpdatePrompt(false);
    }
}
