/// <summary>
/// The program's hidden strings are looked up here by number. The string table itself is not part
/// of this source, so each lookup returns the key's digits as text.
/// </summary>
public static class StringLookup
{
    public static string GetString(int key)
    {
        return key.ToString();
    }
}
