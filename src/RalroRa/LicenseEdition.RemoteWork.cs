namespace RalroRa
{
  /// <summary>
  ///   Provides a set of constant values that represent license editions.
  /// </summary>
  public static partial class LicenseEdition
  {
    /// <summary>
    ///   Represents remote work license editions.
    /// </summary>
    public static class RemoteWork
    {
      /// <summary>
      ///   Specifies the Enterprise edition for remote work.
      /// </summary>
      public const string Enterprise = nameof(Enterprise);
    }
  }
}
