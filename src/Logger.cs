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

    /// <summary>Guards the log file, so lines from several threads do not interleave.</summary>
    private static readonly object writeLock = new object();

    /// <summary>Starts the log with the program's name and version.</summary>
    public static void Initialize()
    {
        LogVersion(AppInfo.Info);
    }

    public static void Debug(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Debug, message, memberName, lineNumber, filePath);

    public static void Info(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Info, message, memberName, lineNumber, filePath);

    public static void Warning(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Warning, message, memberName, lineNumber, filePath);

    public static void Log(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Info, message, memberName, lineNumber, filePath);

    public static void LogInfo(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Info, message, memberName, lineNumber, filePath);

    public static void LogError(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "") => Write(AppInfo.Error, message, memberName, lineNumber, filePath);

    /// <summary>Writes the program's name and version at the given level.</summary>
    public static void LogVersion(AppInfo level)
    {
        System.Reflection.AssemblyName name = typeof(Logger).Assembly.GetName();
        Write(level, name.Name + " " + name.Version, nameof(LogVersion), 0, string.Empty);
    }

    /// <summary>Logs the error and shows it in a message box.</summary>
    public static void DisplayErrorMessage(string message, [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string filePath = "")
    {
        Write(AppInfo.Error, message, memberName, lineNumber, filePath);
        MessageBox.Show(message);
    }

    /// <summary>Writes one line with time, level and message, when the level is at or above loggingLevel.</summary>
    private static void Write(AppInfo level, string message, string memberName, int lineNumber, string filePath)
    {
        if (level < loggingLevel)
        {
            return;
        }

        string line = $"{System.DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message} ({memberName}:{lineNumber} {filePath})";
        lock (writeLock)
        {
            if (consoleLoggingEnabled)
            {
                System.Console.WriteLine(line);
            }

            System.IO.File.AppendAllText(logFilePath, line + System.Environment.NewLine);
        }
    }
}
