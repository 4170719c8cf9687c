namespace RalroRa
{
  /// <summary>
  ///   Provides a set of constant values that represent license editions.
  /// </summary>
  public static partial class LicenseEdition
  {
    /// <summary>
    ///   Represents monitoring license editions.
    /// </summary>
    public static class Monitoring
    {
      /// <summary>
      ///   Specifies the essentials level of server monitoring.
      /// </summary>
      public const string Essentials = nameof(Essentials);

      /// <summary>
      ///   Specifies the startup level of server monitoring.
      /// </summary>
      public const string Startup = nameof(Startup);

      /// <summary>
      ///   Specifies the business level of server monitoring.
      /// </summary>
      public const string Business = nameof(Business);
    }
  }  
}
