using System;
using System.Globalization;

using Microsoft.Win32;

namespace RalroRa
{
    /// <summary>
    /// License settings kept per model under the License key.
    /// </summary>
    internal static class UnifiedLicense
    {
        /// <summary>
        /// True when offline mode is enforced for the model: its key holds a non-zero Offline value.
        /// </summary>
        internal static bool IsOffline(string model)
        {
            return Convert.ToInt32(Registry.GetValue(RegistryPath.License + "\\" + model, RegistryKeyName.Offline, 0), CultureInfo.InvariantCulture) != 0;
        }
    }
}
