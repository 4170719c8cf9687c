/// <summary>
/// Field names in license data; nameof keeps most equal to their member names, but ProductId,
/// LicenseId, TypeName and SystemPart use the strings ProductID, LicenseID, Type and System.
/// </summary>
internal static class RemoteLicenseFieldNames
{
  public const string ProductId = "ProductID";
  public const string LicenseId = "LicenseID";
  public const string TypeName = "Type";
  public const string Users = nameof(Users);
  public const string SystemPart = "System";
  public const string Printer = nameof(Printer);
  public const string WebAccess = nameof(WebAccess);
  public const string SecureWeb = nameof(SecureWeb);
  public const string Mobile = nameof(Mobile);
  public const string Corporate = nameof(Corporate);
  public const string End = nameof(End);
  public const string Signature = nameof(Signature);
}
