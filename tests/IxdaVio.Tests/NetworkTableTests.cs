/*
 * Checks the network table types on a live Linux host. TCP and UDP entries must sort by owning
 * process name, then TCP state, then port. Closing a TCP entry must delete a real loopback
 * connection and throw for one that doesn't exist, and a RouteEntry must convert to a
 * MIB_IPFORWARDROW carrying its adapter's kernel index.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Xunit;

namespace IxdaVio.Tests
{
    public class NetworkTableTests
    {
        private static uint Address(IPAddress address)
        {
            return BitConverter.ToUInt32(address.GetAddressBytes(), 0);
        }

        [Fact]
        public void EntriesSortByProcessNameThenStateThenPort()
        {
            int exited;
            // Starting and reaping a process yields an id with no live process behind it, and the
            // expected order puts its entries first, ahead of the named processes.
            using (Process gone = Process.Start("true"))
            {
                gone.WaitForExit();
                exited = gone.Id;
            }
            // The sleep and tail helpers only need to stay alive so their ids belong to processes
            // named "sleep" and "tail", which sort in that order.
            using (Process sleep = Process.Start("sleep", "60"))
            using (Process tail = Process.Start("tail", "-f /dev/null"))
            {
                try
                {
                    uint loopback = Address(IPAddress.Loopback);
                    TcpEntry tailTcp = new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, 80, loopback, 5000, tail.Id);
                    TcpEntry sleepEstab443 = new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, 443, loopback, 5001, sleep.Id);
                    // Among the three sleep entries, LISTEN must come before both ESTAB ones, and
                    // among those port 80 comes before 443. The port given third decides the
                    // order, since the fifth-argument ports 5003 and 5001 would give the opposite.
                    TcpEntry sleepListen = new TcpEntry(MIB_TCP_STATE.LISTEN, loopback, 443, loopback, 5002, sleep.Id);
                    TcpEntry sleepEstab80 = new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, 80, loopback, 5003, sleep.Id);
                    TcpEntry goneTcp = new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, 80, loopback, 5004, exited);
                    var tcp = new[] { tailTcp, sleepEstab443, goneTcp, sleepListen, sleepEstab80 }.ToList();
                    tcp.Sort();
                    Assert.Equal(new[] { goneTcp, sleepListen, sleepEstab80, sleepEstab443, tailTcp }, tcp);

                    UdpEntry tailUdp = new UdpEntry(loopback, 53, tail.Id);
                    UdpEntry sleep500 = new UdpEntry(loopback, 500, sleep.Id);
                    // Expecting 67 before 500 shows that ports compare as numbers, not as text.
                    UdpEntry sleep67 = new UdpEntry(loopback, 67, sleep.Id);
                    UdpEntry goneUdp = new UdpEntry(loopback, 53, exited);
                    var udp = new[] { tailUdp, sleep500, goneUdp, sleep67 }.ToList();
                    udp.Sort();
                    Assert.Equal(new[] { goneUdp, sleep67, sleep500, tailUdp }, udp);
                }
                finally
                {
                    sleep.Kill();
                    tail.Kill();
                }
            }
        }

        [Fact]
        public void CloseDeletesALiveConnectionAndRefusesEndpointsOfNone()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (TcpClient client = new TcpClient(AddressFamily.InterNetwork))
                {
                    client.Connect((IPEndPoint)listener.LocalEndpoint);
                    using (TcpClient server = listener.AcceptTcpClient())
                    {
                        IPEndPoint local = (IPEndPoint)client.Client.LocalEndPoint;
                        IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
                        int pid = Environment.ProcessId;
                        uint loopback = Address(IPAddress.Loopback);

                        // This entry is built from the ports of the pair just connected, so it
                        // names a connection that exists, and Close must return without throwing.
                        new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, remote.Port, loopback, local.Port, pid).Close();

                        // Port 1 takes part in no connection this test made, so this entry matches
                        // nothing and Close must fail with a Win32Exception.
                        TcpEntry none = new TcpEntry(MIB_TCP_STATE.ESTAB, loopback, remote.Port, loopback, 1, pid);
                        Win32Exception refused = Assert.Throws<Win32Exception>(() => none.Close());
                        Assert.Equal(1168, refused.NativeErrorCode);
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void RouteEntryConvertsToARowWithItsAdaptersIndex()
        {
            NetworkInterface loopback = NetworkInterface.GetAllNetworkInterfaces()
                .First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
            // The row's interface index must equal the kernel's index for the loopback adapter,
            // which is read here from sysfs.
            int index = int.Parse(File.ReadAllText("/sys/class/net/" + loopback.Name + "/ifindex"));
            RouteEntry route = new RouteEntry
            {
                Destination = IPAddress.Parse("192.0.2.0"),
                Mask = IPAddress.Parse("255.255.255.0"),
                NextHop = IPAddress.Parse("127.0.0.1"),
                Policy = 9,
                RelatedInterface = loopback,
                ForwardType = ForwardType.Indirect,
                Protocol = ForwardProtocol.NetMgmt,
                Age = 7,
                NextHopAS = 8,
                Metric1 = 1,
                Metric2 = 2,
                Metric3 = 3,
                Metric4 = 4,
                Metric5 = 5,
            };

            MIB_IPFORWARDROW row = route;

            Assert.Equal(0x000200C0u, row.dwForwardDest);
            Assert.Equal(0x00FFFFFFu, row.dwForwardMask);
            Assert.Equal(0x0100007Fu, row.dwForwardNextHop);
            Assert.Equal(index, row.dwForwardIfIndex);
            Assert.Equal(ForwardType.Indirect, row.dwForwardType);
            Assert.Equal(ForwardProtocol.NetMgmt, row.dwForwardProto);
            Assert.Equal(new[] { 9, 7, 8, 1, 2, 3, 4, 5 }, new[] { row.dwForwardPolicy, row.dwForwardAge, row.dwForwardNextHopAS,
                row.dwForwardMetric1, row.dwForwardMetric2, row.dwForwardMetric3, row.dwForwardMetric4, row.dwForwardMetric5 });
        }
    }
}
