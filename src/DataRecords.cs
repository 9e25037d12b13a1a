/*
 * Plain data records in which each class keeps its values in private fields. Some classes expose
 * those fields through properties that read and write the field directly, with no checks.
 * UsageRecord holds its SessionRecord through ug. IdCollection, ErrorInfo, UserRecord and
 * DownloadItem expose none of their fields in this code.
 */
using System;
using System.Collections.Generic;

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
/// Only eight of the twelve fields have properties. _endTime, _userName, _aircraftType and _country
/// have no accessor here.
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

    public int Id
    {
        get => _id;
        set => _id = value;
    }

    /// <summary>
    /// ug reads and writes _session, and SessionRecord is a class, so after assignment both sides
    /// refer to the same object rather than a copy.
    /// </summary>
    public SessionRecord ug
    {
        get => _session;
        set => _session = value;
    }

    /// <summary>
    /// uo is backed by _network.
    /// </summary>
    public string uo
    {
        get => _network;
        set => _network = value;
    }

    public string AircraftName
    {
        get => _aircraftName;
        set => _aircraftName = value;
    }

    public string Departure
    {
        get => _departure;
        set => _departure = value;
    }

    public string Arrival
    {
        get => _arrival;
        set => _arrival = value;
    }

    public DateTime StartTime
    {
        get => _startTime;
        set => _startTime = value;
    }

    /// <summary>
    /// Distance is a decimal, so it keeps exact base-ten digits instead of binary floating-point
    /// rounding.
    /// </summary>
    public decimal Distance
    {
        get => _distance;
        set => _distance = value;
    }
}

public sealed class Annotation
{
    private string _text;

    public string Message
    {
        get => _text;
        set => _text = value;
    }
}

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

    /// <summary>
    /// uv, uw and ux are backed by _userId, _simId and _status, in that order. The other five
    /// fields of this class have no property.
    /// </summary>
    public int uv
    {
        get => _userId;
        set => _userId = value;
    }

    public int uw
    {
        get => _simId;
        set => _simId = value;
    }

    public int ux
    {
        get => _status;
        set => _status = value;
    }
}

public sealed class LogEntry
{
    private int _id;
    private string _message;
    private DateTime _time;

    /// <summary>
    /// ProductName is backed by _message. _id and _time have no property.
    /// </summary>
    public string ProductName
    {
        get => _message;
        set => _message = value;
    }
}
