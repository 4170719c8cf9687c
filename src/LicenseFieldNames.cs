/// <summary>   License fields key names enumeration. </summary>
internal static class LicenseFieldNames
{

  /// <summary>   Name of the computer identifier field. </summary>
  internal const string ComputerId = "ComputerID";

  /// <summary>   Name of hardware identifier field. </summary>
  internal const string HardwareId = "HardwareID";

  /// <summary>   Name of the notice field. </summary>
  internal const string Notice = "Notice";

  /// <summary>   Name of the edition field. </summary>
  internal const string Edition = "Edition";

  /// <summary>   Name of the user fieldname. </summary>
  internal const string Users = "Users";

  /// <summary>   Name of the trial field. </summary>
  internal const string Trial = "Trial";

  /// <summary>   Name of the expires field. </summary>
  internal const string Expires = "Expires";

  /// <summary>   Name of the signature field. </summary>
  internal const string Signature = "Signature";
}
