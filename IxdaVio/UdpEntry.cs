/*
 * Holds one local UDP endpoint and its owning process id, and looks up the process name lazily and
 * caches it. Entries sort by process name, then by local port, so a sorted list groups each
 * process's sockets together.
 */
using System;
using System.Diagnostics;
using System.Net;

namespace IxdaVio
{
    public class UdpEntry : IComparable<UdpEntry>
    {
        private IPEndPoint _localEndPoint;
        private int _processID;
        private string _processName;

        public IPEndPoint LocalEndPoint { get { return _localEndPoint; } }
        public int ProcessID { get { return _processID; } }
        public string ProcessName
        {
            get
            {
                // Cached after the first lookup; empty if the process id no longer exists.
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

        public UdpEntry(uint localAddress, int localPort, int processID)
        {
            _processID = processID;
            // The uint widens to the long IPEndPoint takes, and its low byte becomes the first
            // octet, matching how the native table stores addresses.
            _localEndPoint = new IPEndPoint(localAddress, localPort);
        }

        public int CompareTo(UdpEntry other)
        {
            //max- ProcessName
            if (ProcessName.Equals(other.ProcessName))
            {
                // Within one process, ties fall to port order, so port 53 sorts before 137; names
                // themselves compare culture-sensitively through string.CompareTo.
                return LocalEndPoint.Port.CompareTo(other.LocalEndPoint.Port);
            }
            else
            {
                return ProcessName.CompareTo(other.ProcessName);
            }
        }
    }
}
