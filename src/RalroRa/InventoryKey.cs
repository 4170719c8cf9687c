/*
 * Uppercase key names for the hardware and machine entries recorded in the inventory section.
 */
namespace RalroRa
{
  public static class InventoryKey
  {
    public const string Version = "VERSION";
    public const string ComputerName = "COMPUTERNAME";
    /// <summary>
    /// The stored key text differs from the member name, so lookups must use this constant rather
    /// than the word MachineGuid.
    /// </summary>
    public const string MachineGuid = "WINDOWSID";
    public const string BaseBoard = "BOARD";
    public const string Bios = "BIOS";
    public const string Processor = "CPU";
    public const string Memory = "MEMORY";
    /// <summary>
    /// Sizes get their own keys next to their base entries, for example MEMORY and MEMORYSIZE, or
    /// DISK and DISKSIZE.
    /// </summary>
    public const string MemorySize = "MEMORYSIZE";
    public const string SystemDrive = "DISK";
    public const string SystemDriveSize = "DISKSIZE";
    public const string MacAddresses = "MAC";
    public const string IpAddresses = "IP";
    public const string CloudProvider = "CLOUD";
    public const string CloudId = "CLOUDID";
    public const string Custom = "CUSTOM";
    public const string Comment = "COMMENT";
  }
}
