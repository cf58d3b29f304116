// Stands in for Plugin.Permissions: on this machine the app holds every permission it asks about (Granted).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Location }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission { }

    public class LocationPermission : BasePermission { }

    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        /// <summary>
        /// Every check and request gives Granted, unlike Plugin.Permissions, which asks the
        /// platform and may get Denied.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.ToDictionary(p => p, p => PermissionStatus.Granted));
    }
}
