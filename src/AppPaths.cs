using System;
using System.IO;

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
    private static readonly string _settingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "");
}
