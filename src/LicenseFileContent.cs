using log4net;
using RalroRa;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Content of the companion license file.
/// </summary>
internal class LicenseFileContent
{
    /// <summary>
    /// Gets or sets the start date.
    /// </summary>
    /// <value>Start date</value>
    internal string StartDate
    {
        get { return _startDate; }
        set { _startDate = value; }
    }

    /// <summary>
    /// Gets or sets the signature.
    /// </summary>
    /// <value>Signature</value>
    internal string Signature
    {
        get { return _signature; }
        set { _signature = value; }
    }

    /// <summary>
    /// Gets or sets the checksum.
    /// </summary>
    /// <value>Checksum</value>
    internal string Checksum
    {
        get { return _checksum; }
        set { _checksum = value; }
    }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>Version</value>
    internal string Version
    {
        get { return _version; }
        set { _version = value; }
    }
    private string _startDate = "";
    private string _signature = "";
    private string _checksum = "";
    private string _version = "";

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseFileContent"/> class.
    /// </summary>
    /// <param name="iniFilePath">The path of Configuration file to use.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal LicenseFileContent(string iniFilePath)
    {
        // Comprobamos parámetros de entrada
        if (LicenseFileContent.IsEmptyText(iniFilePath))
        {
            throw LicenseFileContent.CreateArgumentException(Module1.bd<string>(1394028655));
        }

        // Comprobamos que existe el archivo
        if (!LicenseFileContent.FileExists(iniFilePath))
        {
            DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration():: file path not found: {iniFilePath}");
            return;
        }

        DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: file path exists: {iniFilePath}");

        // Quitamos todos los atributos del archivo. Esto hará que el archivo se escriba
        // y lea correctamente en todos los escenarios.
        LicenseFileContent.SetFileAttributes(iniFilePath, FileAttributes.Normal);

        try
        {
            // Cargamos los datos del archivo en memoria
            IniSettings parser = new IniSettings(iniFilePath);

            // Obtenemos los datos
            StartDate = parser.GetValue(Module1.bd<string>(232744332), Module1.bb<string>(-930165793));
            Signature = parser.GetValue(Module1.ba<string>(1955424319), Module1.bc<string>(-906726417));
            Checksum = parser.GetValue(Module1.az<string>(-1734055011), Module1.az<string>(-1787558865));
            Version = parser.GetValue(Module1.bb<string>(2087247524), Module1.ba<string>(-363968256));

            // Cotejos
            DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: license code: {StartDate}");
            DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: hardware id: {Signature}");
            DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: license status: {Checksum}");
            DebugLogger.Debug($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: mac address: {Version}");
        }
        catch (Exception ex)
        {
            DebugLogger.Error($"{DebugLogger.AppName} :: CharacteristicConfiguration:: CharacteristicConfiguration() :: cannot initialize CharacteristicConfiguration, path: {iniFilePath}", ex);
        }
    }

    /// <summary>
    /// Determines whether this instance is null or empty.
    /// </summary>
    /// <param name="value">variable or property to be check</param>
    /// <returns>Return true in case this instance is a null string or empty string; false otherwise</returns>
    internal static bool IsEmptyText(string value)
    {
        return string.IsNullOrEmpty(value);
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
    /// Checks if the file span in the parameters exists.
    /// </summary>
    /// <param name="path">file path</param>
    internal static bool FileExists(string path)
    {
        return File.Exists(path);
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
    /// Concatenates two strings.
    /// </summary>
    /// <param name="msgTemplate">msgTemplate</param>
    /// <param name="value">value</param>
    /// <returns>Concatenated string</returns>
    internal static string Concatenate(string msgTemplate, string value)
    {
        return msgTemplate + value;
    }
}
