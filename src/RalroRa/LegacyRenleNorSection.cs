/*
 * Legacy section name constants: License, Software and Signature.
 */
namespace RalroRa
{
	internal static class LegacyRenleNorSection
	{
		internal const string License = "License";
		internal const string Software = "Software";
		internal const string Signature = "Signature";
	}
}
