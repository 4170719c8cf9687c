/*
 * Logs whether the hardware inventory stored for a model still matches the current machine's
 * inventory and, when it does not, which fields differ. Check finds the model's inventory file
 * through LicenseConfiguration. When that file exists, it builds an Inventory for the model and
 * compares it with Inventory.Current. On a mismatch, PrintDifferences logs each differing field as
 * a stored-versus-current pair, using ToFlatListString for the address lists. Failures are
 * reported only through the log: Check catches any exception and writes its message instead of
 * rethrowing.
 */
using System;

namespace RalroRa
{
    using System.Collections.Generic;

    using log4net;

    using runtime = System.Runtime.CompilerServices;

    public class InventoryChecker
    {
        /// <summary>
        /// Every message goes to the logger obtained for the Program type, so it shares that
        /// logger's configuration and name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

        [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
        public static void Check(string model)
        {
            // Blank lines frame each check's output, and the closing one is written even when the
            // catch block runs.
            Log.Info(string.Empty);
            Log.Info(string.Concat("check inventory for model: ", model));
            try
            {
                var fileInventory = LicenseConfiguration.GetInventoryFilePath(model);
                // When the file is missing, no Inventory is built and only an info line is logged;
                // this counts as a normal outcome, not an error.
                if (System.IO.File.Exists(fileInventory))
                {
                    Log.Info(string.Concat("-> ", fileInventory));

                    var inventory = new Inventory(model);
                    Inventory.IsCloudEnvironment();

                    Log.Info(inventory.ToString());
                    Log.Info(Inventory.Current.ToString());

                    // The overall verdict comes from IsEquivalentTo; PrintDifferences then applies
                    // its own field comparisons, so it can log a different set of fields than the
                    // verdict alone suggests.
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
                // Only the message is kept, with no stack trace, and the exception does not
                // propagate to the caller.
                Log.Error(ex.Message);
            }

            Log.Info(string.Empty);
        }

        [runtime::MethodImpl(runtime::MethodImplOptions.NoInlining)]
        private static void PrintDifferences(Inventory stored)
        {
            // Each scalar field calls Equals on the stored value. If a stored value is null, that
            // call throws, and Check's catch logs the exception message. Matching fields produce
            // no line at all.
            if (!stored.InventoryVersion.Equals(Inventory.Current.InventoryVersion))
            {
                Log.Info(string.Concat("INVENTORY VERSION: \"", stored.InventoryVersion, "\" (stored) vs \"", Inventory.Current.InventoryVersion, "\" (current)"));
            }

            if (!stored.CpuId.Equals(Inventory.Current.CpuId))
            {
                Log.Info(string.Concat("BASE BOARD SERIAL: \"", stored.CpuId, "\" (stored) vs \"", Inventory.Current.CpuId, "\" (current)"));
            }

            if (!stored.NativeName.Equals(Inventory.Current.NativeName))
            {
                Log.Info(string.Concat("SYSTEM UUID: \"", stored.NativeName, "\" (stored) vs \"", Inventory.Current.NativeName, "\" (current)"));
            }

            if (!stored.BiosId.Equals(Inventory.Current.BiosId))
            {
                Log.Info(string.Concat("PROCESSOR: \"", stored.BiosId, "\" (stored) vs \"", Inventory.Current.BiosId, "\" (current)"));
            }

            if (!stored.SystemUuid.Equals(Inventory.Current.SystemUuid))
            {
                Log.Info(string.Concat("MEMORY DEVICE SERIAL: \"", stored.SystemUuid, "\" (stored) vs \"", Inventory.Current.SystemUuid, "\" (current)"));
            }

            if (!stored.Processor.Equals(Inventory.Current.Processor))
            {
                Log.Info(string.Concat("MACHINE IDENTIFIER: \"", stored.Processor, "\" (stored) vs \"", Inventory.Current.Processor, "\" (current)"));
            }

            if (!stored.MemorySerialNumber.Equals(Inventory.Current.MemorySerialNumber))
            {
                Log.Info(string.Concat("CLOUD INSTANCE ID: \"", stored.MemorySerialNumber, "\" (stored) vs \"", Inventory.Current.MemorySerialNumber, "\" (current)"));
            }

            if (!stored.IpAddress.Equals(Inventory.Current.IpAddress))
            {
                Log.Info(string.Concat("CONFIG VERSION: \"", stored.IpAddress, "\" (stored) vs \"", Inventory.Current.IpAddress, "\" (current)"));
            }

            if (!stored.NativeHandle.Equals(Inventory.Current.NativeHandle))
            {
                Log.Info(string.Concat("REGISTRY PRODUCT ID: \"", stored.NativeHandle, "\" (stored) vs \"", Inventory.Current.NativeHandle, "\" (current)"));
            }

            if (!stored.Model.Equals(Inventory.Current.Model))
            {
                Log.Info(string.Concat("LICENSE KEY: \"", stored.Model, "\" (stored) vs \"", Inventory.Current.Model, "\" (current)"));
            }

            if (!stored.MachineName.Equals(Inventory.Current.MachineName))
            {
                Log.Info(string.Concat("MACHINE NAME: \"", stored.MachineName, "\" (stored) vs \"", Inventory.Current.MachineName, "\" (current)"));
            }

            if (!stored.ClientName.Equals(Inventory.Current.ClientName))
            {
                Log.Info(string.Concat("OS VERSION: \"", stored.ClientName, "\" (stored) vs \"", Inventory.Current.ClientName, "\" (current)"));
            }

            // Building these sets removes duplicate entries, and a null list makes the HashSet
            // constructor throw, which Check's catch also handles.
            var storedMacAddresses = new HashSet<string>(stored.MacAddresses);
            var storedIpAddresses = new HashSet<string>(stored.IpAddresses);
            var currentMacAddresses = new HashSet<string>(Inventory.Current.MacAddresses);
            var currentIpAddresses = new HashSet<string>(Inventory.Current.IpAddresses);
            // Only addresses that were stored and are now missing are reported. For example,
            // stored {A, B} against current {A, B, C} logs nothing, while stored {A, D} against
            // current {A, B, C} logs the full lists because D is missing.
            if (!storedMacAddresses.IsSubsetOf(currentMacAddresses))
            {
                Log.Info(string.Concat("MAC ADDRESSES: \"", ToFlatListString(stored.MacAddresses), "\" (stored) vs \"", ToFlatListString(Inventory.Current.MacAddresses), "\" (current)"));
            }

            if (!storedIpAddresses.IsSubsetOf(currentIpAddresses))
            {
                Log.Info(string.Concat("IP ADDRESSES: \"", ToFlatListString(stored.IpAddresses), "\" (stored) vs \"", ToFlatListString(Inventory.Current.IpAddresses), "\" (current)"));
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
