/*
 * Section name constants: Main, Signature, and the Product and Support prefixes.
 */
namespace RalroRa
{
	internal static class LicenseSection
	{
		internal const string Main = "Main";
		internal const string ProductPrefix = "Product";
		internal const string SupportPrefix = "Support";
		internal const string Signature = "Signature";
	}
}
