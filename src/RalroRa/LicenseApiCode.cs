/*
 * Short string codes for each product model. Most codes are one letter, but TwoFA is "2FA" and
 * RemoteSupport is "RS".
 */
namespace RalroRa
{
	internal static class LicenseApiCode
	{
		internal const string Remote = "T";
		internal const string Security = "K";
		internal const string Monitoring = "G";
		internal const string TwoFA = "2FA";
		internal const string VPrinter = "V";
		internal const string RemoteWork = "W";
		internal const string RemoteSupport = "RS";
		internal const string ServerMonitoring = "M";
		internal const string ProcessAutomation = "A";
	}
}
