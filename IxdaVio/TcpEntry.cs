using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;

namespace IxdaVio
{
    /// <summary>
    /// Sorts by process name, then TCP state, then remote port, so connections of one process stay
    /// grouped.
    /// </summary>
    public class TcpEntry : IComparable<TcpEntry>
    {
        private MIB_TCP_STATE _state;
        private IPEndPoint _remoteEndPoint;
        private IPEndPoint _localEndPoint;
        private int _processID;
        private string _processName;

        public MIB_TCP_STATE State { get { return _state; } }
        public IPEndPoint RemoteEndPoint { get { return _remoteEndPoint; } }
        public IPEndPoint LocalEndPoint { get { return _localEndPoint; } }
        public int ProcessID { get { return _processID; } }
        public string ProcessName
        {
            get
            {
                // The name is looked up once and cached. A process that has already exited has
                // no name and gives an empty one, cached too so a sort doesn't look it up again.
                if (_processName == null)
                {
                    try
                    {
                        using (Process process = Process.GetProcessById(ProcessID))
                            _processName = process.ProcessName;
                    }
                    catch (ArgumentException)
                    {
                        _processName = string.Empty;
                    }
                }
                return _processName;
            }
        }

        public TcpEntry(MIB_TCP_STATE state, uint remoteAddr, int remotePort, uint localAddress, int localPort, int processID)
        {
            _state = state;
            // The IPEndPoint(long, int) constructor reads the address in network byte order as
            // stored in the native row.
            _remoteEndPoint = new IPEndPoint(remoteAddr, remotePort);
            _processID = processID;
            _localEndPoint = new IPEndPoint(localAddress, localPort);
        }

        public void Close()
        {
            MIB_TCPROW_EX tcprow = new MIB_TCPROW_EX();
            // GetAddressBytes gives network order, and BitConverter on little-endian Windows packs
            // it back into the same DWORD the table returned. Ports go back to network order in
            // the low 16 bits, as the row holds them.
            tcprow.dwLocalAddr = BitConverter.ToUInt32(LocalEndPoint.Address.GetAddressBytes(), 0);
            tcprow.dwLocalPort = (ushort)IPAddress.HostToNetworkOrder((short)LocalEndPoint.Port);
            tcprow.dwRemoteAddr = BitConverter.ToUInt32(RemoteEndPoint.Address.GetAddressBytes(), 0);
            tcprow.dwRemotePort = (ushort)IPAddress.HostToNetworkOrder((short)RemoteEndPoint.Port);
            // DELETE_TCB is the only state SetTcpEntry accepts for writing; it tears down the
            // connection.
            tcprow.dwState = MIB_TCP_STATE.DELETE_TCB;
            //Set a TCP entry here.            
            int result = NativeMethods.SetTcpEntry(ref tcprow);
            if (result != 0)
            {
                // A non-zero result is a Win32 error code, for example access denied when not
                // elevated.
                throw new Win32Exception(result);
            }
        }

        public int CompareTo(TcpEntry other)
        {
            //max- ProcessName
            if (ProcessName.Equals(other.ProcessName))
            {
                if (State.Equals(other.State))
                {
                    return RemoteEndPoint.Port.CompareTo(other.RemoteEndPoint.Port);
                }
                else
                {
                    return State.CompareTo(other.State);
                }

            }
            else
            {
                return ProcessName.CompareTo(other.ProcessName);
            }
        }

    }
}
