/*
 * Tracks whether the machine has been offline too long, using UTC timestamps stored in the License
 * key under HKEY_LOCAL_MACHINE\SOFTWARE in round-trip "O" format and parsed back with
 * RoundtripKind. CheckConnectivityAsync probes at most once per CheckConnectivityDays. It stamps
 * LatestConnectivityCheckOn, then asks the license server and, if that fails, a few random probe
 * URLs in parallel. On failure it records LostConnectivityOn once, and on success it deletes it.
 * HasLostConnectivity only reads that stamp, and returns true when it is older than MaxAllowedDays
 * or when RegistryIntegrity.IsValid fails. Every registry write is followed by
 * RegistryIntegrity.Update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Microsoft.Win32;

namespace RalroRa.Utils
{
    /// <summary>
    /// Provides methods to check internet connectivity and registry-based connectivity state.
    /// </summary>
    internal static class ConnectivityHelper
    {
        private const int CheckConnectivityDays = 3; // Check every 3 days
        /// <summary>
        /// If LostConnectivityOn is older than now minus this many days, HasLostConnectivity
        /// returns true.
        /// </summary>
        private const int MaxAllowedDays = 5; // Tolerance window before failing
        private const int NbUrlsToCheck = 3; // Number of URLs to check for connectivity

        /// <summary>
        /// Determines whether connectivity has been lost for longer than the tolerated period.
        /// </summary>
        internal static bool HasLostConnectivity()
        {
            // Any exception from the integrity check, the registry or the parse is logged in the
            // catch below, and the method then returns false.
            try
            {
                DebugLogger.Debug("Checking if connectivity has been lost...");

                // check registry integrity
                if (!RegistryIntegrity.IsValid())
                {
                    DebugLogger.Debug("Registry integrity is not valid, assuming license is invalid.");
                    // An integrity failure returns true before any timestamp is read, which is the
                    // same result as an expired offline period.
                    return true;
                }

                using RegistryKey key = Registry.LocalMachine.OpenSubKey("HKEY_LOCAL_MACHINE\\SOFTWARE\\RalleTo\\License".Remove(0, "HKEY_LOCAL_MACHINE\\".Length), true);

                // Read lost connectivity registry value
                string lostConnectivityOn = key?.GetValue("LostConnectivityOn") as string;
                // A missing key leaves key null, so the value is null and the method falls through
                // to false; an unparsable string is handled the same way.
                if (lostConnectivityOn != null && DateTime.TryParse(lostConnectivityOn, null, DateTimeStyles.RoundtripKind, out DateTime lastCheckDate))
                {
                    DebugLogger.Debug($"Lost connectivity registered, last check date: {lastCheckDate:O}");

                    // If the last known connectivity date is older than the max allowed days, it means that computer hasn't been connected for too long
                    if (lastCheckDate < DateTime.UtcNow.AddDays(-MaxAllowedDays))
                    {
                        DebugLogger.Debug("Lost connectivity detected, last check was more than 5 days ago.");
                        // Example: a LostConnectivityOn of day 0 checked on day 6 is earlier than
                        // day 1, so the result is true; checked on day 4 it is later than day -1,
                        // so the result is false.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while checking connectivity state: " + ex.Message);
            }

            DebugLogger.Debug("No lost connectivity detected, license is valid.");
            return false;
        }

        /// <summary>
        /// Checks connectivity and updates the registry state if lost.
        /// </summary>
        internal static async Task CheckConnectivityAsync(string model)
        {
            // The guards run in order: integrity, offline mode, the "Automation" model, then the
            // deferral. Each of them returns before anything is written.
            try
            {
                DebugLogger.Debug("Checking connectivity...");

                // check registry integrity
                if (!RegistryIntegrity.IsValid())
                {
                    DebugLogger.Error("Registry integrity is not valid, cannot check connectivity.");
                    return;
                }

                if (UnifiedLicense.IsOffline(model))
                {
                    DebugLogger.Debug("Offline mode is enforced, no need to check connectivity.");
                    return;
                }

                if ("Automation".Equals(model))
                {
                    DebugLogger.Debug("no need to check connectivity for MelvoVo RPA.");
                    return;
                }

                using RegistryKey key = Registry.LocalMachine.OpenSubKey("HKEY_LOCAL_MACHINE\\SOFTWARE\\RalleTo\\License".Remove(0, "HKEY_LOCAL_MACHINE\\".Length), true);

                // implement workaround to avoid checking connectivity on each app start by deferring to 3 days (tolerating 5)
                string latestConnectivityCheckOn = key?.GetValue("LatestConnectivityCheckOn") as string;
                // A missing key, a missing value or an unparsable date lets the probe run; with a
                // null key nothing is ever recorded, so every call probes.
                if (latestConnectivityCheckOn != null && DateTime.TryParse(latestConnectivityCheckOn, null, DateTimeStyles.RoundtripKind, out DateTime lastCheckDate))
                {
                    // Example: with a stamp at day 10 and a call at day 12, 10 > 9, so the check
                    // is skipped; at day 13.5, 10 > 10.5 fails, so the probe runs.
                    if (lastCheckDate > DateTime.UtcNow.AddDays(-CheckConnectivityDays))
                    {
                        DebugLogger.Debug("Connectivity check already performed earlier, skipping.");
                        return;
                    }
                }

                // The latest connectivity check date is recorded before the check is performed
                key?.SetValue("LatestConnectivityCheckOn", DateTime.UtcNow.ToString("O"), RegistryValueKind.String);
                // The stamp is written before probing, so a probe that throws still defers the
                // next one by CheckConnectivityDays.
                RegistryIntegrity.Update();

                // --- Check connectivity
                if (await IsInternetAccessProblematicAsync(model))
                {
                    DebugLogger.Debug("Internet access is problematic, checking lost connectivity...");

                    // Check if lost connectivity is registered in the registry
                    string lostConnectivityOn = key?.GetValue("LostConnectivityOn") as string;
                    // An existing date is never overwritten while access stays problematic, so the
                    // offline period counts from the first failed probe. A date older than
                    // MaxAllowedDays only logs, because HasLostConnectivity reports the failure; a
                    // newer or unparsable date is left unchanged.
                    if (lostConnectivityOn != null)
                    {
                        if (DateTime.TryParse(lostConnectivityOn, null, DateTimeStyles.RoundtripKind, out DateTime lostSinceDate))
                        {
                            if (lostSinceDate < DateTime.UtcNow.AddDays(-MaxAllowedDays))
                            {
                                DebugLogger.Debug($"Lost connectivity detected since {lostConnectivityOn}");
                                return;
                            }
                        }
                    }
                    else
                    {
                        DebugLogger.Debug("Lost connectivity detected.");
                        // ReSharper disable once LocalizableElement
                        key?.SetValue("LostConnectivityOn", DateTime.UtcNow.ToString("O"), RegistryValueKind.String);
                        RegistryIntegrity.Update();
                        // The app still keeps running - events like server version change will be checked by the registered recurring scheduled action
                        return;
                    }
                }
                else
                {
                    // One successful probe resets the offline period. Passing false to DeleteValue
                    // makes a missing value a no-op rather than an exception.
                    DebugLogger.Debug("Connectivity has been established.");
                    // Remove lost connectivity registry value if it exists
                    key?.DeleteValue("LostConnectivityOn", false);
                    RegistryIntegrity.Update();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while checking connectivity: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the license server is unreachable and none of the probe URLs
        /// answers.
        /// </summary>
        private static async Task<bool> IsInternetAccessProblematicAsync(string model)
        {
            // First, if the license server is online, then it means that the company likely allows such
            // connections - no need to go into more trouble
            if (LicenseApi.IsLicenseServerOnline())
            {
                DebugLogger.Debug("License server is reachable, no connectivity issues detected.");
                return false;
            }

            return !await CheckInternetConnectionAsync();
        }

        private static readonly List<string> chineseConnectivityUrls =
        [
            "http://neverssl.com/",
            "http://www.qualcomm.cn/generate_204",
            "http://connect.rom.miui.com/generate_204",
            "http://www.gstatic.cn/generate_204",
            "http://www.baidu.com",
            "http://www.qq.com/",
            "http://www.sina.com.cn/",
            "http://www.163.com/",
            "http://www.vendor.example",
        ];

        private static readonly List<string> globalConnectivityUrls = 
        [
            "http://www.msftconnecttest.com/connecttest.txt",
            "http://connectivitycheck.gstatic.com/generate_204",
            "http://connect.rom.miui.com/generate_204",
            "http://connectivitycheck.platform.hicloud.com/generate_204",
            "http://fedoraproject.org/static/hotspot.txt",
            "http://clients3.google.com/generate_204",
            "http://captive.apple.com/hotspot-detect.html",
            "http://www.apple.com/library/test/success.html",
            "http://detectportal.firefox.com/success.txt",
            "http://www.gstatic.com/generate_204",
        ];
        
        /// <summary>
        /// Returns true as soon as one URL answers with success. An empty list skips the wait loop
        /// and returns false.
        /// </summary>
        private static async Task<bool> CheckInternetConnectionAsync(List<string> urls = null)
        {
            if (urls == null)
            {
                // The culture read is the installed UI culture: "zh-CN" or "zh-TW" selects the
                // list used for "zh" cultures, while "en-US" keeps this default list.
                var lst = globalConnectivityUrls;
                
                // Check if the installed UI culture is Chinese, which indicates a Chinese environment
                var keyboardLanguage = CultureInfo.InstalledUICulture.Name;
                
                // If the system language is Chinese, use Chinese connectivity URLs
                if (keyboardLanguage.StartsWith("zh"))
                {
                    lst = chineseConnectivityUrls;
                }
                
                // Example: ten URLs with NbUrlsToCheck of 3 give three distinct URLs in random
                // order.
                urls = RandomStringPicker.GetRandomStrings(lst, NbUrlsToCheck);
            }

            var handler = new HttpClientHandler
            {
	            AllowAutoRedirect = true,
	            Proxy = LicenseApi.GetProxy(),
	            UseProxy = true
            };

            using var httpClient = new HttpClient(handler);

            // The timeout applies to each request on this shared client. Because all requests run
            // at once, a probe where nothing answers ends after about ten seconds.
            httpClient.Timeout = TimeSpan.FromSeconds(10);

            // Lancer toutes les tasks en parallèle
            List<Task<bool>> tasks = urls.Select(async url =>
            {
                // GetStringAsync throws on a non-success status, a timeout or a network error.
                // Each case becomes false here, so no task faults and reading Result below never
                // throws.
                try
                {
                    DebugLogger.Debug($"Checking URL: {url}");
                    await httpClient.GetStringAsync(url);
                    return true;
                }
                catch
                {
                    return false;
                }
            }).ToList();

            // Attendre la première qui réussit
            while (tasks.Count > 0)
            {
                Task<bool> completed = await Task.WhenAny(tasks);
                if (completed.Result)
                {
                    DebugLogger.Debug("At least one URL is reachable, internet access is fine.");
                    return true;
                }
                // Removing the finished task keeps WhenAny from returning it again. Example: with
                // three URLs where the first two fail, two passes remove them and the third
                // returns true.
                tasks.Remove(completed);
            }

            // Reached when every probe failed or the list was empty.
            DebugLogger.Debug("No URLs are reachable, internet access is not opened.");
            return false;
        }
    }
}
