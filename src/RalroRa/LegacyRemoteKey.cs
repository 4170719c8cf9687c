/*
 * Key name constants for the legacy remote license, from product and license IDs, type and users
 * to names such as Printer, WebAccess and Mobile, plus End and Signature.
 */
namespace RalroRa
{
	internal static class LegacyRemoteKey
	{
		internal const string ProductId = "ProductID";
		internal const string LicenseId = "LicenseID";
		internal const string Type = "Type";
		internal const string Users = "Users";
		internal const string System = "System";
		internal const string Printer = "Printer";
		internal const string WebAccess = "WebAccess";
		internal const string SecureWeb = "SecureWeb";
		internal const string Mobile = "Mobile";
		internal const string Corporate = "Corporate";
		internal const string End = "End";
		internal const string Signature = "Signature";
	}
}
