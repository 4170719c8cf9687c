/*
 * Reads an optional support file in INI form into four string properties, which LegacyLicense uses
 * for the support end date. A missing file is only logged and leaves every value empty. A read or
 * parse failure is also logged rather than thrown, so the constructor throws only when it is given
 * an empty path.
 */
using System;
using System.IO;

namespace RalroRa
{
    /// <summary>
    /// JAWS or Fusion legacy support from a local machine
    /// </summary>
    internal class LegacySupport
    {
        internal string End { get; set; } = "";

        internal string ProductId { get; set; } = "";

        internal string Edition { get; set; } = "";

        internal string Users { get; set; } = "";

        /// <summary>
        /// Creates a new `LegacySupport`
        /// </summary>
        /// <param name="supportFilePath"></param>
        /// <exception cref="ArgumentException"></exception>
        internal LegacySupport(string supportFilePath)
        {
            if (string.IsNullOrEmpty(supportFilePath))
            {
                throw new ArgumentException("filePath is null or empty");
            }

            if (!File.Exists(supportFilePath))
            {
                DebugLogger.Debug("No support file found at: " + supportFilePath);

                return;
            }

            DebugLogger.Debug("Reading support file: " + supportFilePath);

            // Attributes are reset to Normal before reading, as LegacyLicense does for its own
            // file.
            File.SetAttributes(supportFilePath, FileAttributes.Normal);

            try
            {
                IniFileReader reader = new IniFileReader(supportFilePath);

                // The keys are assigned in order, so if an exception happens partway through, the
                // properties already read keep their values and the rest stay empty.
                End = reader.Get("Support", "End");
                ProductId = reader.Get("Support", "ProductID");
                Edition = reader.Get("Support", "Edition");
                Users = reader.Get("Support", "Users");

                DebugLogger.Debug("End: " + End);
                DebugLogger.Debug("ProductId: " + ProductId);
                DebugLogger.Debug("Edition: " + Edition);
                DebugLogger.Debug("Users: " + Users);
            }
            catch (Exception ex)
            {
                DebugLogger.Error("An error occurred while reading support file: " + supportFilePath, ex);
            }
        }
    }
}
