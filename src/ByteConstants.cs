#region

using System.Security.Cryptography;
using System.Text;

#endregion

/// <summary>
/// Byte arrays built once, when the class is first used, from looked-up strings.
/// </summary>
public static class ByteConstants
{
    private static readonly byte[] firstBytes = Encoding.UTF8.GetBytes(StringLookup.GetString(1528225101));

    /// <summary>
    /// Built from the same lookup key as the first array, so both hold the same bytes.
    /// </summary>
    private static readonly byte[] secondBytes = Encoding.UTF8.GetBytes(StringLookup.GetString(1528225101));
}
