using System;
using System.IO;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;

public static partial class SessionStore
{
    /// <summary>
    /// Process-wide session state shared by every caller; nothing here synchronizes access, and it
    /// is written to disk only when Save is called.
    /// </summary>
    private static string _email;
    private static string _tokenString;
    private static bool _isLoginToken;
    private static string _tokenData;
    /// <summary>
    /// Defaults to 0 until it is assigned.
    /// </summary>
    private static int _selectedServerId;
    private static bool _hasTokenData;
    private static readonly string _storePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "");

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
}
