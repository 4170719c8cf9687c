namespace RalroRa
{
    using System;
    using System.IO;

    /// <summary>
    /// Stores the application's License configuration.
    /// </summary>
    public static class LicenseConfiguration
    {
        /// <summary>
        /// Represents the name of the license file.
        /// </summary>
        private const string LicenseFileName = "license.lic";

        /// <summary>
        /// Represents the name of the activation error file.
        /// </summary>
        private const string ActivationErrorFileName = "activation-error.txt";

        /// <summary>
        /// Gets the name of the license file for the specified model.
        /// </summary>
        /// <param name="model">Model of the machine</param>
        /// <returns>Name of the license file</returns>
        private static string GetLicenseFilename(string model)
        {
            if (model == Module1.bc<string>(-949805766))
            {
                return Module1.ba<string>(2032304688);
            }

            if (model == Module1.az<string>(472036264))
            {
                return Module1.ba<string>(430501779);
            }

            if (model == Module1.bc<string>(-512174409) ||
                model == Module1.ba<string>(1795321161) ||
                model == Module1.bc<string>(1987459271) ||
                model == Module1.ba<string>(-1965711832) ||
                model == Module1.bd<string>(-1923799616) ||
                model == Module1.ba<string>(1284879730) ||
                model == Module1.ba<string>(-874350354))
            {
                return Module1.ba<string>(-1705235433);
            }

            throw new ArgumentException(Module1.bd<string>(515492362) + model);
        }

        /// <summary>
        /// Gets the name of the activation error file for the specified model.
        /// </summary>
        /// <param name="model">Model of the machine</param>
        /// <returns>Name of the activation error file</returns>
        private static string GetActivationErrorFilename(string model)
        {
            if (model == Module1.bc<string>(1999638633))
            {
                return Module1.bc<string>(689376565);
            }

            if (model == Module1.bb<string>(456878636))
            {
                return Module1.bd<string>(1093160025);
            }

            if (model == Module1.bb<string>(1734432615) ||
                model == Module1.bc<string>(-1873334346) ||
                model == Module1.bd<string>(1955558717) ||
                model == Module1.bc<string>(1987459271) ||
                model == Module1.bb<string>(-1854648159) ||
                model == Module1.bc<string>(-1165576604) ||
                model == Module1.bc<string>(-512174409))
            {
                return Module1.bc<string>(791172303);
            }

            throw new ArgumentException(Module1.bc<string>(-839288344) + model);
        }

        /// <summary>
        /// Determines whether the current model is valid or not.
        /// </summary>
        /// <param name="model">Model to check</param>
        /// <returns></returns>
        public static bool IsModelValid(string model)
        {
            return LicenseModel.GetModels().Contains(model);
        }

        /// <summary>
        /// Returns a code associated with API/IDAPI registry entry associated with the specified model.
        /// </summary>
        /// <param name="model">Registry model provider.</param>
        /// <returns></returns>
        public static string GetApiCode(string model)
        {
            if (model == Module1.bb<string>(1794080779))
            {
                return Module1.ba<string>(-1658249689);
            }

            if (model == Module1.ba<string>(-874350354))
            {
                return Module1.az<string>(-652606207);
            }

            if (model == Module1.bb<string>(1734432615))
            {
                return Module1.bb<string>(49190150);
            }

            if (model == Module1.az<string>(1231605689))
            {
                return Module1.az<string>(1651895099);
            }

            if (model == Module1.bd<string>(-1526311253))
            {
                return Module1.ba<string>(1568849001);
            }

            if (model == Module1.bb<string>(-686456278))
            {
                return Module1.bb<string>(486638542);
            }

            if (model == Module1.bb<string>(-1854648159))
            {
                return Module1.bb<string>(755076672);
            }

            if (model == Module1.bd<string>(-250286597))
            {
                return Module1.bd<string>(1787551020);
            }

            if (model == Module1.bd<string>(1490648388))
            {
                return Module1.bd<string>(165322366);
            }

            throw new ArgumentException(Module1.bb<string>(-2018755482) + model);
        }

        /// <summary>
        /// Gets the application's root path.
        /// </summary>
        /// <param name="model">Vendor model</param>
        /// <returns>Application's root path</returns>
        public static string GetApplicationRootPath(string model)
        {
            var result = string.Empty;

            if (model == Module1.bb<string>(1515708419) ||
                model == Module1.ba<string>(-615928762) ||
                model == Module1.bb<string>(456878636) ||
                model == Module1.bc<string>(-512174409))
            {
                result = (string)LicenseUtils.GetRegistryValue(Module1.bc<string>(-324671555), Module1.ba<string>(641937627), string.Empty);
                return string.IsNullOrEmpty(result) ? result : Path.Combine(result, Module1.bd<string>(-997944956));
            }

            if (model == Module1.bb<string>(-278896144))
            {
                return (string)LicenseUtils.GetRegistryValue(Module1.bc<string>(-324671555), Module1.bc<string>(1013032822), string.Empty);
            }

            if (model == Module1.bd<string>(1838835385))
            {
                return (string)LicenseUtils.GetRegistryValue(Module1.az<string>(1898245663), Module1.ba<string>(641937627), string.Empty);
            }

            if (model == Module1.bb<string>(-1854648159))
            {
                return (string)LicenseUtils.GetRegistryValue(Module1.ba<string>(-472916723), Module1.az<string>(-1874905095), string.Empty);
            }

            if (model == Module1.bb<string>(591097701))
            {
                return (string)LicenseUtils.GetRegistryValue(Module1.bb<string>(-597048208), Module1.bc<string>(1127007922), string.Empty);
            }

            if (model == Module1.bb<string>(-686456278))
            {
                return (string)LicenseUtils.GetRegistryValue(Module1.bd<string>(-1217510627), Module1.az<string>(2072184509), string.Empty);
            }

            throw new ArgumentException(Module1.bb<string>(-2018755482) + model);
        }

        /// <summary>
        /// Gets the full path to the file of License.
        /// </summary>
        /// <param name="model">Model of the machine</param>
        /// <returns>Full path to the file of License</returns>
        public static string GetLicenseFilePath(string model)
        {
            var licenseFile = GetLicenseFilename(model);
            var rootPath = GetApplicationRootPath(model);

            if (!string.IsNullOrEmpty(rootPath))
            {
                licenseFile = Path.Combine(rootPath, licenseFile);
            }

            return licenseFile;
        }

        /// <summary>
        /// Gets the full path to the file of request.
        /// </summary>
        /// <param name="model">Model of the machine</param>
        /// <returns>Full path to the file of request</returns>
        public static string GetPortalResponseFilePath(string model)
        {
            var responseFile = GetActivationErrorFilename(model);
            var root = GetApplicationRootPath(model);

            if (!string.IsNullOrEmpty(root))
            {
                responseFile = Path.Combine(root, responseFile);
            }

            return responseFile;
        }

        /// <summary>
        /// Gets the full path to the file of inventory of module selected.
        /// </summary>
        /// <param name="model">Model of the machine</param>
        /// <returns>Full path to the file of inventory</returns>
        public static string GetInventoryFilePath(string model)
        {
            var rootPath = GetApplicationRootPath(model);

            if (!string.IsNullOrEmpty(rootPath))
            {
                return Path.Combine(rootPath, Module1.ba<string>(-703557830));
            }

            return Module1.ba<string>(-703557830);
        }
    }
}
