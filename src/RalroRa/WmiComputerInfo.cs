/*
 * Reads hardware identity values through WMI: the system UUID, the baseboard serial number, and
 * the computer's manufacturer and model. Each getter runs a prebuilt query, keeps the value from
 * the last object returned and gives an empty string when nothing comes back. One shared hasFailed
 * flag is set by an exception in any getter, after which all four return an empty string without
 * querying again for the rest of the process.
 */
using System.Linq;
using System.Management;

namespace RalroRa
{
    internal static class WmiComputerInfo
    {
        /// <summary>
        /// The searchers are built once when the class loads and then reused; the manufacturer and
        /// model getters share computerSearcher, and each runs its own query.
        /// </summary>
        private static readonly ManagementObjectSearcher systemSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct");
        private static readonly ManagementObjectSearcher baseboardSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
        private static readonly ManagementObjectSearcher computerSearcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystem");

        /// <summary>
        /// Once set, this flag is never reset in this class, so one WMI failure turns off every
        /// getter.
        /// </summary>
        private static bool hasFailed = false;

        internal static string GetSystemUuid()
        {
            string uuid = "";

            try
            {
                if (!hasFailed)
                {
                    using ManagementObjectCollection results = systemSearcher.Get();
                    foreach (ManagementObject obj in results.Cast<ManagementObject>())
                    {
                        // Each returned object is disposed as soon as its property has been read.
                        using (obj)
                        {
                            // If a result has no UUID value, ToString throws; the catch then sets
                            // hasFailed and the method returns whatever was read before.
                            uuid = obj["UUID"].ToString();
                        }
                    }
                }
            }
            catch
            {
                hasFailed = true;
            }

            return uuid;
        }

        internal static string GetBaseBoardSerialNumber()
        {
            string boardId = "";

            try
            {
                if (!hasFailed)
                {
                    using ManagementObjectCollection results = baseboardSearcher.Get();
                    foreach (ManagementObject obj in results.Cast<ManagementObject>())
                    {
                        using (obj)
                        {
                            // With several baseboards, the serial number of the last one returned
                            // is kept.
                            boardId = obj["SerialNumber"].ToString();
                        }
                    }
                }
            }
            catch
            {
                hasFailed = true;
            }

            return boardId;
        }

        internal static string GetComputerManufacturer()
        {
            string computerManufacturer = "";

            try
            {
                if (!hasFailed)
                {
                    using ManagementObjectCollection results = computerSearcher.Get();
                    foreach (ManagementObject obj in results.Cast<ManagementObject>())
                    {
                        using (obj)
                        {
                            // The manufacturer and model come from separate runs of the same
                            // query, so each getter can fail and set the flag on its own.
                            computerManufacturer = obj["Manufacturer"].ToString();
                        }
                    }
                }
            }
            catch
            {
                hasFailed = true;
            }

            return computerManufacturer;
        }

        internal static string GetComputerModel()
        {
            string computerModel = "";

            try
            {
                if (!hasFailed)
                {
                    using ManagementObjectCollection results = computerSearcher.Get();
                    foreach (ManagementObject obj in results.Cast<ManagementObject>())
                    {
                        using (obj)
                        {
                            // Returns an empty string without querying once any earlier getter has
                            // failed, even if this query would succeed.
                            computerModel = obj["Model"].ToString();
                        }
                    }
                }
            }
            catch
            {
                hasFailed = true;
            }

            return computerModel;
        }
    }
}
