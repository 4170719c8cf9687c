/*
 * Stand-in for the iTin DMI reader, which no package registry here serves, with only the members
 * that Inventory calls. It parses the raw SMBIOS table for real (types 1, 2, 4 and 17) from
 * /sys/firmware/dmi/tables/DMI, or from the file that the environment variable SMBIOS_TABLE names,
 * and reads the version from the smbios_entry_point file beside it when there is one. UUIDs are
 * read in the byte order of SMBIOS 2.6 and later. Where no table can be read, CreateInstance()
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using iTin.Core.Hardware.Common;
using iTin.Hardware.Specification.Dmi;
using iTin.Hardware.Specification.Dmi.Property;

namespace iTin.Hardware.Specification
{
    public sealed class DMI
    {
        private const string TablePathVariable = "SMBIOS_TABLE";
        private const string DefaultTablePath = "/sys/firmware/dmi/tables/DMI";

        private DMI(string smbiosVersion, DmiStructureCollection structures)
        {
            SmbiosVersion = smbiosVersion;
            Structures = structures;
        }

        public string SmbiosVersion { get; }

        public DmiStructureCollection Structures { get; }

        public static DMI CreateInstance()
        {
            string tablePath = Environment.GetEnvironmentVariable(TablePathVariable);
            if (string.IsNullOrEmpty(tablePath))
            {
                tablePath = DefaultTablePath;
            }

            var structures = new DmiStructureCollection(File.ReadAllBytes(tablePath));
            return new DMI(ReadVersion(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(tablePath)), "smbios_entry_point")), structures);
        }

        private static string ReadVersion(string entryPointPath)
        {
            if (!File.Exists(entryPointPath))
            {
                return "unknown";
            }

            byte[] entryPoint = File.ReadAllBytes(entryPointPath);
            string anchor = Encoding.ASCII.GetString(entryPoint, 0, Math.Min(5, entryPoint.Length));
            if (anchor == "_SM3_" && entryPoint.Length > 8)
            {
                return $"{entryPoint[7]}.{entryPoint[8]}";
            }

            if (anchor.StartsWith("_SM_") && entryPoint.Length > 7)
            {
                return $"{entryPoint[6]}.{entryPoint[7]}";
            }

            return "unknown";
        }
    }
}

namespace iTin.Hardware.Specification.Dmi
{
    public sealed class DmiStructureCollection
    {
        private const byte EndOfTable = 127;

        private readonly List<KeyValuePair<byte[], List<string>>> structures = new List<KeyValuePair<byte[], List<string>>>();

        internal DmiStructureCollection(byte[] table)
        {
            int offset = 0;
            while (offset + 4 <= table.Length)
            {
                int length = table[offset + 1];
                if (table[offset] == EndOfTable || length < 4 || offset + length > table.Length)
                {
                    break;
                }

                var formatted = new byte[length];
                Array.Copy(table, offset, formatted, 0, length);

                // The string set follows the formatted area: strings ending in a zero byte, closed
                // by one more zero byte; a structure with no strings has two zero bytes.
                var strings = new List<string>();
                int position = offset + length;
                if (position < table.Length && table[position] == 0)
                {
                    position++;
                }

                while (position < table.Length && table[position] != 0)
                {
                    int end = Array.IndexOf(table, (byte)0, position);
                    end = end < 0 ? table.Length : end;
                    strings.Add(Encoding.ASCII.GetString(table, position, end - position).Trim());
                    position = end + 1;
                }

                structures.Add(new KeyValuePair<byte[], List<string>>(formatted, strings));
                offset = position + 1;
            }
        }

        public QueryPropertyResult GetProperty(PropertyKey key)
        {
            foreach (var structure in structures)
            {
                byte[] formatted = structure.Key;
                if (formatted[0] != key.StructureType || formatted.Length < key.Offset + key.Size)
                {
                    continue;
                }

                switch (key.Kind)
                {
                    case PropertyKind.Text:
                        int index = formatted[key.Offset];
                        return new QueryPropertyResult(index == 0 || index > structure.Value.Count ? string.Empty : structure.Value[index - 1]);
                    case PropertyKind.Uuid:
                        var uuid = new StringBuilder();
                        uuid.Append(BitConverter.ToUInt32(formatted, key.Offset).ToString("X8")).Append('-');
                        uuid.Append(BitConverter.ToUInt16(formatted, key.Offset + 4).ToString("X4")).Append('-');
                        uuid.Append(BitConverter.ToUInt16(formatted, key.Offset + 6).ToString("X4")).Append('-');
                        for (int i = 8; i < 16; i++)
                        {
                            uuid.Append(formatted[key.Offset + i].ToString("X2")).Append(i == 9 ? "-" : string.Empty);
                        }

                        return new QueryPropertyResult(uuid.ToString());
                    default:
                        return new QueryPropertyResult(BitConverter.ToUInt64(formatted, key.Offset).ToString("X16"));
                }
            }

            return new QueryPropertyResult(null);
        }
    }
}

namespace iTin.Hardware.Specification.Dmi.Property
{
    internal enum PropertyKind
    {
        Text,
        Uuid,
        QuadWord
    }

    public sealed class PropertyKey
    {
        internal PropertyKey(byte structureType, int offset, PropertyKind kind)
        {
            StructureType = structureType;
            Offset = offset;
            Kind = kind;
        }

        internal byte StructureType { get; }

        internal int Offset { get; }

        internal PropertyKind Kind { get; }

        internal int Size => Kind == PropertyKind.Text ? 1 : Kind == PropertyKind.Uuid ? 16 : 8;
    }

    public static class DmiProperty
    {
        public static class System
        {
            public static readonly PropertyKey Manufacturer = new PropertyKey(1, 0x04, PropertyKind.Text);
            public static readonly PropertyKey ProductName = new PropertyKey(1, 0x05, PropertyKind.Text);
            public static readonly PropertyKey UUID = new PropertyKey(1, 0x08, PropertyKind.Uuid);
        }

        public static class BaseBoard
        {
            public static readonly PropertyKey SerialNumber = new PropertyKey(2, 0x07, PropertyKind.Text);
        }

        public static class Processor
        {
            public static readonly PropertyKey ProcessorManufacturer = new PropertyKey(4, 0x07, PropertyKind.Text);
            public static readonly PropertyKey ProcessorId = new PropertyKey(4, 0x08, PropertyKind.QuadWord);
            public static readonly PropertyKey ProcessorVersion = new PropertyKey(4, 0x10, PropertyKind.Text);
        }

        public static class MemoryDevice
        {
            public static readonly PropertyKey SerialNumber = new PropertyKey(17, 0x18, PropertyKind.Text);
        }
    }
}

namespace iTin.Core.Hardware.Common
{
    public sealed class QueryPropertyResult
    {
        internal QueryPropertyResult(object value)
        {
            Success = value != null;
            Result = new PropertyValue(value);
        }

        public bool Success { get; }

        public PropertyValue Result { get; }
    }

    public sealed class PropertyValue
    {
        internal PropertyValue(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
