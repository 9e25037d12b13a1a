#region

using System.Security.Cryptography;
using System.Text;

#endregion

/// <summary>
/// Byte arrays built once, when the class is first used, from looked-up strings.
/// </summary>
public static class ByteConstants
{
    private static readonly byte[] keyBytes = Encoding.UTF8.GetBytes(StringLookup.GetString(1528225101));

    /// <summary>
    /// Built from the same lookup key as the first array, so both hold the same bytes.
    /// </summary>
    private static readonly byte[] ivBytes = Encoding.UTF8.GetBytes(StringLookup.GetString(1528225101));

    /// <summary>
    /// The key and IV are hashes of the two arrays, since AES takes fixed sizes.
    /// </summary>
    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(keyBytes);
        aes.IV = MD5.HashData(ivBytes);
        return aes;
    }

    /// <summary>Encrypts the text with AES and returns it as Base64.</summary>
    public static string EncryptString(string plainText)
    {
        using Aes aes = CreateAes();
        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length));
    }

    /// <summary>Decrypts Base64 text made by EncryptString.</summary>
    public static string Decrypt(string cipherText)
    {
        using Aes aes = CreateAes();
        byte[] cipherBytes = System.Convert.FromBase64String(cipherText);
        return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
    }
}
