/// <summary>   Registry section names. </summary>
internal static class RegistryNames
{
    /// <summary>
    /// The license section
    /// </summary>
    internal const string LicenseSection = "License";

    /// <summary>
    /// The software section
    /// </summary>
    internal const string SoftwareSection = "Software";

    /// <summary>
    /// The signature section
    /// </summary>
    internal const string SignatureSection = "Signature";
}
