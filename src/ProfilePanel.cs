/// <summary>
/// Number formats shared by the profile and the other panels.
/// </summary>
public static class ProfilePanel
{
    /// <summary>
    /// Composite format ReadableNumber.GetShortNumber uses for a shortened number with a fraction:
    /// two decimals, e.g. "1.25 MILLION". Whole numbers and numbers below a million keep their own
    /// formats.
    /// </summary>
    public static string DecimalFormat = "{0:n2}";
}
