namespace RalroRa
{
  /// <summary>
  ///   Represents the result of a task on the server.
  /// </summary>
  public enum TaskResult
  {
    /// <summary>
    ///   The operation was successfully completed.
    /// </summary>
    Success,

    /// <summary>
    ///   An unknown error occurred.
    /// </summary>
    Error,

    /// <summary>
    ///   The operation failed due to access restrictions, lack of permissions, invalid authentication, or internet connection issues.
    /// </summary>
    Denied,
  }
}
