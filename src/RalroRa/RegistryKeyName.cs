namespace RalroRa
{
  /// <summary>
  ///   Defines the values used to configure licensing and activation in the Windows registry.
  /// </summary>
  public static class RegistryKeyName
  {
    /// <summary>
    ///   Defines the key prefix for the license.
    /// </summary>
    public const string ActivationPrefix = "Activation.";

    /// <summary>
    ///   Defines the key prefix for the trial period.
    /// </summary>
    public const string TrialPrefix = "Trial.";

    /// <summary>
    ///   Defines the key to store the license checksum.
    /// </summary>
    public const string Checksum = nameof(Checksum);

    /// <summary>
    ///   Defines the key to store the license hash.
    /// </summary>
    public const string Hash = nameof(Hash);

    /// <summary>
    ///   Defines the key to store the current hardware identifier.
    /// </summary>
    public const string HardwareId = nameof(HardwareId);

    /// <summary>
    ///   Defines the key to store the old hardware identifier, after a rehost in case the hardware changes.
    /// </summary>
    public const string PreviousHardwareId = nameof(PreviousHardwareId);

    /// <summary>
    ///   Defines the key to store the last license check.
    /// </summary>
    public const string CheckedOn = nameof(CheckedOn);

    /// <summary>
    ///   Defines the key to store the date of the last rehost.
    /// </summary>
    public const string RehostedOn = nameof(RehostedOn);

    /// <summary>
    ///   Defines the key to store the rehost count in offline environments.
    /// </summary>
    public const string Offline = nameof(Offline);

    /// <summary>
    ///   Defines the key to store Volume License.
    /// </summary>
    public const string VolumeLicense = nameof(VolumeLicense);
    
    /// <summary>
    ///   Defines the key for license punishment.
    /// </summary>
    public const string Punish = "idc";

    /// <summary>
    ///   Defines the key to show/hide the button and show/hide the file.
    /// </summary>
    public const string HttpOnly = nameof(HttpOnly);

    /// <summary>
    ///   Defines the key for the date and time of the last point at which connectivity with the server was lost.
    /// </summary>
    public const string LostConnectivityOn = nameof(LostConnectivityOn);

    /// <summary>
    ///   Defines the key for the date and time of the last connectivity check with the server.
    /// </summary>
    public const string LatestConnectivityCheckOn = nameof(LatestConnectivityCheckOn);
    
    /// <summary>
    ///   Defines the key for the host of the proxy server.
    /// </summary>
    public const string Host = "host";

    /// <summary>
    ///   Defines the key for the port of the proxy server.
    /// </summary>
    public const string Port = "port";

    /// <summary>
    ///   Defines the key for the username to connect to the proxy server.
    /// </summary>
    public const string Username = "username";

    /// <summary>
    ///   Defines the key for the password to connect to the proxy server.
    /// </summary>
    public const string Password = "password";
  }
}
