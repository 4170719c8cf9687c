namespace RalroRa
{
  /// <summary>
  ///   Defines the possible license types.
  /// </summary>
  public enum LicenseType
  {
    /// <summary>
    ///   Time-limited usage license.
    /// </summary>
    Trial,

    /// <summary>
    ///   Perpetual license.
    /// </summary>
    Permanent
  }
}
