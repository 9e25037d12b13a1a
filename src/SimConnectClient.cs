#region

using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

using Microsoft.FlightSimulator.SimConnect;

#endregion

/// <summary>Handles all communications with the aircraft and sim.</summary>
public sealed partial class SimConnectClient
{
    // Timer driving the periodic work.
    private DispatcherTimer timer = new DispatcherTimer();

    /// <summary>
    /// Set when a connection is asked for; nothing in this part of the class reads or writes it.
    /// </summary>
    private bool connectionRequested;

    private bool useAircraftConnection;

    // Connection settings.
    private ConnectionSettings connectionSettings;

    // Event handler for when the connection state changes.
    private EventHandler<bool> connectionStateChanged;

    // The instance of the SimConnect DLL
    private Microsoft.FlightSimulator.SimConnect.SimConnect simConnect;

    /// <summary>
    /// Both event names come from StringLookup at construction, so they are fixed for the life of
    /// the instance.
    /// </summary>
    private string firstEventName = StringLookup.GetString(1528223714);

    private string secondEventName = StringLookup.GetString(1528223623);

    // Raw data object holding data received from MSFS.
    private SimDataDefinition simData = new SimDataDefinition();

    // The handle used by SimConnect.
    private IntPtr handle = new IntPtr(0);

    public SimConnectClient()
    {
        // Ticks only run once the timer is started; the constructor wires the handler but never
        // starts it.
        this.timer.Tick += this.OnTimerTick;
    }
}
