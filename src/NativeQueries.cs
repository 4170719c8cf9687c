/*
 * Reads facts about the drive holding the Windows system directory (its total size and its volume
 * serial number) and whether the machine reports an internet connection. Each native query goes
 * through NativeInterop. When a query fails, the last Win32 error is turned into an HRESULT and
 * raised as a managed exception. SystemRoot is computed once from the root of the system directory
 * path, for example "C:\" for "C:\Windows\system32".
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal static class NativeQueries
{
    internal static string GetSystemDriveDiskSize()
    {
        ulong totalBytes;
        if (!NativeInterop.GetDiskFreeSpaceEx(SystemRoot, out _, out totalBytes, out _))
        {
            ThrowIfFailed(GetLastErrorCode());
        }
        return totalBytes.ToString();
    }

    internal static string GetSystemDriveSerialNumber()
    {
        uint serialNumber;
        // 261 characters covers a 260-character path plus its terminator, and the same capacity is
        // passed as each buffer's length.
        StringBuilder volumeName = CreateBuffer(261);
        StringBuilder fileSystemName = CreateBuffer(261);
        if (!NativeInterop.GetVolumeInformation(SystemRoot, volumeName, GetCapacity(volumeName), out serialNumber, out _, out _, fileSystemName, GetCapacity(fileSystemName)))
        {
            ThrowIfFailed(GetLastErrorCode());
        }
        return serialNumber.ToString();
    }

    internal static bool IsNetworkConnected()
    {
        if (!NativeInterop.InternetGetConnectedState(out var mode, 0))
        {
            return false;
        }
        // The machine counts as connected only when the call succeeds and the returned mode lacks
        // the Offline flag.
        if (!IsFlagSet(mode, NativeInterop.NetworkMode.Offline))
        {
            return true;
        }
        return false;
    }

    private static readonly string SystemRoot = GetPathRoot(GetSystemDirectory());

    internal static int GetLastErrorCode()
    {
        return Marshal.GetHRForLastWin32Error();
    }

    internal static void ThrowIfFailed(int errorCode)
    {
        Marshal.ThrowExceptionForHR(errorCode);
    }

    internal static StringBuilder CreateBuffer(int capacity)
    {
        return new StringBuilder(capacity);
    }

    internal static int GetCapacity(StringBuilder buffer)
    {
        return buffer.Capacity;
    }

    internal static bool IsFlagSet(Enum value, Enum flag)
    {
        return value.HasFlag(flag);
    }

    internal static string GetSystemDirectory()
    {
        return Environment.SystemDirectory;
    }

    internal static string GetPathRoot(string path)
    {
        return Path.GetPathRoot(path);
    }
}
