// Stand-in for Xam.Plugin.Connectivity: a snapshot of the machine's network state, written from EvroTro's
// call sites only. IsConnected is true while any network interface is up, the loopback one included:
// here the app's server runs on this machine (EVROTRO_API_URL, default http://localhost:5080), so a
// loopback-only sandbox still reaches it. A test forces the answer through
// ConnectivityImplementation.IsConnectedOverride.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }

    public sealed class ConnectivityImplementation : IConnectivity
    {
        /// <summary>Test hook: null follows the machine; true or false is answered instead.</summary>
        public static bool? IsConnectedOverride { get; set; }

        public bool IsConnected => IsConnectedOverride ?? AnyInterfaceUp();

        private static bool AnyInterfaceUp()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(i => i.OperationalStatus == OperationalStatus.Up
                    || (i.NetworkInterfaceType == NetworkInterfaceType.Loopback && i.OperationalStatus == OperationalStatus.Unknown));
            }
            catch (NetworkInformationException)
            {
                // The state can't be read: count the device as connected, as the app does without the plugin.
                return true;
            }
        }
    }
}
