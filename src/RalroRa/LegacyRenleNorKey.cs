/*
 * Legacy key name constants: product and license IDs, type, users and signature.
 */
namespace RalroRa
{
	internal static class LegacyRenleNorKey
	{
		internal const string ProductId = "ProductID";
		internal const string LicenseId = "LicenseID";
		internal const string Type = "Type";
		internal const string Users = "Users";
		internal const string Signature = "Signature";
	}
}
