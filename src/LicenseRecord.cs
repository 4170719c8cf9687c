using log4net;
using RalroRa;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;

/// <summary>
/// License record loaded from the license files.
/// </summary>
internal class LicenseRecord
{
    private string _productName = "";
    private string _licensee = "";
    private string _edition = "";
    private string _registryValue = "";
    private string _licenseId = "";
    private string _email = "";
    private string _company = "";
    private string _feature = "";
    private string _expiryDate = "";
    private string _notes = "";
    private string _plan = "";
    private string _filePath = "";
    private LicenseFileContent _content;

    /// <summary>
    /// Gets or sets the product name.
    /// </summary>
    internal string ProductName
    {
        get { return _productName; }
        set { _productName = value; }
    }

    /// <summary>
    /// Gets or sets the licensee.
    /// </summary>
    internal string Licensee
    {
        get { return _licensee; }
        set { _licensee = value; }
    }

    /// <summary>
    /// Gets or sets the edition.
    /// </summary>
    internal string Edition
    {
        get { return _edition; }
        set { _edition = value; }
    }

    /// <summary>
    /// Gets or sets the value read from the registry.
    /// </summary>
    internal string RegistryValue
    {
        get { return _registryValue; }
        set { _registryValue = value; }
    }

    /// <summary>
    /// Gets or sets the license id.
    /// </summary>
    internal string LicenseId
    {
        get { return _licenseId; }
        set { _licenseId = value; }
    }

    /// <summary>
    /// Gets or sets the e-mail.
    /// </summary>
    internal string Email
    {
        get { return _email; }
        set { _email = value; }
    }

    /// <summary>
    /// Gets or sets the company.
    /// </summary>
    internal string Company
    {
        get { return _company; }
        set { _company = value; }
    }

    /// <summary>
    /// Gets or sets the feature.
    /// </summary>
    internal string Feature
    {
        get { return _feature; }
        set { _feature = value; }
    }

    /// <summary>
    /// Gets or sets the expiry date.
    /// </summary>
    internal string ExpiryDate
    {
        get { return _expiryDate; }
        set { _expiryDate = value; }
    }

    /// <summary>
    /// Gets or sets the notes.
    /// </summary>
    internal string Notes
    {
        get { return _notes; }
        set { _notes = value; }
    }

    /// <summary>
    /// Gets or sets the plan.
    /// </summary>
    internal string Plan
    {
        get { return _plan; }
        set { _plan = value; }
    }

    /// <summary>
    /// Gets or sets the file path.
    /// </summary>
    internal string FilePath
    {
        get { return _filePath; }
        set { _filePath = value; }
    }

