/*
 * Data layouts and numeric identifiers used with SimConnect for the IXTEDEX C919X registration
 * status exchange.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Eight int fields; the explicit constructor zeroes them, which are the same values that default
/// gives.
/// </summary>
public struct SimDataDefinition
{
    public int Stage;
    public int Width;
    public int Zone;
    public int Row;
    public int Bank;
    public int Zoom;
    public int Level;
    public int Extent;

    public SimDataDefinition()
    {
        Stage = 0;
        Width = 0;
        Zone = 0;
        Row = 0;
        Bank = 0;
        Zoom = 0;
        Level = 0;
        Extent = 0;
    }
}

/// <summary>
/// Pack = 1 removes all padding, so the sequential layout is just the one 4-byte int.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PackedHeader
{
    public int Value;

    public PackedHeader()
    {
        Value = 0;
    }
}

internal enum RequestCode
{
    IXTEDEX_CLIENT_REGISTRATION_STATUS_REQUEST = 1000,
}

internal enum DataId
{
    /// <summary>
    /// Together with the definitions below, these ids make four consecutive values, from 269554194
    /// to 269554197.
    /// </summary>
    IXTEDEX_C919X_USER_REGISTRATION_DATA_ID = 269554194,
    IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID = 269554196,
}

internal enum ConnectionSettings
{
    /// <summary>
    /// The status options rise from 0 to 2: not ready, pending, success.
    /// </summary>
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_NOT_READY = 0,
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_PENDING = 1,
    IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_SUCCESS = 2,
}

internal enum DataDefinition
{
    IXTEDEX_C919X_USER_REGISTRATION_DATA_DEFINITION = 269554195,
    IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION = 269554197,
}
