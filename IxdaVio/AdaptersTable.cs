using System.Net.NetworkInformation;

namespace IxdaVio
{
    /// <summary>
    /// The network adapters of this machine, as they are when the table is made.
    /// </summary>
    public class AdaptersTable
    {
        private NetworkInterface[] _adapters = NetworkInterface.GetAllNetworkInterfaces();

        /// <summary>
        /// The IPv4 interface index of the adapter, or -1 when it is not an IPv4 adapter of this
        /// machine.
        /// </summary>
        public int GetAdapterIndex(NetworkInterface adapter)
        {
            foreach (NetworkInterface item in _adapters)
            {
                if (item.Id == adapter.Id && item.Supports(NetworkInterfaceComponent.IPv4))
                {
                    return item.GetIPProperties().GetIPv4Properties().Index;
                }
            }
            return -1;
        }
    }
}
