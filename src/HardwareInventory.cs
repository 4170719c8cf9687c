using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

using log4net;

using RalroRa;

// ReSharper disable InconsistentNaming

//*************************************************************************************************
//  
/// <summary>
///   Métodos de ayuda para obtener información del hardware.
/// </summary>
//
//*************************************************************************************************
internal static class HardwareInventory {

    #region private static (readonly, const, volatile, ...) fields

    //---------------------------------------------------------------------------------------------
    //  
    /// <summary>
    ///   Log.
    /// </summary>
    //
    //---------------------------------------------------------------------------------------------
    private readonly static ILog LOG = LogManager.GetLogger(typeof(HardwareInventory).FullName);

    //---------------------------------------------------------------------------------------------
    //  
    /// <summary>
    ///   Identificador del procesador obtenido.
    /// </summary>
    //
    //---------------------------------------------------------------------------------------------
    private static string processorId = string.Empty;

    //---------------------------------------------------------------------------------------------
    //  
    /// <summary>
    ///   Identificador de la placa base obtenido.
    /// </summary>
    //
    //---------------------------------------------------------------------------------------------
    private static string baseBoardId = string.Empty;

    // --------------------------------------------------------------------
    //  
    /// <summary>
    ///   Identificador del disco duro obtenido.
    /// </summary>
    // 
    // --------------------------------------------------------------------
    private static string diskDriveId = string.Empty;

    // --------------------------------------------------------------------
    //  
    /// <summary>
    ///   Identificador de la BIOS obtenido.
    /// </summary>
    // 
    // --------------------------------------------------------------------
    private static string biosId = string.Empty;

    // --------------------------------------------------------------------
    //  
    /// <summary>
    ///   Identificador de la máquina obtenido.
    /// </summary>
    // 
    // --------------------------------------------------------------------
    private static string machineId = string.Empty;

    // --------------------------------------------------------------------
    //  
    /// <summary>
    ///   Indica si alguna consulta WMI ha fallado; en ese caso no se realizan más consultas.
    /// </summary>
    // 
    // --------------------------------------------------------------------
    private static volatile bool wmiFailed = false;
    #endregion
    // ------------------------------------------------------------------------

