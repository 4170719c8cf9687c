namespace RalroRa
{
  /// <summary>
  ///   Provides a set of constant values that represent license editions.
  /// </summary>
  public static partial class LicenseEdition
  {
    /// <summary>
    ///   Represents security license editions.
    /// </summary>
    public static class Security
    {
      /// <summary>
      ///   Specifies the Essentials edition for security.
      /// </summary>
      public const string Essentials = nameof(Essentials);

      /// <summary>
      ///   Specifies the Ultimate edition for security.
      /// </summary>
      public const string Ultimate = nameof(Ultimate);
    }
  }
}
