using System.Net.WebSockets;
using Timer = System.Threading.Timer;

/// <summary>
/// Mutable static fields; each one starts out empty and is compared and concatenated as it stands
/// at the moment of use.
/// </summary>
public static class ConfigKeys
{
    public static string FirstKey = "";

    public static string SecondKey = "";

    public static string ThirdKey = "";

    public static string FourthKey = "";

    public static string FifthKey = "";

    public static string SixthKey = "";

    public static string SeventhKey = "";

    public static string EighthKey = "";

    public static string ModeKey = "";

    public static string ModeFolderName = "";
}
