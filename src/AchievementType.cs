/// <summary>
/// The platform (Google Play / Game Center) achievements; SocialManager maps each to its id.
/// </summary>
public enum AchievementType
{
    HireAllOverlords,
    UnockAllAreas,
    FirstWarp,
    Warp10,
    Warp20,
    Hire50,
    Hire100,
    Hire200,
    Hire300,
    Hire400,
    Hire500
}
