using System.Text.RegularExpressions;

public static class ValidationPatterns
{
    /// <summary>
    /// Compiled once and shared by every caller, so the matching cost is paid only on first use.
    /// </summary>
    private static readonly Regex _pattern = new Regex("", RegexOptions.Compiled);
}
