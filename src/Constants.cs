// ReSharper disable InconsistentNaming

//*************************************************************************************************
//  
/// <summary>
///   Ámbitos, consultas y propiedades WMI, separadores y textos de log de <see cref="HardwareInventory"/>.
/// </summary>
//
//*************************************************************************************************
internal static class Constants {

    internal const string WMI_SCOPE_QUERY_STRING = @"root\CIMV2";
    internal const string WMI_SCOPE_HARDWARE_STRING = @"root\CIMV2";
    internal const string WMI_SCOPE_MACHINE_STRING = @"root\CIMV2";

    internal const string WMI_QUERY_PROCESSOR = "SELECT ProcessorId FROM Win32_Processor";
    internal const string WMI_QUERY_BASEBOARD = "SELECT SerialNumber FROM Win32_BaseBoard";
    internal const string WMI_QUERY_PHYSICALMEDIA = "SELECT SerialNumber FROM Win32_PhysicalMedia";
    internal const string WMI_QUERY_BIOS = "SELECT SerialNumber FROM Win32_BIOS";
    internal const string WMI_QUERY_MACHINE = "SELECT IdentifyingNumber, UUID FROM Win32_ComputerSystemProduct";
    internal const string WMI_QUERY_MACHINE_SUFFIX = "SELECT SerialNumber FROM Win32_OperatingSystem";

    internal const string WMI_PROPERTY_PROCESSORID = "ProcessorId";
    internal const string WMI_PROPERTY_BASEBOARD_SERIALNUMBER = "SerialNumber";
    internal const string WMI_PROPERTY_SERIALNUMBER = "SerialNumber";
    internal const string WMI_PROPERTY_BIOS_SERIALNUMBER = "SerialNumber";
    internal const string WMI_PROPERTY_MACHINE_FIRST = "IdentifyingNumber";
    internal const string WMI_PROPERTY_MACHINE_SECOND = "UUID";
    internal const string WMI_PROPERTY_MACHINE_SUFFIX = "SerialNumber";

    internal const string MACHINE_ID_SEPARATOR = "-";
    internal const string VALUE_SEPARATOR = "-";

    internal const string LOG_WMI_ERROR = "WMI error reading ";
    internal const string LOG_QUERY_SEPARATOR = " from query ";
    internal const string LOG_QUERY_ERROR_SEPARATOR = " from query ";
    internal const string LOG_PROPERTY_LIST_SEPARATOR = ", ";
    internal const string LOG_PROPERTY_LIST_ERROR_SEPARATOR = ", ";
    internal const string LOG_WMI_DISABLED_PROPERTY = "WMI disabled after an earlier failure, skipping property ";
    internal const string LOG_WMI_DISABLED_END = ".";
    internal const string LOG_WMI_DISABLED_PROPERTIES = "WMI disabled after an earlier failure, skipping properties ";
    internal const string LOG_WMI_DISABLED_PROPERTIES_END = ".";
    internal const string LOG_NO_OBJECT_FOUND = "No WMI object found for query: ";
    internal const string LOG_PROPERTIES_HEADER = "WMI properties of query: ";
    internal const string LOG_NULL_VALUE = "(null)";
    internal const string LOG_PROPERTY_VALUE_SEPARATOR = " = ";
}
