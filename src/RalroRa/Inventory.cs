/*
 * Collects identifying values for the current machine into one INI section named INFO, stores them
 * in a file per model, and compares two such snapshots to decide whether they describe the same
 * machine. A static constructor reads the DMI/SMBIOS tables once per process. The per-value
 * getters read those tables first and fall back to HardwareInventory, NativeQueries or the
 * registry. RefreshDynamicFields gathers every value into an IniData, and SetProperties copies
 * that data into the typed properties. HardwareId and IsEquivalentTo then work only on those
 * properties. On cloud hosts, GetIpAddress starts one probe thread per Vendors entry, and the
 * probes write into a single shared result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using IniParser;
using IniParser.Model;
using IniParser.Parser;
using iTin.Core.Hardware.Common;
using iTin.Hardware.Specification.Dmi;
using iTin.Hardware.Specification.Dmi.Property;
using log4net;

namespace RalroRa
{
    public class Inventory
    {
        #region constants

        /// <summary>
        /// Written as INFO/VERSION in every refreshed snapshot and read back into InventoryVersion.
        /// </summary>
        private const string SIGNATURE = "1";

        private const string ADDRESS_AWS = "169.254.169.254";
        private const string ADDRESS_ALIBABA = "100.100.100.200";

        public const string InventoryFileName = "inventory.ini";
        #endregion

        #region properties

        private static readonly ILog Logger;
        /// <summary>
        /// Maps a probe key to the value that RunProbe passes to WebRequest.Create. The key that
        /// answers last becomes the MODEL entry.
        /// </summary>
        private static readonly Dictionary<string, string> Vendors;
        /// <summary>
        /// Null when the DMI tables could not be read. Every getter checks this before using it and
        /// then takes its fallback path or returns an empty value.
        /// </summary>
        private static readonly DmiStructureCollection DmiStructures;
        /// <summary>
        /// Backing field for Current. It is set lazily and kept for the rest of the process.
        /// </summary>
        private static Inventory _current;

        /// <summary>
        /// Holds the single INFO section that every property is parsed from. Both constructors
        /// replace it and then call SetProperties.
        /// </summary>
        private readonly IniData _inventory = new IniData();

        #endregion

        /// <summary>
        /// Builds the live-machine inventory through the private constructor on first access, then
        /// returns the same instance every time.
        /// </summary>
        public static Inventory Current
        {
            get
            {
                return _current ?? (_current = new Inventory());
            }
        }

        internal string InventoryVersion { get; private set; }

        internal string CpuId { get; private set; }

        internal string NativeName { get; private set; }

        internal string BiosId { get; private set; }

        internal string SystemUuid { get; private set; }

        internal string Processor { get; private set; }

        internal string MemorySerialNumber { get; private set; }

        internal string IpAddress { get; private set; }

        internal string NativeHandle { get; private set; }

        internal string UtilityPath { get; private set; }

        internal List<string> MacAddresses { get; private set; }

        internal List<string> IpAddresses { get; private set; }

        internal string Model { get; private set; }

        internal string MachineName { get; private set; }

        internal string ClientName { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object. 
        /// </summary>
        /// <returns><para>A string that represents the current object.</para></returns>
        /// <remarks><para>string</para></remarks>
        public override string ToString()
        {
            // Gives the INI text form of the data. The private constructor reparses exactly this
            // text.
            return $@"{_inventory}";
        }

        #region public properties

        // ReSharper disable once InconsistentNaming
        public string HardwareId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The hash is computed once and cached. If the computation threw on an earlier
                // call, the field is still null, so the hash is attempted again here.
                if (_hardwareId != null)
                {
                    return _hardwareId;
                }

                try
                {
                    // Concatenates the fields with no separators and in this fixed order.
                    // Reordering them, or adding a field, changes the hash of every machine. The
                    // MAC and IP lists are flattened the same way, so their order as stored in the
                    // INI affects the result.
                    var rawRepresentation = $@"{CpuId}{NativeName}{BiosId}{SystemUuid}{Processor}{MemorySerialNumber}{NativeHandle}{MachineName}{string.Join("", MacAddresses.ToArray())}{string.Join("", IpAddresses.ToArray())}{ClientName}";
                    _hardwareId = LicenseUtils.GetMd5Hash(rawRepresentation);
                }
                catch (Exception ex)
                {
                    // On failure the exception is only logged and null is returned. IsEquivalentTo
                    // calls Equals on this value, so that call would then throw.
                    DebugLogger.Error("Unable to get HardwareID", ex);
                }

                return _hardwareId;
            }
        }

        // ReSharper disable once InconsistentNaming
        private string _hardwareId;

        #endregion

        #region private methods

        /// <summary>
        /// Runs once before any member is used. It sets the probe map and tries to load the DMI
        /// structures that most getters read.
        /// </summary>
        static Inventory()
        {
            // Logger definition
            Logger = LogManager.GetLogger("INFO");

            Vendors = new Dictionary<string, string> { { "445ad8c", "alibaba" }, { "ec2", "aws" }, { "DigitalOcean", "digitalocean" }, { "VMware, Inc.", "vmware" }, { "VirtualBox", "virtualbox" }, { "Xen", "xen" } };

            DmiStructures = null;
            _current = null;

            #region get DMI structures

            try
            {
                // Any failure here, including a platform without SMBIOS access, lands in the
                // catch. The class then runs in fallback mode with DmiStructures left null.
                var dmi = iTin.Hardware.Specification.DMI.CreateInstance();

                DebugLogger.Debug($@"SMBIOS version: {dmi.SmbiosVersion}");

                DmiStructures = dmi.Structures;
            }
            catch (Exception e)
            {
                DebugLogger.Error($@"Cannot read DMI information: {e.Message}");
                DebugLogger.Info("Mentioned configured HardwareIdentification in license configuration if you require an alternative source.");

                DmiStructures = null;
            }

            #endregion  get DMI structures
        }

        /// <summary>
        /// Initializes the <see cref="Inventory"/> class.
        /// </summary>
        private Inventory()
        {
            // Takes the snapshot of the current machine without touching any file.
            DebugLogger.Debug("Loading default inventory information");
            _inventory = RefreshDynamicFields();

            // Writes the collected data out as INI text and parses it back, so the properties are
            // built from the same text form that SaveToFile writes and ReadFile reads.
            var iniParser = new IniDataParser();
            _inventory = iniParser.Parse(_inventory.ToString());

            SetProperties(_inventory);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Inventory"/> class.
        /// </summary>
        /// <param name="model">Model</param>
        internal Inventory(string model)
        {
            #region check

            // Rejects any model that LicenseConfiguration does not recognise before a file path is
            // built from it.
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException($@"Unknown model {model}");
            }

            #endregion

            string inventoryPath = LicenseConfiguration.GetInventoryFilePath(model);
            // When the file exists, it is read into _inventory. When it is missing, only an error
            // is logged and construction continues.
            if (File.Exists(inventoryPath))
            {
                DebugLogger.Debug($@"Loading inventory from {inventoryPath}");

                var parser = new FileIniDataParser(new IniDataParser());
                _inventory = parser.ReadFile(inventoryPath, Encoding.UTF8);
            }
            else
            {
                DebugLogger.Error($@"Inventory file {inventoryPath} not found.");
            }

            // update timestamp
            _inventory = RefreshDynamicFields();
            _inventory["INFO"]["_LAST"] = $@"{DateTime.UtcNow.ToString("yyyy-MM-dd HH\\:mm\\:ss")}";

            // save
            SaveToFile(inventoryPath);

            // parse values
            SetProperties(_inventory);
        }

        /// <summary>
        /// Writes the current INI data as UTF-8. A null or empty path throws, but any write failure
        /// is only logged, so callers cannot tell whether the file was saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveToFile(string inventoryPath)
        {
            #region check

            if (string.IsNullOrEmpty(inventoryPath))
            {
                throw new ArgumentException($@"Destination path cannot be null");
            }

            #endregion

            try
            {
                DebugLogger.Debug($@"Saving inventory information to {inventoryPath}");

                var parser = new FileIniDataParser(new IniDataParser());
                parser.WriteFile(inventoryPath, _inventory, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                DebugLogger.Error($@"Error al salvar el inventario {inventoryPath}", ex);
            }
        }

        /// <summary>
        /// Checks whether the given inventory describes the same machine.
        /// </summary>
        /// <param name="inventory">Inventory to compare with.</param>
        /// <returns><c>true</c> if both inventories match.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsEquivalentTo(Inventory inventory)
        {
            // Compares this inventory against another and returns at the first failing rule. The
            // checks run in this order: equal HardwareId accepts at once, ClientName must match,
            // NativeName must match when both sides have it, MachineName must match (with one
            // exception), BiosId must match only when neither side has a machine name, SystemUuid
            // must match only off-cloud, and the disk handle, MACs and CPU id must agree together.
            Logger.Debug($@"Hardware ID ({HardwareId})");
            Logger.Debug($@"Parameter object hardware ID ({inventory.HardwareId})");

            // An identical hash means every field hashed in HardwareId is the same. That
            // short-circuits all the looser rules below.
            if (HardwareId.Equals(inventory.HardwareId))
            {
                Logger.Debug("Hardware ID matches parameter object hardware ID.");
                return true;
            }

            // ClientName is a hard requirement. An inventory whose registry client name differs
            // never matches unless the hashes are equal.
            if (!ClientName.Equals(inventory.ClientName))
            {
                Logger.Debug($@"Hardware verification failure. Asset OS version ({ClientName}) not equal to parameter object asset OS version ({inventory.ClientName})");
                return false;
            }

            // A value that is empty on either side is treated as unknown and skipped. It is not
            // treated as a mismatch.
            if (!string.IsNullOrEmpty(NativeName) && !string.IsNullOrEmpty(inventory.NativeName) && !NativeName.Equals(inventory.NativeName))
            {
                Logger.Debug($@"Hardware verification failure. Asset system uuid ({NativeName}) not equal to parameter object asset system uuid ({inventory.NativeName})");
                return false;
            }

            if (!string.IsNullOrEmpty(MachineName) && !string.IsNullOrEmpty(inventory.MachineName) && !MachineName.Equals(inventory.MachineName))
            {
                // Allows a single machine-name change. It applies when this side has model "Xen"
                // and name "xen" while the other has model "DigitalOcean" and name "digitalocean".
                // Any other name difference fails.
                if (!("Xen".Equals(Model) && "DigitalOcean".Equals(inventory.Model) && "xen".Equals(MachineName) && "digitalocean".Equals(inventory.MachineName)))
                {
                    Logger.Debug("Hardware verification failure. Machine name changed.");
                    Logger.Debug($@"Hardware verification failure. Asset machine name ({MachineName}) not equal to parameter object asset machine name ({inventory.MachineName})");
                    Logger.Debug($@"Hardware verification failure. Asset model ({Model}) not equal to parameter object asset model ({inventory.Model})");
                    return false;
                }

                Logger.Info("Machine name change accepted after platform migration.");
            }

            // BiosId is compared only when both machine names are empty. When either side has a
            // name, a changed BiosId alone does not cause a failure.
            if (string.IsNullOrEmpty(MachineName) && string.IsNullOrEmpty(inventory.MachineName) && !BiosId.Equals(inventory.BiosId))
            {
                Logger.Debug($@"Hardware verification failure. Asset bios id ({BiosId}) not equal to parameter object asset bios id ({inventory.BiosId})");
                return false;
            }

            // IsCloudEnvironment inspects the machine this code runs on, not either inventory. On
            // a detected cloud host, SystemUuid differences are ignored.
            if (!IsCloudEnvironment() && !SystemUuid.Equals(inventory.SystemUuid))
            {
                Logger.Debug($@"Hardware verification failure. Asset system uuid ({SystemUuid}) not equal to parameter object asset system uuid ({inventory.SystemUuid})");
                return false;
            }

            // Builds the set of MAC addresses the two snapshots share. Any overlap at all counts
            // as a network match.
            var commonMacAddresses = new HashSet<string>(MacAddresses);
            commonMacAddresses.IntersectWith(inventory.MacAddresses);

            bool macAny = commonMacAddresses.Count > 0;

            // A changed disk handle is tolerated only if at least one MAC is shared and the CPU
            // ids are equal. For example, a handle that differs with one shared MAC and equal CPU
            // ids passes, but the same case with different CPU ids fails here.
            if (!NativeHandle.Equals(inventory.NativeHandle) && (!macAny || !CpuId.Equals(inventory.CpuId)))
            {
                Logger.Debug("Hardware verification failure. Native handle changed and no network adapter matches.");
                Logger.Debug($@"Hardware verification failure. Asset native handle ({NativeHandle}) not equal to parameter object asset native handle ({inventory.NativeHandle})");
                Logger.Debug($@"Hardware verification failure. Asset MAC addresses ({ListToString(MacAddresses)}) not equal to any of parameter object MAC addresses ({ListToString(inventory.MacAddresses)})");
                Logger.Debug($@"Hardware verification failure. Asset cpu id ({CpuId}) not equal to parameter object asset cpu id ({inventory.CpuId})");
                return false;
            }

            // When the handle is unchanged, the check is looser: the CPU id may differ as long as
            // some MAC is shared. For example, an equal handle with no shared MAC and a different
            // CPU id fails here.
            if (!macAny && !CpuId.Equals(inventory.CpuId))
            {
                Logger.Debug("Hardware verification failure. No network adapter matches.");
                Logger.Debug($@"Hardware verification failure. Asset MAC addresses ({ListToString(MacAddresses)}) not equal to any of parameter object MAC addresses ({ListToString(inventory.MacAddresses)})");
                Logger.Debug($@"Hardware verification failure. Asset cpu id ({CpuId}) not equal to parameter object asset cpu id ({inventory.CpuId})");
                Logger.Debug($@"Hardware verification failure. Asset native handle ({NativeHandle}) not equal to parameter object asset native handle ({inventory.NativeHandle})");
                return false;
            }

            Logger.Debug("Hardware verification succeeded.");

            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds a new IniData from live queries on each call. Every getter catches its own
        /// exceptions, so a failed source becomes an empty value instead of aborting the snapshot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IniData RefreshDynamicFields()
        {
            List<string> macAddresses = null;
            List<string> ipAddresses = null;

            string ip;

            var data = new IniData();
            data["INFO"]["VERSION"] = SIGNATURE;
            data["INFO"]["BIOS_ID"] = GetBiosId();
            data["INFO"]["SYSTEM_UUID"] = GetSystemUuid();
            data["INFO"]["PROCESSOR"] = GetProcessor();
            data["INFO"]["MEMORY_SERIAL_NUMBER"] = GetMemorySerialNumber();
            data["INFO"]["CPU_ID"] = GetCpuId();
            data["INFO"]["NATIVE_NAME"] = GetNativeName();
            data["INFO"]["NATIVE_HANDLE"] = GetNativeHandle();
            // Stored under ComputerName but read back as MachineName. It takes part in both the
            // hash and the name check.
            data["INFO"]["ComputerName"] = Environment.MachineName;
            data["INFO"]["ClientName"] = GetClientName();

            // Lists are stored as one string joined with semicolons. An empty list is stored as an
            // empty string so that SetProperties produces an empty list rather than one empty
            // entry.
            macAddresses = GetMacAddresses();
            if (macAddresses != null && macAddresses.Count > 0)
            {
                data["INFO"]["MAC_ADDRESSES"] = string.Join(";", macAddresses.ToArray());
            }
            else
            {
                data["INFO"]["MAC_ADDRESSES"] = "";
            }

            ipAddresses = GetIPv4Addresses();
            if (ipAddresses != null && ipAddresses.Count > 0)
            {
                data["INFO"]["IP_ADDRESSES"] = string.Join(";", ipAddresses.ToArray());
            }
            else
            {
                data["INFO"]["IP_ADDRESSES"] = "";
            }

            // Only filled on hosts detected as cloud environments. Elsewhere both IP_ADDRESS and
            // MODEL are written as empty strings.
            ip = GetIpAddress(out var model);
            data["INFO"]["MODEL"] = model;
            data["INFO"]["IP_ADDRESS"] = $@"{ip}";

            data["INFO"]["UtilityPath"] = GetUtilityPath();

            return data;
        }

        /// <summary>
        /// Returns an object that contains key fields
        /// </summary>
        /// <param name="data"><para>Inventory data.</para></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetProperties(IniData data)
        {
            // Copies the INFO entries into the properties. Callers must pass data that has an INFO
            // section.
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            var macAddresses = new List<string>();
            // Splits the stored string back into a list. For example,
            // "0A-1B-2C-3D-4E-5F;11-22-33-44-55-66" becomes two entries, and an empty value leaves
            // the list empty.
            if (!string.IsNullOrEmpty(data["INFO"]["MAC_ADDRESSES"]))
            {
                macAddresses = new List<string>(data["INFO"]["MAC_ADDRESSES"].Split(';'));
            }

            var ipAddresses = new List<string>();
            if (!string.IsNullOrEmpty(data["INFO"]["IP_ADDRESSES"]))
            {
                ipAddresses = new List<string>(data["INFO"]["IP_ADDRESSES"].Split(';'));
            }

            InventoryVersion = data["INFO"]["VERSION"];
            CpuId = data["INFO"]["CPU_ID"];
            NativeName = data["INFO"]["NATIVE_NAME"];
            BiosId = data["INFO"]["BIOS_ID"];
            SystemUuid = data["INFO"]["SYSTEM_UUID"];
            Processor = data["INFO"]["PROCESSOR"];
            MemorySerialNumber = data["INFO"]["MEMORY_SERIAL_NUMBER"];
            IpAddress = data["INFO"]["IP_ADDRESS"];
            NativeHandle = data["INFO"]["NATIVE_HANDLE"];
            UtilityPath = data["INFO"]["UtilityPath"];
            MacAddresses = macAddresses;
            IpAddresses = ipAddresses;
            Model = data["INFO"]["MODEL"];
            MachineName = data["INFO"]["ComputerName"];
            ClientName = data["INFO"]["ClientName"];
        }

        /// <summary>
        /// Uses the DMI baseboard serial first and falls back to HardwareInventory.BaseBoardId().
        /// Whitespace-only results become an empty string, and exceptions are logged with the value
        /// returned as collected so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetBiosId()
        {
            QueryPropertyResult result;
            var value = "";

            try
            {
                if (DmiStructures != null)
                {
                    result = DmiStructures.GetProperty(DmiProperty.BaseBoard.SerialNumber);
                    if (result.Success)
                    {
                        value = (string)result.Result.Value;
                    }
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = HardwareInventory.BaseBoardId();
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining Bios Id.", ex);
            }

            return value;
        }

        /// <summary>
        /// Uses the DMI system UUID and falls back to HardwareInventory.ProcessorId(). Placeholder
        /// text is then removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSystemUuid()
        {
            QueryPropertyResult result;
            var value = "";

            try
            {
                if (DmiStructures != null)
                {
                    result = DmiStructures.GetProperty(DmiProperty.System.UUID);
                    if (result.Success)
                    {
                        value = (string)result.Result.Value;
                    }
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = HardwareInventory.ProcessorId();
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
                else
                {
                    // Removes the placeholder substrings wherever they occur. For example, "none"
                    // becomes "" and "Not Specified" becomes "".
                    value = value.Replace("Not Specified", "").Replace("none", "");
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining SystemUUID", ex);
            }

            return value;
        }

        /// <summary>
        /// Without DMI, returns HardwareInventory.MachineId(). With DMI, joins manufacturer,
        /// version and id with "-" and skips any part that is missing or empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProcessor()
        {
            QueryPropertyResult result, result1, result2;
            var value = "";

            try
            {
                if (DmiStructures == null)
                {
                    value = HardwareInventory.MachineId();
                }
                else
                {
                    result = DmiStructures.GetProperty(DmiProperty.Processor.ProcessorManufacturer);
                    result1 = DmiStructures.GetProperty(DmiProperty.Processor.ProcessorVersion);
                    result2 = DmiStructures.GetProperty(DmiProperty.Processor.ProcessorId);

                    // For example, parts "A", "B" and "C" give "A-B-C". With the version missing
                    // the result is "A-C", and with only the id present it is "C", because a dash
                    // is added only after existing text.
                    if (result.Success && !string.IsNullOrEmpty(result.Result.Value.ToString()))
                    {
                        value = $@"{value}{result.Result.Value}";
                    }

                    if (result1.Success && !string.IsNullOrEmpty(result1.Result.Value.ToString()))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            value = $@"{value}-";
                        }

                        value = $@"{value}{result1.Result.Value}";
                    }

                    if (result2.Success && !string.IsNullOrEmpty(result2.Result.Value.ToString()))
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            value = $@"{value}-";
                        }

                        value = $@"{value}{result2.Result.Value}";
                    }
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining System SerialNumber.", ex);
            }

            return value;
        }

        /// <summary>
        /// Reads the memory device serial from DMI only and has no fallback. Without DMI the result
        /// is always empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetMemorySerialNumber()
        {
            QueryPropertyResult result;
            var value = "";

            try
            {
                if (DmiStructures != null)
                {
                    result = DmiStructures.GetProperty(DmiProperty.MemoryDevice.SerialNumber);
                    if (result.Success)
                    {
                        value = (string)result.Result.Value;
                    }
                }

                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining Memory Serial Number.", ex);
            }

            return value;
        }

        /// <summary>
        /// Asks NativeInterop to fill the signature object. Its Id is converted to text only when
        /// TryGetSignature succeeds, and otherwise the value stays empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCpuId()
        {
            string cpuId = "";

            try
            {
                ProcessorIdentificationResult signature = new ProcessorIdentificationResult();
                if (NativeInterop.TryGetSignature(signature))
                {
                    cpuId = Convert.ToString(signature.Id);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining System SerialNumber.", ex);
            }

            return cpuId;
        }

        /// <summary>
        /// Takes the value from NativeQueries.GetSystemDriveSerialNumber(). Blank results become an
        /// empty string, which IsEquivalentTo treats as unknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNativeName()
        {
            string value = "";

            try
            {
                value = NativeQueries.GetSystemDriveSerialNumber();
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining native name.", ex);
            }

            return value;
        }

        /// <summary>
        /// Takes the value from NativeQueries.GetSystemDriveDiskSize(). A change in it is tolerated
        /// in IsEquivalentTo only together with a shared MAC and an equal CPU id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNativeHandle()
        {
            string value = "";

            try
            {
                value = NativeQueries.GetSystemDriveDiskSize();
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "";
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining native handle.", ex);
            }

            return value;
        }

        /// <summary>
        /// Formats every interface's physical address as two-digit uppercase hex pairs joined by
        /// dashes. For example, bytes 0A 1B 2C 3D 4E 5F become "0A-1B-2C-3D-4E-5F". Interfaces with
        /// no address bytes give an empty string and are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetMacAddresses()
        {
            int i;
            string mac;
            byte[] bytes;
            int k;

            List<string> macAddresses = new List<string>();

            try
            {
                // Interfaces are taken in the order the system reports them. That order carries
                // into the stored string and into the HardwareId hash.
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                for (i = 0; i < interfaces.Length; i++)
                {
                    mac = "";
                    bytes = interfaces[i].GetPhysicalAddress().GetAddressBytes();

                    for (k = 0; k < bytes.Length; k++)
                    {
                        mac = mac + bytes[k].ToString("X2");

                        if (k != bytes.Length - 1)
                        {
                            mac = $@"{mac}-";
                        }
                    }

                    if (string.IsNullOrEmpty(mac))
                    {
                        continue;
                    }

                    if ("000000000000".Equals(mac))
                    {
                        continue;
                    }

                    if ("FFFFFFFFFFFF".Equals(mac))
                    {
                        continue;
                    }

                    macAddresses.Add(mac.ToUpperInvariant());
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining memory serial numbers", ex);
            }

            return macAddresses;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetIPv4Addresses()
        {
            NetworkInterface[] interfaces;
            int i;
            var list = new List<string>();

            try
            {
                interfaces = NetworkInterface.GetAllNetworkInterfaces();

                for (i = 0; i < interfaces.Length; i++)
                {
                    IPInterfaceProperties adapterProperties = interfaces[i].GetIPProperties();

                    foreach (UnicastIPAddressInformation ip in adapterProperties.UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            continue;
                        }

                        if (ip.Address.ToString().Equals("127.0.0.1"))
                        {
                            continue;
                        }

                        list.Add(ip.Address.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error obtaining IPv4 addresses.", ex);
            }

            return list;
        }

        /// <summary>
        /// Reads the client name from the registry and uppercases it, so registry values that
        /// differ only in letter case compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetClientName()
        {
            string clientName = "";

            try
            {
                clientName = (string)LicenseUtils.GetRegistryValue(@"SOFTWARE\itin.soft.license", "ClientName", "");
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error getting ClientName", ex);
            }

            return clientName.ToUpperInvariant();
        }

        /// <summary>
        /// Reads the path from the same registry key as the client name, but leaves the case
        /// unchanged. It is not used in the hash or the comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetUtilityPath()
        {
            string utilityPath = "";

            try
            {
                utilityPath = (string)LicenseUtils.GetRegistryValue(@"SOFTWARE\itin.soft.license", "UtilityPath", "");
            }
            catch (Exception ex)
            {
                DebugLogger.Error("Error getting UtilityPath", ex);
            }

            return utilityPath;
        }

        /// <summary>
        /// Returns empty strings for both the address and the model unless the host is detected as
        /// a cloud environment. On a cloud host, all probes run in parallel and share one
        /// ProbeResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetIpAddress(out string model)
        {
            var result = new ProbeResult();
            var threads = new List<Thread>();

            result.IpAddress = "";
            result.Model = "";
            model = "";

            if (IsCloudEnvironment())
            {
                // Every probe writes to the same result object. If more than one succeeds, the
                // values left behind depend on thread timing.
                foreach (KeyValuePair<string, string> pair in Vendors)
                {
                    var probe = new EndpointProbe { Result = result, Endpoint = pair };
                    var thread = new Thread(probe.RunProbe);
                    thread.Start();
                    threads.Add(thread);
                }

                // Each join waits up to 2000 ms. The joins run one after another, so the total
                // wait grows with the number of probes still running.
                foreach (Thread thread in threads)
                {
                    if (thread.Join(2000))
                    {
                        continue;
                    }

                    try
                    {
                        // Aborting a thread is unsupported on .NET Core and later. There it throws
                        // PlatformNotSupportedException, which is only logged, and the thread
                        // keeps running.
                        thread.Abort();
                        DebugLogger.Debug("IP address detection timed out.");
                    }
                    catch (PlatformNotSupportedException ex)
                    {
                        DebugLogger.Debug(ex.Message);
                    }
                }
            }

            model = result.Model;
            return result.IpAddress;
        }

        /// <summary>
        /// Reads the system manufacturer and product name and matches them case-insensitively
        /// against known virtual and cloud platforms, taking the first match. Without DMI,
        /// HardwareInventory.DiskDriveId() and BiosId() are used as the two strings instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCloudEnvironment()
        {
            QueryPropertyResult manufacturerResult, productResult;

            try
            {
                string manufacturer = "";
                string product = "";

                if (DmiStructures != null)
                {
                    Logger.Info("Reading system information from SMBIOS.");

                    manufacturerResult = DmiStructures.GetProperty(DmiProperty.System.Manufacturer);
                    if (manufacturerResult.Success)
                    {
                        manufacturer = (string)manufacturerResult.Result.Value;
                    }

                    productResult = DmiStructures.GetProperty(DmiProperty.System.ProductName);
                    if (productResult.Success)
                    {
                        product = (string)productResult.Result.Value;
                    }
                }
                else
                {
                    Logger.Info("SMBIOS not available, reading system information from hardware inventory.");
                    manufacturer = HardwareInventory.DiskDriveId();
                    product = HardwareInventory.BiosId();
                }

                Logger.Info($@"System manufacturer: {manufacturer}");
                Logger.Info($@"System product name: {product}");

                // Some rules need both strings to match, some check only the manufacturer, and
                // some check only the product. For example, manufacturer "Amazon" alone is enough,
                // while "Microsoft Corporation" also needs product "Virtual Machine".
                if (manufacturer.Equals("Microsoft Corporation", StringComparison.InvariantCultureIgnoreCase) && product.Equals("Virtual Machine", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Microsoft virtual machine detected.");
                    return true;
                }

                if (manufacturer.Equals("DigitalOcean", StringComparison.InvariantCultureIgnoreCase) && product.Equals("Droplet", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("DigitalOcean droplet detected.");
                    return true;
                }

                if (manufacturer.Equals("Amazon", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Amazon instance detected.");
                    return true;
                }

                if (manufacturer.Equals("Alibaba Cloud", StringComparison.InvariantCultureIgnoreCase) && product.Equals("Alibaba Cloud ECS", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Alibaba Cloud instance detected.");
                    return true;
                }

                // A prefix match, so any manufacturer that begins with "Xen" or "QEMU" counts,
                // such as "Xen HVM".
                if (manufacturer.StartsWith("Xen", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Xen virtual machine detected.");
                    return true;
                }

                if (manufacturer.StartsWith("QEMU", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info($@"{manufacturer} virtual machine detected.");
                    return true;
                }

                if (product.Equals("Google Compute Engine", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Google Compute Engine instance detected.");
                    return true;
                }

                if (product.Equals("OpenStack Nova", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("OpenStack instance detected.");
                    return true;
                }

                if (manufacturer.Equals("Tencent Cloud", StringComparison.InvariantCultureIgnoreCase) && product.Equals("CVM", StringComparison.InvariantCultureIgnoreCase))
                {
                    Logger.Info("Tencent Cloud instance detected.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error detecting cloud environment.", ex);
            }

            Logger.Info("No cloud environment detected.");
            return false;
        }

        /// <summary>
        /// Formats a list for log messages. Null and empty lists both become an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ListToString(List<string> list)
        {
            if (list == null || list.Count == 0)
            {
                return "";
            }

            return string.Join(";", list.ToArray());
        }

        #endregion

        /// <summary>
        /// Mutable result shared by all probe threads. The fields start as empty strings and are
        /// overwritten by any probe that gets an accepted response.
        /// </summary>
        private sealed class ProbeResult
        {
            public string IpAddress;
            public string Model;
        }

        /// <summary>
        /// Carries one Vendors entry and the shared result into a thread so RunProbe can run
        /// without parameters.
        /// </summary>
        private sealed class EndpointProbe
        {
            public KeyValuePair<string, string> Endpoint;
            public ProbeResult Result;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void RunProbe()
            {
                string response;

                try
                {
                    WebRequest req = WebRequest.Create(Endpoint.Value);
                    // Limits each request to 500 ms, which is well under the 2000 ms join in
                    // GetIpAddress.
                    req.Timeout = 500;

                    if ("ec2".Equals(Endpoint.Key))
                    {
                        req.Headers.Add("Metadata", "true");
                    }

                    if ("445ad8c".Equals(Endpoint.Key))
                    {
                        req.Headers.Add("Metadata-Flavor", "Xen");
                    }

                    response = new StreamReader(req.GetResponse().GetResponseStream()).ReadToEnd();

                    // Rejects HTML pages, JSON objects and empty bodies. Only a body of another
                    // form is stored as the IP address, with the probe key stored as the model.
                    if (response.Contains("<html"))
                    {
                        return;
                    }

                    if (response.StartsWith("{"))
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(response))
                    {
                        return;
                    }

                    Result.IpAddress = response;
                    Result.Model = Endpoint.Key;
                }
                catch (Exception ex)
                {
                    DebugLogger.Debug($@"Unable to detect IP Address using {Endpoint.Key}. Reason: {ex.Message}");
                }
            }
        }
    }
}
