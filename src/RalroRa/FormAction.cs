namespace RalroRa
{
  /// <summary>
  ///   Defines what action to take with the form: activation, rehost, etc.
  /// </summary>
  public enum FormAction
  {
    /// <summary>
    ///   Activation and also reactivation.
    /// </summary>
    Activation,

    /// <summary>
    ///   Off-line rehosting.
    /// </summary>
    Rehost,

    /// <summary>
    ///   Off-line rehosting, hardware change.
    /// </summary>
    RehostInvalidHardware
  }
}
