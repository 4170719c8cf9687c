/*
 * Keeps a record of the License key so that a value changed outside this library is seen: the
 * record is Cryptography.GetHash over the key's other values, "name=value" lines in ordinal name
 * order, kept in the value Checksum. A key with no other values needs no record.
 */
using System;
using System.Globalization;
using System.Linq;

using Microsoft.Win32;

namespace RalroRa
{
    internal static class RegistryIntegrity
    {
        private static readonly string LicenseKey = RegistryPath.License.Remove(0, "HKEY_LOCAL_MACHINE\\".Length);

        /// <summary>
        /// Rewrites the record after a write to the License key; does nothing while the key does not exist.
        /// </summary>
        internal static void Update()
        {
            // Not closed here: callers write through the same key and keep it open, and under Mono
            // closing one RegistryKey of a path closes every open one of that path.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(LicenseKey, true);
            if (key == null)
            {
                return;
            }

            string record = GetRecord(key);
            if (record == null)
            {
                key.DeleteValue(RegistryKeyName.Checksum, false);
            }
            else
            {
                key.SetValue(RegistryKeyName.Checksum, record, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// True when the License key does not exist yet, holds no values, or its record matches its values.
        /// </summary>
        internal static bool IsValid()
        {
            using RegistryKey key = Registry.LocalMachine.OpenSubKey(LicenseKey);
            if (key == null)
            {
                return true;
            }

            string record = GetRecord(key);
            return record == null || record.Equals(key.GetValue(RegistryKeyName.Checksum) as string);
        }

        private static string GetRecord(RegistryKey key)
        {
            string values = string.Concat(key.GetValueNames()
                .Where(name => !RegistryKeyName.Checksum.Equals(name))
                .OrderBy(name => name, StringComparer.Ordinal)
                .Select(name => name + "=" + Convert.ToString(key.GetValue(name), CultureInfo.InvariantCulture) + "\n"));

            return values.Length == 0 ? null : Cryptography.GetHash(values);
        }
    }
}
