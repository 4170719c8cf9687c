/// <summary>
/// Record field names with the same string values as the matching RemoteLicenseFieldNames constants.
/// </summary>
internal static class LicenseRecordNames
{
  public const string ProductId = "ProductID";
  public const string LicenseId = "LicenseID";
  public const string TypeName = "Type";
  public const string Users = "Users";
  public const string Signature = "Signature";
}
