/*
 * Holds shared static strings that all start empty; AppPaths.LoadSettings fills seven of them from
 * the settings file, while ThirdKey, SeventhKey and EighthKey are not set there.
 */
using System.Net.WebSockets;
using Timer = System.Threading.Timer;

public static class ConfigKeys
{
    public static string BaseUrl = "";

    public static string LoginPath = "";

    public static string ThirdKey = "";

    public static string ActivationsPath = "";

    public static string ProductsPath = "";

    public static string StatusPath = "";

    public static string SeventhKey = "";

    public static string EighthKey = "";

    public static string ProductName = "";

    public static string ProductFolderName = "";
}
