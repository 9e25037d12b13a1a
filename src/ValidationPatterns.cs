using System.Text.RegularExpressions;

public static class ValidationPatterns
{
    /// <summary>
    /// Compiled once and shared by every caller, so the matching cost is paid only on first use.
    /// </summary>
    private static readonly Regex _pattern = new Regex(@"^(\d{1,9})\.(\d{1,9})\.(\d{1,9})$", RegexOptions.Compiled);

    /// <summary>
    /// Returns the candidate when it is a dotted three-number version newer than current, compared
    /// part by part as numbers; otherwise current.
    /// </summary>
    public static string NewerVersion(string candidate, string current)
    {
        Match next = _pattern.Match(candidate ?? string.Empty);
        Match now = _pattern.Match(current ?? string.Empty);
        if (!next.Success)
        {
            return current;
        }

        for (int part = 1; part <= 3; part++)
        {
            int difference = int.Parse(next.Groups[part].Value) - (now.Success ? int.Parse(now.Groups[part].Value) : 0);
            if (difference != 0)
            {
                return difference > 0 ? candidate : current;
            }
        }

        return current;
    }
}
