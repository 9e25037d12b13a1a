/// <summary>
/// Four severity levels, numbered from Debug at 0 up to Error at 3.
/// </summary>
public enum AppInfo
{
    Debug = 0,
    Info = 1,
    Warning = 2,
    Error = 3,
}
