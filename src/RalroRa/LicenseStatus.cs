namespace RalroRa
{
  /// <summary>
  ///   Defines the possible license status.
  /// </summary>
  public enum LicenseStatus
  {
    /// <summary>
    ///   License is valid.
    /// </summary>
    Valid,

    /// <summary>
    ///   File invalid format.
    /// </summary>
    FailureWrongFileType,

    /// <summary>
    ///   File could not be read.
    /// </summary>
    FailureReadingFile,

    /// <summary>
    ///   The file structure is not as expected.
    /// </summary>
    FailureInvalidFile,

    /// <summary>
    ///   The file signature is not valid.
    /// </summary>
    FailureInvalidSignature,

    /// <summary>
    ///   Invalid hardware identifier.
    /// </summary>
    FailureInvalidHardware,

    /// <summary>
    ///   Registry corrupted.
    /// </summary>
    FailureRegistryCorrupted,

    /// <summary>
    ///   Unable to connect to License Portal.
    /// </summary>
    FailureLicensePortalConnectivity
  }
}
