/*
 * Gets the system drive's total size and volume serial number as decimal strings, and reports
 * whether the machine currently has a network connection, through native calls in NativeMethods.
 * Both drive queries use the root of the system directory, which is computed once when the class
 * loads. When one of those native calls fails, the last Win32 error is thrown as an exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace RalroRa
{
    internal static class NativeWrapper
    {
        /// <summary>
        /// The root of the system directory, for example "C:\" when Windows is installed on drive
        /// C.
        /// </summary>
        private static readonly string systemDriveLetter = Path.GetPathRoot(Environment.SystemDirectory);

        internal static string GetSystemDriveDiskSize()
        {
            // Of the three values returned, only the middle one is kept, as the drive size.
            if (!NativeMethods.GetDiskFreeSpaceEx(systemDriveLetter, out ulong _, out ulong driveDiskSize, out ulong _))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }

            return driveDiskSize.ToString();
        }

        internal static string GetSystemDriveSerialNumber()
        {
            StringBuilder nameBuffer = new StringBuilder(261);
            StringBuilder fileSystemNameBuffer = new StringBuilder(261);

            // Only the serial number is used; the name and file-system buffers are filled but then
            // ignored.
            if (!NativeMethods.GetVolumeInformation(systemDriveLetter, nameBuffer, nameBuffer.Capacity, out uint serialNumber, out uint _, out FileSystemFeature _, fileSystemNameBuffer, fileSystemNameBuffer.Capacity))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }

            return serialNumber.ToString();
        }

        internal static bool IsNetworkConnected()
        {
            // A failed call or the Offline flag both mean not connected; any other state counts as
            // connected.
            if (!NativeMethods.InternetGetConnectedState(out NativeMethods.ConnectionStates connectionStates, 0))
            {
                return false;
            }

            if (connectionStates.HasFlag(NativeMethods.ConnectionStates.Offline))
            {
                return false;
            }

            return true;
        }
    }
}
