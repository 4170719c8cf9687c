namespace RalroRa
{
  /// <summary>
  ///   Provides a set of constant values that represent cloud infrastructure providers.
  /// </summary>
  public static class CloudProviders
  {
    /// <summary>
    ///   Provider name name for Amazon Web Services.
    /// </summary>
    public const string Amazon = "Amazon";

    /// <summary>
    ///   Provider name for Microsoft Azure.
    /// </summary>
    public const string Azure = "Azure";

    /// <summary>
    ///   Provider name for Google Cloud.
    /// </summary>
    public const string Google = "Google";

    /// <summary>
    ///   Provider name for Oracle Cloud.
    /// </summary>
    public const string Oracle = "Oracle";

    /// <summary>
    ///   Provider name for DigitalOcean.
    /// </summary>
    public const string DigitalOcean = "DigitalOcean";

    /// <summary>
    ///   Provider name for Alibaba Cloud.
    /// </summary>
    public const string Alibaba = "Alibaba";
  }
}
