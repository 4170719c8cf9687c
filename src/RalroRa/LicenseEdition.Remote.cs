namespace RalroRa
{
  /// <summary>
  ///   Provides a set of constant values that represent license editions.
  /// </summary>
  public static partial class LicenseEdition
  {
    /// <summary>
    ///   Represents remote access license editions.
    /// </summary>
    public static class Remote
    {
      /// <summary>
      ///   Specifies the System edition for remote access.
      /// </summary>
      public const string System = nameof(System);

      /// <summary>
      ///   Specifies the Printer edition for remote access.
      /// </summary>
      public const string Printer = nameof(Printer);

      /// <summary>
      ///   Specifies the Web Access edition for remote access.
      /// </summary>
      public const string MobileWeb = nameof(MobileWeb);

      /// <summary>
      ///   Specifies the Enterprise edition for remote access.
      /// </summary>
      public const string Enterprise = nameof(Enterprise);
    }
  }
}
