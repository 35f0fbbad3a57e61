using System;

/// <summary>
/// One in-game achievement. The defaults (Data/achievements.json) hold only Code, Name and
/// Description; IsUnlocked and UnlockedDate are progress and come from the save.
/// </summary>
public class Achievement
{
    public string Code
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }

    public bool IsUnlocked
    {
        get;
        set;
    }

    /// <summary>
    /// UTC time of the unlock; null while locked.
    /// </summary>
    public DateTime? UnlockedDate
    {
        get;
        set;
    }
}
