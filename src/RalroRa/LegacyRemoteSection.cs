/*
 * Section names of the legacy remote license: License, Editions, Support and Signature.
 */
namespace RalroRa
{
	internal static class LegacyRemoteSection
	{
		internal const string License = "License";
		internal const string Editions = "Editions";
		internal const string Support = "Support";
		internal const string Signature = "Signature";
	}
}
