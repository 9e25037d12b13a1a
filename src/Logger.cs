#region

using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

#endregion

/// <summary>Logger.</summary>
public static class Logger
{
    /// <summary>The logging level; Info.</summary>
    private static AppInfo loggingLevel = AppInfo.Info;

    /// <summary>Is console logging enabled.</summary>
    private static bool consoleLoggingEnabled = true;

    /// <summary>The path of the logging file.</summary>
    private static readonly string logFilePath = StringLookup.GetString(1528222834);

    /// <summary>Is window already handled or not.</summary>
    private static bool isWindowHandled = false;
}
