using System;
using System.Collections.Generic;

/// <summary>
/// Token still carries its "license-model-" prefix here; the login flow strips it before storing.
/// </summary>
public sealed class LoginResponse
{
    private string _token;

    public string Token
    {
        get => _token;
        set => _token = value;
    }
}

public sealed class IdCollection
{
    private List<int> _ids;
}

public sealed class ErrorInfo
{
    private int _code;
    private string _message;
    private string _detail;
    private string _source;
}

public sealed class UserRecord
{
    private string _name;
    private string _email;
    private object _data;
}

public sealed class DownloadItem
{
    private int _id;
    private string _name;
    private FileRecord _file;
}

/// <summary>
/// The distance is a decimal, so values are stored without binary rounding; the start and end times
/// are kept as they are, with no time zone handling.
/// </summary>
public sealed class UsageRecord
{
    private int _id;
    private SessionRecord _session;
    private decimal _distance;
    private DateTime _startTime;
    private DateTime _endTime;
    private string _userName;
    private string _aircraftType;
    private string _departure;
    private string _arrival;
    private string _aircraftName;
    private string _country;
    private string _network;
}

public sealed class Annotation
{
    private string _text;
}

/// <summary>
/// Status and simulator are stored as raw integers, with no mapping to names in this class.
/// </summary>
public sealed class SessionRecord
{
    private int _id;
    private DateTime _startTime;
    private DateTime _endTime;
    private int _userId;
    private int _simId;
    private int _status;
    private string _note;
    private int _count;
}

public sealed class LogEntry
{
    private int _id;
    private string _message;
    private DateTime _time;
}
