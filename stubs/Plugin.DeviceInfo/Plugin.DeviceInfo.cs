// Stand-in for Xam.Plugin.DeviceInfo: the device id, derived from this machine's id (/etc/machine-id, else
// the machine name) as 16 hex digits, so it is the same on every run; written from EvroTro's call sites only.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    internal sealed class DeviceInfoImplementation : IDeviceInfo
    {
        private readonly Lazy<string> id = new Lazy<string>(() =>
        {
            var machine = string.Empty;
            try
            {
                machine = File.ReadAllText("/etc/machine-id").Trim();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }

            if (machine.Length == 0)
            {
                machine = Environment.MachineName;
            }

            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(machine));
            return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
        });

        public string Id => id.Value;
    }
}
