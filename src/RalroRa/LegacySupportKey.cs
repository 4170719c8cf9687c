/*
 * Key name constants for the legacy support license: end, product ID, edition, users and
 * signature.
 */
namespace RalroRa
{
	internal static class LegacySupportKey
	{
		internal const string End = "End";
		internal const string ProductId = "ProductID";
		internal const string Edition = "Edition";
		internal const string Users = "Users";
		internal const string Signature = "Signature";
	}
}
