using System;

namespace RalroRa
{
    using System.Collections.Generic;

    using log4net;

    using runtime = System.Runtime.CompilerServices;

    public class InventoryChecker
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

        [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
        public static void Check(string model)
        {
            Log.Info(string.Empty);
            Log.Info(string.Concat("check inventory for model: ", model));
            try
            {
                var fileInventory = LicenseConfiguration.GetInventoryFilePath(model);
                if (System.IO.File.Exists(fileInventory))
                {
                    Log.Info(string.Concat("-> ", fileInventory));

                    var inventory = new Inventory(model);
                    Inventory.IsCloudEnvironment();

                    Log.Info(inventory.ToString());
                    Log.Info(Inventory.Current.ToString());

                    if (inventory.IsEquivalentTo(Inventory.Current))
                    {
                        Log.Info("inventories are equals!!");
                    }
                    else
                    {
                        Log.Error("inventories are different!!");
                        PrintDifferences(inventory);
                    }
                }
                else
                {
                    Log.Info("-> no inventory property/configuration found!");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }

            Log.Info(string.Empty);
        }

        [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
        private static void PrintDifferences(Inventory arg)
        {
            if (!arg.InventoryVersion.Equals(Inventory.Current.InventoryVersion))
            {
                Log.Info(string.Concat("INVENTORY VERSION: \"", arg.InventoryVersion, "\" (stored) vs \"", Inventory.Current.InventoryVersion, "\" (current)"));
            }

            if (!arg.BaseBoardSerial.Equals(Inventory.Current.BaseBoardSerial))
            {
                Log.Info(string.Concat("BASE BOARD SERIAL: \"", arg.BaseBoardSerial, "\" (stored) vs \"", Inventory.Current.BaseBoardSerial, "\" (current)"));
            }

            if (!arg.SystemUuid.Equals(Inventory.Current.SystemUuid))
            {
                Log.Info(string.Concat("SYSTEM UUID: \"", arg.SystemUuid, "\" (stored) vs \"", Inventory.Current.SystemUuid, "\" (current)"));
            }

            if (!arg.ProcessorInfo.Equals(Inventory.Current.ProcessorInfo))
            {
                Log.Info(string.Concat("PROCESSOR: \"", arg.ProcessorInfo, "\" (stored) vs \"", Inventory.Current.ProcessorInfo, "\" (current)"));
            }

            if (!arg.MemoryDeviceSerial.Equals(Inventory.Current.MemoryDeviceSerial))
            {
                Log.Info(string.Concat("MEMORY DEVICE SERIAL: \"", arg.MemoryDeviceSerial, "\" (stored) vs \"", Inventory.Current.MemoryDeviceSerial, "\" (current)"));
            }

            if (!arg.MachineIdentifier.Equals(Inventory.Current.MachineIdentifier))
            {
                Log.Info(string.Concat("MACHINE IDENTIFIER: \"", arg.MachineIdentifier, "\" (stored) vs \"", Inventory.Current.MachineIdentifier, "\" (current)"));
            }

            if (!arg.CloudInstanceId.Equals(Inventory.Current.CloudInstanceId))
            {
                Log.Info(string.Concat("CLOUD INSTANCE ID: \"", arg.CloudInstanceId, "\" (stored) vs \"", Inventory.Current.CloudInstanceId, "\" (current)"));
            }

            if (!arg.ConfigVersion.Equals(Inventory.Current.ConfigVersion))
            {
                Log.Info(string.Concat("CONFIG VERSION: \"", arg.ConfigVersion, "\" (stored) vs \"", Inventory.Current.ConfigVersion, "\" (current)"));
            }

            if (!arg.RegistryProductId.Equals(Inventory.Current.RegistryProductId))
            {
                Log.Info(string.Concat("REGISTRY PRODUCT ID: \"", arg.RegistryProductId, "\" (stored) vs \"", Inventory.Current.RegistryProductId, "\" (current)"));
            }

            if (!arg.LicenseKey.Equals(Inventory.Current.LicenseKey))
            {
                Log.Info(string.Concat("LICENSE KEY: \"", arg.LicenseKey, "\" (stored) vs \"", Inventory.Current.LicenseKey, "\" (current)"));
            }

            if (!arg.MachineName.Equals(Inventory.Current.MachineName))
            {
                Log.Info(string.Concat("MACHINE NAME: \"", arg.MachineName, "\" (stored) vs \"", Inventory.Current.MachineName, "\" (current)"));
            }

            if (!arg.OsVersion.Equals(Inventory.Current.OsVersion))
            {
                Log.Info(string.Concat("OS VERSION: \"", arg.OsVersion, "\" (stored) vs \"", Inventory.Current.OsVersion, "\" (current)"));
            }

            var argMacAddresses = new HashSet<string>(arg.MacAddresses);
            var argIpAddresses = new HashSet<string>(arg.IpAddresses);
            var currentMacAddresses = new HashSet<string>(Inventory.Current.MacAddresses);
            var currentIpAddresses = new HashSet<string>(Inventory.Current.IpAddresses);
            if (!argMacAddresses.IsSubsetOf(currentMacAddresses))
            {
                Log.Info(string.Concat("MAC ADDRESSES: \"", ToFlatListString(arg.MacAddresses), "\" (stored) vs \"", ToFlatListString(Inventory.Current.MacAddresses), "\" (current)"));
            }

            if (!argIpAddresses.IsSubsetOf(currentIpAddresses))
            {
                Log.Info(string.Concat("IP ADDRESSES: \"", ToFlatListString(arg.IpAddresses), "\" (stored) vs \"", ToFlatListString(Inventory.Current.IpAddresses), "\" (current)"));
            }
        }

        [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
        private static string ToFlatListString(List<string> values)
        {
            if (values == null || values.Count == 0)
            {
                return string.Empty;
            }

            return string.Join(", ", values.ToArray());
        }
    }
}
