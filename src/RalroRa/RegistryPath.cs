namespace RalroRa
{
  /// <summary>
  ///   Defines the paths used in the Windows registry for various RalleTo software components.
  /// </summary>
  public static class RegistryPath
  {
    /// <summary>
    ///   Represents the registry path for the RalleTo configuration in the Windows registry.
    /// </summary>
    public const string RalleToRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo";

    /// <summary>
    ///   Represents the registry path for the Knight component used in RalleTo systems.
    /// </summary>
    public const string KnightRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\RenleNor\knight";

    /// <summary>
    ///   Represents the registry path for the Remote Support server configuration in the Windows registry.
    /// </summary>
    public const string RemoteSupportRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\RemoteSupportServer";

    /// <summary>
    ///   Represents the registry path for the ServerGenius component used in RalleTo systems.
    /// </summary>
    public const string ServerGeniusRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\RenleNor\ServerGenius";

    /// <summary>
    ///   Represents the registry path for the JWTS component used in RalleTo systems.
    /// </summary>
    public const string JwtsRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\JWTS";

    /// <summary>
    ///   Represents the registry path for the server monitoring component used in RalleTo systems.
    /// </summary>
    public const string ServerMonitoringRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\ServerMonitoring";

    /// <summary>
    ///   Represents the registry path for the license information component in RalleTo systems.
    /// </summary>
    public const string License = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\License";

    /// <summary>
    ///   Represents the registry path for the proxy component used in RalleTo systems.
    /// </summary>
    public const string ProxyKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\proxy";
  }
}
