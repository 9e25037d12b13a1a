/*
 * Keeps the signed-in session in static fields and mirrors it to session.json beside the program.
 * Save writes all six values at once through StoredSession. Load replaces all six when the file
 * exists. Property setters only change memory, so callers must call Save to keep a change.
 * IsAutoLoginEnabled decides from the flag, the saved password and the e-mail whether sign-in can
 * skip the form.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;

public static partial class SessionStore
{
    private static string _email;
    private static string _tokenString;
    private static bool _isLoginToken;
    private static string _tokenData;
    private static int _selectedServerId;
    private static bool _hasTokenData;
    /// <summary>
    /// The path is built from the app domain's base directory, so the file sits beside the program.
    /// </summary>
    private static readonly string _storePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "session.json");

    public static string Email
    {
        get => _email;
        set => _email = value;
    }

    public static string TokenString
    {
        get => _tokenString;
        set => _tokenString = value;
    }

    public static bool IsLoginToken
    {
        get => _isLoginToken;
        set => _isLoginToken = value;
    }

    public static string TokenData
    {
        get => _tokenData;
        set => _tokenData = value;
    }

    public static int SelectedServerId
    {
        get => _selectedServerId;
        set => _selectedServerId = value;
    }

    public static bool HasTokenData
    {
        get => _hasTokenData;
        set => _hasTokenData = value;
    }

    /// <summary>
    /// The six values as they are written to and read from _storePath.
    /// </summary>
    private sealed class StoredSession
    {
        public string Email { get; set; }

        public string TokenString { get; set; }

        public bool IsLoginToken { get; set; }

        public string TokenData { get; set; }

        public int SelectedServerId { get; set; }

        public bool HasTokenData { get; set; }
    }

    /// <summary>Writes the session to _storePath.</summary>
    public static void Save()
    {
        StoredSession session = new StoredSession
        {
            Email = _email,
            TokenString = _tokenString,
            IsLoginToken = _isLoginToken,
            TokenData = _tokenData,
            SelectedServerId = _selectedServerId,
            HasTokenData = _hasTokenData,
        };
        // WriteAllText replaces the whole file each time. The JSON keys are StoredSession's
        // property names, because JsonSerializer's default options keep names as they are.
        File.WriteAllText(_storePath, JsonSerializer.Serialize(session));
    }

    /// <summary>Reads the saved session back, when there is one.</summary>
    public static void Load()
    {
        // With no file, the fields keep their current values, which are the type defaults on a
        // first start.
        if (!File.Exists(_storePath))
        {
            return;
        }

        // Under the default options, keys must match StoredSession's property names exactly. Any
        // property without a matching key keeps its default.
        StoredSession session = JsonSerializer.Deserialize<StoredSession>(File.ReadAllText(_storePath));
        _email = session.Email;
        _tokenString = session.TokenString;
        _isLoginToken = session.IsLoginToken;
        _tokenData = session.TokenData;
        _selectedServerId = session.SelectedServerId;
        _hasTokenData = session.HasTokenData;
    }

    /// <summary>A saved password and e-mail are there.</summary>
    public static bool IsAutoLoginEnabled()
    {
        // All three conditions must hold. For example, HasTokenData true and TokenData "x" with an
        // empty Email gives false. Logout clears only the flag, and that alone is enough to make
        // this false.
        return _hasTokenData && !string.IsNullOrEmpty(_tokenData) && !string.IsNullOrEmpty(_email);
    }

    public static string GetSavedPassword()
    {
        // Returns the value as stored. After a login through LoginViewModel, that is the output of
        // ByteConstants.EncryptString, not the typed password.
        return _tokenData;
    }

    public static string GetToken()
    {
        return _tokenString;
    }
}
