using System.Collections.Generic;

namespace RalroRa
{
    /// <summary>
    /// The product models that a license can be for.
    /// </summary>
    internal static class LicenseModel
    {
        /// <summary>
        /// Gets the names of every known model.
        /// </summary>
        internal static List<string> GetModels()
        {
            return new List<string> { "Remote", "RWork", "TwoFA", "VPrinter", "Automation", "Security", "SMonitoring", "RSupport", "Monitoring" };
        }
    }
}
