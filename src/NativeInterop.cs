using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Win32;

/// <summary>
/// Native declarations used by <see cref="NativeQueries"/>, and the processor signature used by the inventory.
/// </summary>
internal static class NativeInterop
{
    [Flags]
    internal enum NetworkMode
    {
        Offline = 0x20
    }

    private const string ProcessorKey = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";

    private static readonly Regex IdentifierPattern = new Regex(@"Family (\d+) Model (\d+) Stepping (\d+)");

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize, out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags, StringBuilder fileSystemNameBuffer, int fileSystemNameSize);

    [DllImport("wininet.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool InternetGetConnectedState(out NetworkMode flags, int reserved);

    /// <summary>
    /// Fills <paramref name="result"/> with the processor signature, laid out as CPUID leaf 1 gives it in EAX
    /// (stepping, model, family, extended model, extended family), from the processor identifier that the
    /// system keeps in the registry, so that no machine code runs on x86 or Arm.
    /// </summary>
    /// <returns><c>false</c> when the machine gives no identifier or one of another form.</returns>
    internal static bool TryGetSignature(ProcessorIdentificationResult result)
    {
        Match match = IdentifierPattern.Match(Registry.GetValue(ProcessorKey, "Identifier", null) as string ?? string.Empty);
        if (!match.Success)
        {
            return false;
        }

        int family = int.Parse(match.Groups[1].Value);
        int model = int.Parse(match.Groups[2].Value);
        int stepping = int.Parse(match.Groups[3].Value);
        int baseFamily = Math.Min(family, 0xF);

        result.Id = (stepping & 0xF) | ((model & 0xF) << 4) | (baseFamily << 8) | (((model >> 4) & 0xF) << 16) | (((family - baseFamily) & 0xFF) << 20);
        return true;
    }
}
