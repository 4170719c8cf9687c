namespace RalroRa
{
  /// <summary>
  ///   Represents the result of the activation process.
  /// </summary>
  public enum ActivationResult
  {
    /// <summary>
    ///   Success.
    /// </summary>
    Success,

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
    ///   Invalid hardware.
    /// </summary>
    FailureInvalidHardware,

    /// <summary>
    ///   Wrong software.
    /// </summary>
    FailureWrongSoftware,

    /// <summary>
    ///   Trial reset.
    /// </summary>
    FailureTooManyTrials,

    /// <summary>
    ///   Trial can not be activated.
    /// </summary>
    FailureTrialAlreadyActivated,

    /// <summary>
    ///   Expired.
    /// </summary>
    SuccessExpired
  }
}
