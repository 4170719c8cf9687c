/// <summary>
/// Short edition codes, mostly single letters; TwoFactor and RemoteSupport use the multi-character
/// codes 2FA and RS.
/// </summary>
internal static class EditionCodes
{
  public const string Terminal = "T";
  public const string Kiosk = "K";
  public const string Gateway = "G";
  public const string TwoFactor = "2FA";
  public const string Virtual = "V";
  public const string Workstation = "W";
  public const string RemoteSupport = "RS";
  public const string MobileAccess = "M";
  public const string Administration = "A";
}
