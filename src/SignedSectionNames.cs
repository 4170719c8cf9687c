/// <summary>
/// Support and Signature section names, with the same values as in LicensePartNames.
/// </summary>
internal static class SignedSectionNames
{
  public const string Support = nameof(Support);
  public const string Signature = nameof(Signature);
}
