// Stand-in for Plugin.Permissions: a headless device whose runtime permissions start Granted; a request
// answers each permission's current status (a denied one stays denied), results the Android head forwards
// through OnRequestPermissionsResult update the statuses, and a test sets one through
// PermissionsImplementation.Current.SetPermissionStatus; written from EvroTro's call sites only.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Microphone,
        Phone,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();

        /// <summary>True after a plain denial, when the app may explain and ask again.</summary>
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        /// <summary>There is no settings screen on a headless device: answers false.</summary>
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    /// <summary>A permission named by type for RequestPermissionAsync&lt;T&gt;.</summary>
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        internal Permission Permission { get; }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission() : base(Permission.Storage)
        {
        }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public sealed class PermissionsImplementation : IPermissions
    {
        private readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>Test hook: what the user has answered for a permission.</summary>
        public void SetPermissionStatus(Permission permission, PermissionStatus status)
        {
            lock (statuses)
            {
                statuses[permission] = status;
            }
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(StatusOf(permission));
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions ?? Array.Empty<Permission>())
            {
                results[permission] = StatusOf(permission);
            }

            return Task.FromResult(results);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(StatusOf(new T().Permission));
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(StatusOf(permission) == PermissionStatus.Denied);
        }

        public bool OpenAppSettings()
        {
            return false;
        }

        /// <summary>
        /// Android's answer to a permission request: permissions are Android names
        /// (android.permission.RECORD_AUDIO, ...), grantResults the matching Android.Content.PM.Permission
        /// values (0 granted, -1 denied), as an object because this assembly can't reference Android.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults)
        {
            if (permissions == null || !(grantResults is Array results))
            {
                return;
            }

            for (var i = 0; i < permissions.Length && i < results.Length; i++)
            {
                var permission = FromAndroidName(permissions[i]);
                if (permission != null)
                {
                    SetPermissionStatus(permission.Value, Convert.ToInt32(results.GetValue(i)) == 0 ? PermissionStatus.Granted : PermissionStatus.Denied);
                }
            }
        }

        private PermissionStatus StatusOf(Permission permission)
        {
            lock (statuses)
            {
                return statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted;
            }
        }

        private static Permission? FromAndroidName(string name)
        {
            switch (name)
            {
                case "android.permission.RECORD_AUDIO":
                    return Permission.Microphone;
                case "android.permission.READ_EXTERNAL_STORAGE":
                case "android.permission.WRITE_EXTERNAL_STORAGE":
                    return Permission.Storage;
                case "android.permission.READ_PHONE_STATE":
                case "android.permission.CALL_PHONE":
                    return Permission.Phone;
                default:
                    return null;
            }
        }
    }
}
