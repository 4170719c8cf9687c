using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Microsoft.Win32;
using RalroRa;
using Xunit;

public class InventoryTests
{
    private const string ProcessorKey = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\CentralProcessor\0";

    /// <summary>
    /// Inventory reads the SMBIOS table once, when it is first used: give it the table of a QEMU
    /// virtual machine before that.
    /// </summary>
    static InventoryTests()
    {
        var table = new List<byte>();
        AddStructure(table, 1, new byte[23], 0x04, 0x05, "QEMU", "Standard PC (Q35 + ICH9, 2009)");
        AddStructure(table, 2, new byte[4], 0x07, "BOARD-42");
        AddStructure(table, 4, new byte[22], 0x07, 0x10, "GenuineIntel", "Test CPU");
        AddStructure(table, 17, new byte[23], 0x18, "MEM-0001");
        AddStructure(table, 127, new byte[0]);

        string tablePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "DMI");
        Directory.CreateDirectory(Path.GetDirectoryName(tablePath));
        File.WriteAllBytes(tablePath, table.ToArray());
        Environment.SetEnvironmentVariable("SMBIOS_TABLE", tablePath);
    }

    /// <summary>
    /// Adds a structure: its header, its formatted area (the string numbers 1, 2 ... at the given
    /// offsets) and its strings.
    /// </summary>
    private static void AddStructure(List<byte> table, byte type, byte[] formatted, params object[] offsetsThenStrings)
    {
        int[] offsets = offsetsThenStrings.OfType<int>().ToArray();
        for (int i = 0; i < offsets.Length; i++)
        {
            formatted[offsets[i] - 4] = (byte)(i + 1);
        }

        table.AddRange(new[] { type, (byte)(formatted.Length + 4), (byte)0, (byte)0 });
        table.AddRange(formatted);
        foreach (string text in offsetsThenStrings.OfType<string>())
        {
            table.AddRange(Encoding.ASCII.GetBytes(text));
            table.Add(0);
        }

        table.AddRange(offsets.Length == 0 ? new byte[] { 0, 0 } : new byte[] { 0 });
    }

    [Fact]
    public void CurrentInventoryListsThisMachineAndHashesItsFields()
    {
        Inventory inventory = Inventory.Current;

        Assert.Contains("ComputerName = " + Environment.MachineName, inventory.ToString());
        Assert.Contains("BIOS_ID = BOARD-42", inventory.ToString());
        Assert.NotEmpty(inventory.IpAddresses);

        string fields = inventory.CpuId + inventory.NativeName + inventory.BiosId + inventory.SystemUuid + inventory.Processor
            + inventory.MemorySerialNumber + inventory.NativeHandle + inventory.MachineName + string.Concat(inventory.MacAddresses) + string.Concat(inventory.IpAddresses) + inventory.ClientName;
        using (MD5 md5 = MD5.Create())
        {
            Assert.Equal(BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(fields))).Replace("-", "").ToLowerInvariant(), inventory.HardwareId);
        }
    }

    [Fact]
    public void AnInventoryIsEquivalentToItself()
    {
        Assert.True(Inventory.Current.IsEquivalentTo(Inventory.Current));
    }

    [Fact]
    public void AQemuMachineIsACloudEnvironment()
    {
        Assert.True(Inventory.IsCloudEnvironment());
    }

    [Fact]
    public void ProcessorSignatureIsLaidOutAsCpuidGivesIt()
    {
        Registry.SetValue(ProcessorKey, "Identifier", "AMD64 Family 25 Model 33 Stepping 2");
        var result = new ProcessorIdentificationResult();

        Assert.True(NativeInterop.TryGetSignature(result));
        Assert.Equal(0x00A20F12, result.Id);
    }

    [Fact]
    public void ProcessorSignatureIsMissingWithoutAnIdentifierOfThatForm()
    {
        Registry.LocalMachine.DeleteSubKeyTree(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", false);
        Assert.False(NativeInterop.TryGetSignature(new ProcessorIdentificationResult()));

        Registry.SetValue(ProcessorKey, "Identifier", "ARMv8 (64-bit) Family 8 Model D4B Revision 0");
        Assert.False(NativeInterop.TryGetSignature(new ProcessorIdentificationResult()));
    }
}
