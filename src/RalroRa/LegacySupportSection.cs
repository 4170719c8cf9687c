/*
 * Section names of the legacy support license: Support and Signature.
 */
namespace RalroRa
{
	internal static class LegacySupportSection
	{
		internal const string Support = "Support";
		internal const string Signature = "Signature";
	}
}