    #region internal static (readonly, const, volatile, ...) methods
    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el identificador del procesador.
    /// </summary>
    /// <returns>
    ///   Identificador del procesador o cadena vacía.
    /// </returns>
    //
    //*************************************************************************************************
    internal static string ProcessorId() {

        if (string.IsNullOrEmpty(processorId)) {
            processorId = GetPropertyValue(Constants.WMI_SCOPE_QUERY_STRING,
                                           Constants.WMI_QUERY_PROCESSOR,
                                           Constants.WMI_PROPERTY_PROCESSORID);
        }

        return processorId;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el identificador de la placa base.
    /// </summary>
    /// <returns>
    ///   Identificador de la placa base o cadena vacía.
    /// </returns>
    //
    //*************************************************************************************************
    internal static string BaseBoardId() {

        if (string.IsNullOrEmpty(baseBoardId)) {
            baseBoardId = GetPropertyValue(Constants.WMI_SCOPE_HARDWARE_STRING,
                                           Constants.WMI_QUERY_BASEBOARD,
                                           Constants.WMI_PROPERTY_BASEBOARD_SERIALNUMBER);
        }

        return baseBoardId;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el identificador del disco duro.
    /// </summary>
    /// <returns>
    ///   Identificador del disco duro o cadena vacía.
    /// </returns>
    //
    //*************************************************************************************************
    internal static string DiskDriveId() {

        if (string.IsNullOrEmpty(diskDriveId)) {
            diskDriveId = GetPropertyValue(Constants.WMI_SCOPE_HARDWARE_STRING,
                                           Constants.WMI_QUERY_PHYSICALMEDIA,
                                           Constants.WMI_PROPERTY_SERIALNUMBER);
        }

        return diskDriveId;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el identificador de la BIOS.
    /// </summary>
    /// <returns>
    ///   Identificador de la BIOS o cadena vacía.
    /// </returns>
    //
    //*************************************************************************************************
    internal static string BiosId() {

        if (string.IsNullOrEmpty(biosId)) {
            biosId = GetPropertyValue(Constants.WMI_SCOPE_QUERY_STRING,
                                      Constants.WMI_QUERY_BIOS,
                                      Constants.WMI_PROPERTY_BIOS_SERIALNUMBER);
        }

        return biosId;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el identificador de la máquina: los valores de la consulta principal
    ///   seguidos de los tres últimos caracteres de un valor adicional.
    /// </summary>
    /// <returns>
    ///   Identificador de la máquina o cadena vacía.
    /// </returns>
    //
    //*************************************************************************************************
    internal static string MachineId() {

        if (string.IsNullOrEmpty(machineId)) {
            machineId = GetPropertyValues(Constants.WMI_SCOPE_QUERY_STRING,
                                          Constants.WMI_QUERY_MACHINE,
                                          Constants.WMI_PROPERTY_MACHINE_FIRST,
                                          Constants.WMI_PROPERTY_MACHINE_SECOND);

            string suffix = GetPropertyValue(Constants.WMI_SCOPE_MACHINE_STRING,
                                             Constants.WMI_QUERY_MACHINE_SUFFIX,
                                             Constants.WMI_PROPERTY_MACHINE_SUFFIX);

            if (!string.IsNullOrWhiteSpace(suffix)) {

                if (suffix.Length > 3) {
                    suffix = suffix.Substring(suffix.Length - 3);
                }

                if (!string.IsNullOrEmpty(machineId)) {
                    machineId = machineId + Constants.MACHINE_ID_SEPARATOR;
                }

                machineId = machineId + suffix;
            }
        }

        return machineId;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Registra en el log de depuración todas las propiedades del primer objeto de una consulta.
    /// </summary>
    /// <param name="scope">Ámbito WMI.</param>
    /// <param name="query">Consulta WMI.</param>
    //
    //*************************************************************************************************
    internal static void LogProperties(string scope, string query) {

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
        using (ManagementObjectCollection collection = searcher.Get())
        using (ManagementObject managementObject = collection.Cast<ManagementObject>().FirstOrDefault()) {

            if (managementObject == null) {
                LOG.Warn(Constants.LOG_NO_OBJECT_FOUND + query);
                return;
            }

            LOG.Debug(Constants.LOG_PROPERTIES_HEADER + query);

            foreach (PropertyData property in managementObject.Properties) {
                string value = property.Value == null ? Constants.LOG_NULL_VALUE : property.Value.ToString();
                LOG.Debug(property.Name + Constants.LOG_PROPERTY_VALUE_SEPARATOR + value);
            }
        }
    }
    #endregion

    #region private static (readonly, const, volatile, ...) methods
    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene el valor de una propiedad del primer objeto de una consulta.
    /// </summary>
    //
    //*************************************************************************************************
    private static string GetPropertyValue(string scope, string query, string property) {

        try {
            if (wmiFailed) {
                LOG.Warn(string.Concat(new[] { Constants.LOG_WMI_DISABLED_PROPERTY, property, Constants.LOG_QUERY_SEPARATOR, query, Constants.LOG_WMI_DISABLED_END }));
                return string.Empty;
            }

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            using (ManagementObjectCollection collection = searcher.Get())
            using (ManagementObject managementObject = collection.Cast<ManagementObject>().FirstOrDefault()) {

                if (managementObject == null) {
                    return string.Empty;
                }

                return managementObject[property]?.ToString() ?? string.Empty;
            }

        } catch (Exception ex) {

            LOG.Error(Constants.LOG_WMI_ERROR + property + Constants.LOG_QUERY_SEPARATOR + query, ex);

            // WMI searching error occurs, just return an empty string
            wmiFailed = true;
        }

        return string.Empty;
    }

    //*************************************************************************************************
    //  
    /// <summary>
    ///   Obtiene los valores no vacíos de varias propiedades del primer objeto de una consulta.
    /// </summary>
    //
    //*************************************************************************************************
    private static string GetPropertyValues(string scope, string query, params string[] properties) {

        try {
            if (wmiFailed) {
                LOG.Warn(string.Concat(new[] { Constants.LOG_WMI_DISABLED_PROPERTIES, string.Join(Constants.LOG_PROPERTY_LIST_SEPARATOR, properties), Constants.LOG_QUERY_SEPARATOR, query, Constants.LOG_WMI_DISABLED_PROPERTIES_END }));
                return string.Empty;
            }

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            using (ManagementObjectCollection collection = searcher.Get())
            using (ManagementObject managementObject = collection.Cast<ManagementObject>().FirstOrDefault()) {

                List<string> values = new List<string>();

                foreach (string property in properties) {

                    string value = managementObject?[property]?.ToString() ?? string.Empty;

                    if (!string.IsNullOrWhiteSpace(value)) {
                        values.Add(value);
                    }
                }

                return string.Join(Constants.VALUE_SEPARATOR, values);
            }

        } catch (Exception ex) {

            LOG.Error(Constants.LOG_WMI_ERROR +
                      string.Join(Constants.LOG_PROPERTY_LIST_ERROR_SEPARATOR, properties) +
                      Constants.LOG_QUERY_ERROR_SEPARATOR + query, ex);

            // WMI searching error occurs, just return an empty string
            wmiFailed = true;
        }

        return string.Empty;
    }
    #endregion
}
