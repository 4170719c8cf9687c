/*
 * String constants for license key names, covering identifiers, edition, user count, trial, expiry
 * and signature, so every caller uses one spelling.
 */
namespace RalroRa
{
	internal static class LicenseKey
	{
		internal const string ComputerId = "ComputerID";
		internal const string HardwareId = "HardwareID";
		internal const string Notice = "Notice";
		internal const string Edition = "Edition";
		internal const string Users = "Users";
		internal const string Trial = "Trial";
		internal const string Expires = "Expires";
		internal const string Signature = "Signature";
	}
}
