// Stand-in for the simulator's own managed SimConnect library (Microsoft.FlightSimulator.SimConnect),
// which ships with the simulator and is served by no package registry. It holds only the types and
// members this program calls, with the real library's signatures; no simulator is behind it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.FlightSimulator.SimConnect
{
    public enum SIMCONNECT_CLIENT_DATA_SET_FLAG
    {
        DEFAULT = 0,
    }

    public class SIMCONNECT_RECV
    {
        public uint dwSize;
        public uint dwVersion;
        public uint dwID;
    }

    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
    {
    }

    public class SimConnect : IDisposable
    {
        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);

        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);

        public event RecvOpenEventHandler OnRecvOpen;

        public event RecvQuitEventHandler OnRecvQuit;

        private readonly Queue<SIMCONNECT_RECV> messages = new Queue<SIMCONNECT_RECV>();
        private readonly Dictionary<string, Enum> clientDataNames = new Dictionary<string, Enum>();
        private readonly Dictionary<Enum, uint> clientDataDefinitions = new Dictionary<Enum, uint>();
        private readonly Dictionary<Enum, object> clientData = new Dictionary<Enum, object>();
        private bool disposed;

        // No simulator answers here, so the connection opens at once: an open message is queued.
        public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle hEventHandle, uint ConfigIndex)
        {
            messages.Enqueue(new SIMCONNECT_RECV_OPEN { dwID = 2 });
        }

        public void ReceiveMessage()
        {
            Check();
            while (!disposed && messages.Count > 0)
            {
                SIMCONNECT_RECV message = messages.Dequeue();
                if (message is SIMCONNECT_RECV_OPEN open)
                    OnRecvOpen?.Invoke(this, open);
                else
                    OnRecvQuit?.Invoke(this, message);
            }
        }

        public void MapClientDataNameToID(string szClientDataName, Enum ClientDataID)
        {
            Check();
            clientDataNames[szClientDataName] = ClientDataID;
        }

        public void AddToClientDataDefinition(Enum DefineID, uint dwOffset, uint dwSizeOrType, float fEpsilon, uint DatumID)
        {
            Check();
            clientDataDefinitions[DefineID] = dwSizeOrType;
        }

        public void SetClientData(Enum ClientDataID, Enum DefineID, SIMCONNECT_CLIENT_DATA_SET_FLAG dwFlags, uint dwReserved, object pDataSet)
        {
            Check();
            clientData[ClientDataID] = pDataSet;
        }

        public void Dispose()
        {
            disposed = true;
            messages.Clear();
        }

        private void Check()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(SimConnect));
        }
    }
}
