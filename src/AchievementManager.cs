using System;
using System.Collections.Generic;

/// <summary>
/// The in-game achievements (apart from the platform ones in SocialManager). GameManager.Load fills
/// Achievements from its TextAsset and the save, and GameManager.Save stores them.
/// </summary>
public class AchievementManager : SingletonBehaviour<AchievementManager>
{
    public static string AllMapAreasAchievementCode = "achievement_all_map_areas";
    public static string AllOverlordsAchievementCode = "achievement_all_overlords";

    /// <summary>
    /// Null until GameManager.Load.
    /// </summary>
    public List<Achievement> Achievements
    {
        get;
        set;
    }

    /// <summary>
    /// Unlocks the achievement with that code once; an unknown code or an achievement already
    /// unlocked changes nothing.
    /// </summary>
    public void TryUnlockAchievement(string achievementCode)
    {
        if (Achievements == null)
        {
            return;
        }

        Achievement achievement = Achievements.Find(x => x.Code == achievementCode);

        if (achievement == null || achievement.IsUnlocked)
        {
            return;
        }

        achievement.IsUnlocked = true;
        achievement.UnlockedDate = DateTime.UtcNow;
    }
}
