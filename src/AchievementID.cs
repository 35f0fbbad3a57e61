/// <summary>
/// Pairs an achievement with its platform id (SocialManager's inspector arrays).
/// </summary>
[System.Serializable]
public class AchievementID
{
    public AchievementType type;
    public string id;
}
