using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class AppPaths
{
    /// <summary>
    /// Stays null until it is resolved; _isResolved records whether that lookup has already been
    /// done.
    /// </summary>
    private static string _currentDirectory;
    private static bool _isResolved;
    private static string _selectedDirectory;
    private static string _defaultName = "";
    private static readonly string _settingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");
    private static string _latestVersion;
    private static string _downloadPath;
    private static string _targetVersion = OwnVersion();

    /// <summary>
    /// Reads the settings file into ConfigKeys and the install directory.
    /// </summary>
    public static void LoadSettings()
    {
        Dictionary<string, string> settings = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_settingsPath));
        ConfigKeys.BaseUrl = settings["FirstKey"];
        ConfigKeys.LoginPath = settings["SecondKey"];
        ConfigKeys.ActivationsPath = settings["FourthKey"];
        ConfigKeys.ProductsPath = settings["FifthKey"];
        ConfigKeys.StatusPath = settings["SixthKey"];
        ConfigKeys.ProductName = settings["ModeKey"];
        ConfigKeys.ProductFolderName = settings["ModeFolderName"];
        _selectedDirectory = settings["InstallDirectory"];
    }

    public static string GetInstallDirectory() => _selectedDirectory;

    /// <summary>The latest installer version.</summary>
    public static void SetLatestVersion(string version) => _latestVersion = version;

    public static string GetLatestVersion() => _latestVersion;

    /// <summary>The latest installer's download path.</summary>
    public static void SetDownloadPath(string path) => _downloadPath = path;

    /// <summary>The version to be at; it starts at the program's own version.</summary>
    public static void SetTargetVersion(string version) => _targetVersion = version;

    public static string GetTargetVersion() => _targetVersion;

    /// <summary>Whether the version to be at is newer than the program's own.</summary>
    public static bool IsUpdateAvailable()
    {
        string own = OwnVersion();
        return ValidationPatterns.NewerVersion(GetTargetVersion(), own) != own;
    }

    private static string OwnVersion() => typeof(AppPaths).Assembly.GetName().Version.ToString(3);
}