    /// <summary>
    /// Gets or sets the content of the companion license file.
    /// </summary>
    internal LicenseFileContent Content
    {
        get { return _content; }
        set { _content = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseRecord"/> class.
    /// </summary>
    /// <param name="licenseName">The license name for this configuration.</param>
    /// <param name="productName">The product name.</param>
    /// <param name="productVersion">The product version.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal LicenseRecord(string licenseName, string productName, string productVersion)
    {
        // Modelo de Licencia
        if (!LicenseConfiguration.IsModelValid(licenseName))
        {
            throw new ArgumentException($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration() :: 'licenseName' is not valid. Must be one of: {licenseName}");
        }

        // Nombre del producto
        if (string.IsNullOrEmpty(productName))
        {
            throw new ArgumentException($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration() :: 'productName' is NULL or empty");
        }

        // Versión del producto
        if (string.IsNullOrEmpty(productVersion))
        {
            throw new ArgumentException($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration() :: 'productVersion' is NULL or empty");
        }

        ProductName = licenseName;
        Licensee = productName;
        Edition = productVersion;

        // Obtenemos la ruta del archivo de licencia
        string filePath = LicenseConfiguration.GetLicenseFilePath(licenseName);
        if (File.Exists(filePath) == false)
        {
            throw new FileNotFoundException($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration()) :: 'Configuration.Reader' file not found: {filePath}");
        }

        DebugLogger.Debug($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration() :: license path: {filePath}");

        // Quitamos todos los atributos del archivo. Esto hará que el archivo se escriba
        // y lea correctamente en todos los escenarios.
        File.SetAttributes(filePath, FileAttributes.Normal);

        // Cargamos los datos
        LoadLicenseConfiguration(filePath);

        // Si la licencia tiene archivo complementario
        if (Module1.az<string>(-228446086).Equals(licenseName))
        {
            // Obtenemos la ruta del archivo complementario
            string characteristicConfigurationFilePath = Path.Combine(Path.GetDirectoryName(filePath), Module1.bd<string>(-1280692986));

            // Cotejos
            DebugLogger.Debug($"{DebugLogger.AppName} :: LicenseConfiguration:: LicenseConfiguration() :: characteristic path: {characteristicConfigurationFilePath}");

            // Creamos una nueva instancia del contenido del archivo complementario
            Content = new LicenseFileContent(characteristicConfigurationFilePath);
        }
    }

    /// <summary>
    /// Gets the license data as a collection.
    /// </summary>
    /// <returns>NameValueCollection</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal NameValueCollection ToCollection()
    {
        DebugLogger.Debug($"{DebugLogger.AppName} :: LicenseConfiguration:: GetLicenseConfiguration() :: start");
        DebugLogger.Debug(Module1.bb<string>(1237207707) + this.LicenseId);
        DebugLogger.Debug(Module1.bc<string>(-1940772419) + this.Email);
        DebugLogger.Debug(Module1.bb<string>(1833732131) + this.Company);
        DebugLogger.Debug(Module1.bd<string>(1271356326) + this.Edition);
        DebugLogger.Debug(Module1.az<string>(727087146) + this.Licensee);

        NameValueCollection configuration = new NameValueCollection();
        configuration[Module1.az<string>(-2031545946)] = this.LicenseId;
        configuration[Module1.bb<string>(-721375827)] = this.Email;
        configuration[Module1.bd<string>(-240097993)] = this.Company;
        configuration[Module1.bb<string>(993626544)] = this.Edition;
        configuration[Module1.bc<string>(286102873)] = this.Licensee;

        if (!Module1.bb<string>(-442875115).Equals(this.ProductName))
        {
            return configuration;
        }

        DebugLogger.Debug(Module1.az<string>(586990676) + this.Feature);
        configuration.Add(Module1.bc<string>(1212263456), this.Feature);

        DateTime startDate, expiryDate;
        bool useStartDate = false;

        if (this.Content != null
            && !string.IsNullOrEmpty(this.Content.StartDate)
            && DateTime.TryParseExact(this.Content.StartDate, Module1.bc<string>(70332035), CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate))
        {
            if (string.IsNullOrEmpty(this.ExpiryDate))
            {
                useStartDate = true;
            }
            else if (DateTime.TryParseExact(this.ExpiryDate, Module1.ba<string>(-410954000), CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryDate))
            {
                useStartDate = DateTime.Compare(startDate, expiryDate) > 0;
            }
        }

        if (useStartDate)
        {
            DebugLogger.Debug(Module1.bc<string>(-1452243193) + this.Content.StartDate);
            configuration.Add(Module1.bc<string>(1320148875), this.Content.StartDate);
        }
        else
        {
            DebugLogger.Debug(Module1.bc<string>(-1452243193) + this.ExpiryDate);
            configuration.Add(Module1.az<string>(1669193094), this.ExpiryDate);
        }

        if (!string.IsNullOrEmpty(this.Notes))
        {
            DebugLogger.Debug(Module1.ba<string>(1701290340) + this.Notes);
            configuration.Add(Module1.ba<string>(676119865), this.Notes);
        }

        if (!string.IsNullOrEmpty(this.Plan))
        {
            DebugLogger.Debug(Module1.az<string>(-618010217) + this.Plan);
            configuration.Add(Module1.ba<string>(118692690), this.Plan);
        }

        if (!string.IsNullOrEmpty(this.RegistryValue))
        {
            DebugLogger.Debug(Module1.bb<string>(1674656099) + this.RegistryValue);
            configuration.Add(Module1.bb<string>(2027599360), this.RegistryValue);
        }

        return configuration;
    }

    /// <summary>
    /// Loads the license configuration.
    /// </summary>
    /// <param name="iniFilePath">Ini file path</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadLicenseConfiguration(string iniFilePath)
    {
        IniSettings parser = new IniSettings(iniFilePath);

        if (!Module1.bc<string>(-512174409).Equals(this.ProductName))
        {
            this.Email = parser.GetValue(Module1.bd<string>(-691127329), Module1.ba<string>(1607318852));
            this.LicenseId = parser.GetValue(Module1.az<string>(1616442854), Module1.bc<string>(615848811));
            this.FilePath = parser.GetValue(Module1.bc<string>(270014251), Module1.bd<string>(1049807656));
            this.Company = parser.GetValue(Module1.az<string>(1616442854), Module1.bc<string>(-1725001581));
            return;
        }

        this.Email = parser.GetValue(Module1.ba<string>(1163068424), Module1.bd<string>(-1165952653));
        this.LicenseId = parser.GetValue(Module1.az<string>(1616442854), Module1.bc<string>(615848811));
        this.FilePath = parser.GetValue(Module1.bc<string>(270014251), Module1.az<string>(-758106687));
        this.Company = parser.GetValue(Module1.bc<string>(270014251), Module1.bd<string>(-240097993));
        this.RegistryValue = (string)LicenseUtils.GetRegistryValue(Module1.bb<string>(1759161230), Module1.bb<string>(-333641369), "");

        string firstMarker = parser.GetValue(Module1.bc<string>(866428896), Module1.ba<string>(1280532784));
        string secondMarker = parser.GetValue(Module1.az<string>(1860429935), Module1.bc<string>(-1798077753));
        string thirdMarker = parser.GetValue(Module1.bd<string>(3263666), Module1.az<string>(1406298149));
        string fourthMarker = parser.GetValue(Module1.ba<string>(-1412631603), Module1.az<string>(-1352334943));
        string fifthMarker = parser.GetValue(Module1.bd<string>(3263666), Module1.az<string>(2076055220));

        if (Module1.az<string>(-1786805251).Equals(firstMarker))
        {
            this.Feature = Module1.bc<string>(-1705003699);
        }
        else if (Module1.bb<string>(-1412211260).Equals(secondMarker)
            || Module1.bc<string>(1611176306).Equals(thirdMarker)
            || Module1.az<string>(-1786805251).Equals(fourthMarker))
        {
            this.Feature = Module1.bc<string>(-182428471);
        }
        else if (Module1.bb<string>(-1412211260).Equals(fifthMarker))
        {
            this.Feature = Module1.bb<string>(-333513017);
        }
        else
        {
            this.Feature = Module1.az<string>(-1694732055);
        }

        if (parser.HasKeyInSection(Module1.ba<string>(1955424319), Module1.ba<string>(330128538)))
        {
            this.ExpiryDate = parser.GetValue(Module1.bc<string>(491874770), Module1.bc<string>(-650056651));
        }

        string secondaryFilePath = LicenseConfiguration.GetLicenseFilePath(Module1.bc<string>(1999638633));
        if (!File.Exists(secondaryFilePath))
        {
            return;
        }

        IniSettings secondaryParser = new IniSettings(secondaryFilePath);
        if (!Module1.az<string>(-581804358).Equals(secondaryParser.GetValue(Module1.az<string>(1616442854), Module1.ba<string>(-462227357))))
        {
            return;
        }

        this.Plan = secondaryParser.GetValue(Module1.ba<string>(1163068424), Module1.az<string>(-495211742));
        this.Notes = secondaryParser.GetValue(Module1.az<string>(1616442854), Module1.az<string>(-2031545946));
    }

    /// <summary>
    /// Concatenates two strings.
    /// </summary>
    /// <param name="msgTemplate">first string</param>
    /// <param name="model">second string</param>
    /// <returns>Concatenated string.</returns>
    internal static string Concatenate(string msgTemplate, string model)
    {
        return msgTemplate + model;
    }

    /// <summary>
    /// Creates an ArgumentException.
    /// </summary>
    /// <param name="msgArgumentException">message exception</param>
    internal static ArgumentException CreateArgumentException(string msgArgumentException)
    {
        return new ArgumentException(msgArgumentException);
    }

    /// <summary>
    /// Determines whether this instance is null or empty.
    /// </summary>
    /// <param name="text">variable o property to be check</param>
    /// <returns>Return true in case this instance is a null string or empty string; false otherwise</returns>
    internal static bool IsEmptyText(string text)
    {
        return string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// Checks if the file span in the parameters exists.
    /// </summary>
    /// <param name="path">file path</param>
    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Creates a FileNotFoundException.
    /// </summary>
    /// <param name="message">message of FileNotFoundException</param>
    /// <returns>FileNotFoundException exception</returns>
    internal static FileNotFoundException CreateFileNotFoundException(string message)
    {
        return new FileNotFoundException(message);
    }

    /// <summary>
    /// Sets the attributes.
    /// </summary>
    /// <param name="path">path.</param>
    /// <param name="fileAttributes">file attributes.</param>
    internal static void SetFileAttributes(string path, FileAttributes fileAttributes)
    {
        File.SetAttributes(path, fileAttributes);
    }

    /// <summary>
    /// Objects the equals.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns>Returns true if equal; otherwise, false</returns>
    internal bool MatchesName(string obj)
    {
        return this.Equals(obj);
    }

    /// <summary>
    /// Gets the directory name.
    /// </summary>
    /// <param name="path">path</param>
    /// <returns>Directory name</returns>
    internal static string GetDirectory(string path)
    {
        return Path.GetDirectoryName(path);
    }

    /// <summary>
    /// Combines the specified path 1.
    /// </summary>
    /// <param name="path1">path 1.</param>
    /// <param name="path2">The path 2.</param>
    /// <returns>Combines two paths</returns>
    internal static string CombinePath(string path1, string path2)
    {
        return Path.Combine(path1, path2);
    }

    /// <summary>
    /// Initializes a new Name Value Collection
    /// </summary>
    /// <returns>NameValueCollection</returns>
    internal static NameValueCollection CreateCollection()
    {
        return new NameValueCollection();
    }

    /// <summary>
    /// Sets the value of the entry with the specified key in the <see cref="T:System.Collections.Specialized.NameValueCollection"/> instance.
    /// </summary>
    /// <param name="nvc">NameValueCollection</param>
    /// <param name="key">The key of the entry to set.</param>
    /// <param name="value">The value to set.</param>
    internal static void SetValue(NameValueCollection nvc, string key, string value)
    {
        nvc[key] = value;
    }

    /// <summary>
    /// Adds a new entry with the specified name and value to the <see cref="T:System.Collections.Specialized.NameValueCollection"/> instance.
    /// </summary>
    /// <param name="nvc">NameValueCollection</param>
    /// <param name="key">The <see cref="T:System.String"></see> key of the entry to add. The key can be null.</param>
    /// <param name="value">The <see cref="T:System.String"></see> value of the entry to add. The value can be null.</param>
    internal static void AddValue(NameValueCollection nvc, string key, string value)
    {
        nvc.Add(key, value);
    }

    /// <summary>
    /// Gets the invariant culture information.
    /// </summary>
    /// <returns>Culture info</returns>
    internal static CultureInfo GetInvariantCulture()
    {
        return CultureInfo.InvariantCulture;
    }
}
