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
    /// Set while a connection is asked for; the timer retries the connection only then.
    /// </summary>
    private bool connectionRequested;

    private bool useAircraftConnection;

    // The access state sent to the aircraft.
    private ConnectionSettings accessStatus;

    // Event handler for when the connection state changes.
    private EventHandler<bool> connectionStateChanged;

    // The instance of the SimConnect DLL
    private Microsoft.FlightSimulator.SimConnect.SimConnect simConnect;

    /// <summary>
    /// Both client-data names come from StringLookup at construction, so they are fixed for the
    /// life of the instance.
    /// </summary>
    private string registrationDataName = StringLookup.GetString(1528223714);

    private string registrationStatusName = StringLookup.GetString(1528223623);

    // Raw data object holding data received from MSFS.
    private SimDataDefinition simData = new SimDataDefinition();

    // The handle used by SimConnect.
    private IntPtr handle = IntPtr.Zero;

    public SimConnectClient()
    {
        // Ticks only run once the timer is started; the constructor wires the handler but never
        // starts it.
        this.timer.Tick += this.OnTimerTick;
    }

    /// <summary>
    /// The user window message SimConnect posts to the window when messages are waiting (WM_USER + 2).
    /// </summary>
    private const int WM_USER_SIMCONNECT = 0x0402;

    /// <summary>
    /// Raised with true when the simulator connection opens, and with false when it is lost or closed.
    /// </summary>
    public event EventHandler<bool> HasAccessChanged
    {
        add => this.connectionStateChanged += value;
        remove => this.connectionStateChanged -= value;
    }

    /// <summary>
    /// Asks for a connection: tries to open one now, and starts the timer that retries while none is
    /// open.
    /// </summary>
    public void Connect()
    {
        Logger.Debug("SimConnect connection requested");
        this.connectionRequested = true;
        this.OpenConnection();
        this.timer.Interval = TimeSpan.FromSeconds(5);
        this.timer.Start();
    }

    /// <summary>
    /// Drops the connection request, stops the retry timer and closes any open connection.
    /// </summary>
    public void Disconnect()
    {
        Logger.Debug("SimConnect disconnect requested");
        this.connectionRequested = false;
        this.timer.Stop();
        this.CloseConnection();
    }

    /// <summary>
    /// Stores the window handle SimConnect posts its messages to; it is used by the next open.
    /// </summary>
    public void SetWindowHandle(IntPtr handle)
    {
        this.handle = handle;
    }

    /// <summary>
    /// The window message id that tells the window SimConnect messages are waiting.
    /// </summary>
    public int GetWindowMessage()
    {
        return WM_USER_SIMCONNECT;
    }

    /// <summary>
    /// Receives the waiting SimConnect messages; a COMException means the connection is lost.
    /// </summary>
    public void ReceiveMessages()
    {
        try
        {
            this.simConnect?.ReceiveMessage();
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            Logger.Warning("SimConnect connection lost: " + ex.Message);
            this.CloseConnection();
        }
    }

    /// <summary>
    /// Stores the user's access state and, when connected, sends it to the aircraft.
    /// </summary>
    public void SetAccess(bool hasAccess)
    {
        this.accessStatus = hasAccess
            ? ConnectionSettings.IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_SUCCESS
            : ConnectionSettings.IXTEDEX_C919X_USER_REGISTRATION_STATUS_OPTION_NOT_READY;
        Logger.Debug("Access state set: " + this.accessStatus);
        this.SendAccessStatus();
    }

    /// <summary>
    /// Retries the open while a connection is requested; OpenConnection does nothing while one is open.
    /// </summary>
    private void OnTimerTick(object sender, EventArgs e)
    {
        if (this.connectionRequested)
        {
            this.OpenConnection();
        }
    }

    /// <summary>
    /// Opens the SimConnect connection; on failure simConnect stays null and the timer retries.
    /// </summary>
    private void OpenConnection()
    {
        if (this.simConnect != null)
        {
            return;
        }

        try
        {
            // The handler subscriptions are made before any message can be received.
            this.simConnect = new Microsoft.FlightSimulator.SimConnect.SimConnect("Setup", this.handle, (uint)WM_USER_SIMCONNECT, null, 0);
            this.simConnect.OnRecvOpen += this.OnRecvOpen;
            this.simConnect.OnRecvQuit += this.OnRecvQuit;
            Logger.Info("SimConnect opened");
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            Logger.Debug("SimConnect not available: " + ex.Message);
            this.simConnect = null;
        }
    }

    /// <summary>
    /// Maps and defines the client-data areas, then reports the connection and sends the stored
    /// access state.
    /// </summary>
    private void OnRecvOpen(Microsoft.FlightSimulator.SimConnect.SimConnect sender, SIMCONNECT_RECV_OPEN data)
    {
        Logger.Info("Connected to the simulator");
        sender.MapClientDataNameToID(this.registrationDataName, DataId.IXTEDEX_C919X_USER_REGISTRATION_DATA_ID);
        sender.MapClientDataNameToID(this.registrationStatusName, DataId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID);
        sender.AddToClientDataDefinition(DataDefinition.IXTEDEX_C919X_USER_REGISTRATION_DATA_DEFINITION, 0, (uint)System.Runtime.InteropServices.Marshal.SizeOf<SimDataDefinition>(), 0, 0);
        sender.AddToClientDataDefinition(DataDefinition.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION, 0, (uint)System.Runtime.InteropServices.Marshal.SizeOf<PackedHeader>(), 0, 0);
        this.connectionStateChanged?.Invoke(this, true);
        this.SendAccessStatus();
    }

    /// <summary>
    /// The simulator has quit: closes the connection; the timer reopens it while one is requested.
    /// </summary>
    private void OnRecvQuit(Microsoft.FlightSimulator.SimConnect.SimConnect sender, SIMCONNECT_RECV data)
    {
        Logger.Info("The simulator has quit");
        this.CloseConnection();
    }

    /// <summary>
    /// Sends the stored access state to the aircraft's status client-data area, when connected.
    /// </summary>
    private void SendAccessStatus()
    {
        if (this.simConnect == null)
        {
            return;
        }

        try
        {
            this.simConnect.SetClientData(
                DataId.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_ID,
                DataDefinition.IXTEDEX_C919X_REGISTRATION_STATUS_DATA_DEFINITION,
                SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT,
                0,
                new PackedHeader { Value = (int)this.accessStatus });
            Logger.Debug("Access state sent: " + this.accessStatus);
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            Logger.Warning("Sending the access state failed: " + ex.Message);
            this.CloseConnection();
        }
    }

    /// <summary>
    /// Disposes the connection, if open, and reports it closed.
    /// </summary>
    private void CloseConnection()
    {
        if (this.simConnect != null)
        {
            this.simConnect.Dispose();
            this.simConnect = null;
        }

        this.connectionStateChanged?.Invoke(this, false);
    }
}
