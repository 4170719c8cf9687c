/// <summary>
/// Section names of a license file, each value equal to its member name.
/// </summary>
internal static class LicensePartNames
{
  public const string License = nameof(License);
  public const string Editions = nameof(Editions);
  public const string Support = nameof(Support);
  public const string Signature = nameof(Signature);
}
