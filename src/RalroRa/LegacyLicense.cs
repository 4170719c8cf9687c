/*
 * Reads a locally installed license file for a given model and turns it into name/value pairs that
 * are sent to a license server. The constructor checks its arguments, finds the file through
 * LicenseConfiguration, clears its attributes and calls Load, which fills the string properties
 * from INI sections. For the "Remote" model, Load also reads edition flags, an optional support
 * end date, a separate two-factor license file and a registry value, and the constructor then
 * reads a support.lic file next to the license. GetValues always emits five common fields and, for
 * "Remote", adds the edition, the later of the two support end dates and the optional fields that
 * are non-empty.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace RalroRa
{
    /// <summary>
    /// JAWS or Fusion legacy license
    /// </summary>
    internal class LegacyLicense
    {
        /// <summary>
        /// Properties start as empty strings, so any field that Load does not set is sent as an
        /// empty value rather than left out.
        /// </summary>
        internal string Model { get; set; } = "";

        internal string ProductName { get; set; } = "";

        internal string Version { get; set; } = "";

        /// <summary>
        /// Filled from the registry only for the "Remote" model.
        /// </summary>
        internal string FlexiCloudKey { get; set; } = "";

        internal string LicenseId { get; set; } = "";

        internal string ProductId { get; set; } = "";

        internal string Users { get; set; } = "";

        internal string Edition { get; set; } = "";

        internal string SupportEnd { get; set; } = "";

        internal string TwoFactorLicenseId { get; set; } = "";

        internal string TwoFactorProductId { get; set; } = "";

        internal string Type { get; set; } = "";

        /// <summary>
        /// Set only for the "Remote" model and null otherwise, which is why GetValues checks it
        /// before use.
        /// </summary>
        internal LegacySupport ExtendedSupport { get; set; }

        /// <summary>
        /// Creates a new `LegacyLicense`
        /// </summary>
        /// <param name="model">The license model: LAN, Remote</param>
        /// <param name="productName">The product name: JAWS or Fusion</param>
        /// <param name="version">The product version</param>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="FileNotFoundException"></exception>
        internal LegacyLicense(string model, string productName, string version)
        {
            if (!LicenseConfiguration.IsModelValid(model))
            {
                throw new ArgumentException("invalid model: " + model);
            }

            if (string.IsNullOrEmpty(productName))
            {
                throw new ArgumentException("product name is null or empty");
            }

            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("version is null or empty");
            }

            Model = model;
            ProductName = productName;
            Version = version;

            // A missing file stops construction with FileNotFoundException, before any property
            // other than the three arguments is set.
            string licenseFilePath = LicenseConfiguration.GetLicenseFilePath(model);

            if (!File.Exists(licenseFilePath))
            {
                throw new FileNotFoundException("Failed to find legacy license file: " + licenseFilePath);
            }

            DebugLogger.Debug("Reading legacy license file: " + licenseFilePath);

            // Resetting the attributes to Normal clears flags such as read-only or hidden before
            // the file is read.
            File.SetAttributes(licenseFilePath, FileAttributes.Normal);

            Load(licenseFilePath);

            if ("Remote".Equals(model))
            {
                // The support file sits in the same folder as the license file. LegacySupport only
                // logs when that file is missing, so construction still succeeds.
                string supportLicenseFilePath = Path.Combine(Path.GetDirectoryName(licenseFilePath), "support.lic");

                DebugLogger.Debug("Reading legacy support file: " + supportLicenseFilePath);

                ExtendedSupport = new LegacySupport(supportLicenseFilePath);
            }
        }

        /// <summary>
        /// Converts the values to a collection to be sent over the Internet
        /// </summary>
        /// <returns></returns>
        internal NameValueCollection GetValues()
        {
            DebugLogger.Debug("Data sent to license server:");
            DebugLogger.Debug("LicenseID=" + LicenseId);
            DebugLogger.Debug("ProductID=" + ProductId);
            DebugLogger.Debug("Users=" + Users);
            DebugLogger.Debug("Version=" + Version);
            DebugLogger.Debug("ProductName=" + ProductName);

            NameValueCollection values = new NameValueCollection
            {
                { "LicenseID", LicenseId },
                { "ProductID", ProductId },
                { "Users", Users },
                { "Version", Version },
                { "ProductName", ProductName }
            };

            // Any model other than "Remote" sends only the five fields above.
            if ("Remote".Equals(Model))
            {
                DebugLogger.Debug("Edition=" + Edition);

                values.Add("Edition", Edition);

                // The extended date is considered only when a support file was read and its End
                // parses exactly as yyyy/MM/dd. Otherwise the license's own SupportEnd is sent
                // unchanged, even when it is empty.
                if (ExtendedSupport != null && !string.IsNullOrEmpty(ExtendedSupport.End) && DateTime.TryParseExact(ExtendedSupport.End, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime extendedSupportEnd))
                {
                    // The extended date wins when SupportEnd is empty or is strictly earlier. For
                    // example, a license ending in January with support ending in June sends June.
                    // Equal dates, or a SupportEnd that does not parse, fall through to sending
                    // SupportEnd.
                    if (string.IsNullOrEmpty(SupportEnd) || (DateTime.TryParseExact(SupportEnd, "yyyy/MM/dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime originalSupportEnd) && DateTime.Compare(extendedSupportEnd, originalSupportEnd) > 0))
                    {
                        DebugLogger.Debug("SupportEnd=" + ExtendedSupport.End);

                        values.Add("SupportEnd", ExtendedSupport.End);
                    }
                    else
                    {
                        DebugLogger.Debug("SupportEnd=" + SupportEnd);

                        values.Add("SupportEnd", SupportEnd);
                    }
                }
                else
                {
                    DebugLogger.Debug("SupportEnd=" + SupportEnd);

                    values.Add("SupportEnd", SupportEnd);
                }

                if (!string.IsNullOrEmpty(TwoFactorLicenseId))
                {
                    DebugLogger.Debug("2FALicenseID=" + TwoFactorLicenseId);

                    values.Add("2FALicenseID", TwoFactorLicenseId);
                }

                if (!string.IsNullOrEmpty(TwoFactorProductId))
                {
                    DebugLogger.Debug("2FAProductID=" + TwoFactorProductId);

                    values.Add("2FAProductID", TwoFactorProductId);
                }

                if (!string.IsNullOrEmpty(FlexiCloudKey))
                {
                    // The key is masked in the log but added to the values in full.
                    DebugLogger.Debug("FlexiCloudKey=********");

                    values.Add("FlexiCloudKey", FlexiCloudKey);
                }
            }

            return values;
        }

        private void Load(string licenseFilePath)
        {
            IniFileReader reader = new IniFileReader(licenseFilePath);

            // Both branches read the same four License keys; only "Remote" goes on to read
            // editions, support and two-factor data.
            if ("Remote".Equals(Model))
            {
                ProductId = reader.Get("License", "ProductID");
                LicenseId = reader.Get("License", "LicenseID");
                Type = reader.Get("License", "Type");
                Users = reader.Get("License", "Users");
                // The registry value defaults to an empty string when it is absent.
                FlexiCloudKey = (string)LicenseUtils.GetRegistryValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Digital River\\JWTS", "flexlmvk", "");

                string corporateValue = reader.Get("Editions", "Corporate");
                string mobileValue = reader.Get("Editions", "Mobile");
                string secureWebValue = reader.Get("Editions", "SecureWeb");
                string webAccessValue = reader.Get("Editions", "WebAccess");
                string printerValue = reader.Get("Editions", "Printer");

                // Edition follows a fixed priority, and only the exact string "1" counts as set.
                // For example, Corporate=0 with Mobile=1 and Printer=1 gives "MobileWeb", and no
                // flags set gives "System".
                if ("1".Equals(corporateValue))
                {
                    Edition = "Enterprise";
                }
                else if ("1".Equals(mobileValue) || "1".Equals(secureWebValue) || "1".Equals(webAccessValue))
                {
                    Edition = "MobileWeb";
                }
                else if ("1".Equals(printerValue))
                {
                    Edition = "Printer";
                }
                else
                {
                    Edition = "System";
                }

                // The Support section is optional, so it is checked first; when it is absent,
                // SupportEnd stays empty.
                if (reader.IsDefined("Support", "End"))
                {
                    SupportEnd = reader.Get("Support", "End");
                }

                string twoFaLicenseFilePath = LicenseConfiguration.GetLicenseFilePath("TwoFA");

                if (File.Exists(twoFaLicenseFilePath))
                {
                    IniFileReader twoFaReader = new IniFileReader(twoFaLicenseFilePath);

                    // The two-factor IDs are taken only when that file's Type is exactly
                    // "permanent". Otherwise they stay empty and GetValues leaves them out.
                    if ("permanent".Equals(twoFaReader.Get("License", "Type")))
                    {
                        TwoFactorProductId = twoFaReader.Get("License", "ProductID");
                        TwoFactorLicenseId = twoFaReader.Get("License", "LicenseID");
                    }
                }
            }
            else
            {
                ProductId = reader.Get("License", "ProductID");
                LicenseId = reader.Get("License", "LicenseID");
                Type = reader.Get("License", "Type");
                Users = reader.Get("License", "Users");
            }
        }
    }
}
