// ReSharper disable ArrangeThisQualifier

namespace RalroRa
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Runtime.CompilerServices;

  using Microsoft.Win32;

  /// <summary>
  /// Clase de utilidades.
  /// </summary>
  public static class LicenseUtils
  {
    #region public methods

    /// <summary>
    /// Obtiene la ruta unica del fichero de licencia en las carpetas temporales de usuario y sistema.
    /// </summary>
    /// <returns>Ruta unica del fichero de licencia en las carpetas temporales de usuario y sistema.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetTemporaryLicenseFile()
    {
      // este método genera las carpetas, por tanto, si no existen, se crean
      LicenseUtils.EnsureDirectory(LicenseUtils.GetTempFolder());

      var now = DateTime.UtcNow;
      var timestamp = LicenseUtils.ReplaceText(now.ToString(Module1.bd<string>(-2143365287)), Module1.az<string>(-1922174755), Module1.bb<string>(-1755305859));

      // genera la ruta y construye nombre de fichero basado en la fecha y hora actual (UTC)
      return LicenseUtils.CombinePath(LicenseUtils.GetTempFolder(), LicenseUtils.JoinText(Module1.bb<string>(1202715998), timestamp, Module1.bd<string>(104396615)));
    }

    /// <summary>
    /// Obtiene la ruta unica del fichero de licencia en las carpetas temporales especificadas (usuario o sistema)
    /// </summary>
    /// <param name="model">Modelo.</param>
    /// <returns>Ruta unica del fichero de licencia en las carpetas temporales especificadas (usuario o sistema).</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetTemporaryLicenseFile(string model)
    {
      // este método genera las carpetas, por tanto, si no existen, se crean
      LicenseUtils.EnsureDirectory(LicenseUtils.GetTempFolder());

      // genera la ruta y construye nombre de fichero basado en el identificador de modelo especificado
      return LicenseUtils.CombinePath(LicenseUtils.GetTempFolder(), LicenseUtils.JoinText(Module1.ba<string>(-1478881939), model, Module1.ba<string>(1214282448)));
    }

    /// <summary>
    /// Elimina del registro el valor de licencia asociado.
    /// </summary>
    /// <param name="licenseContent">Licencia.</param>
    /// <returns><see langword="true"/> si se ha eliminado el valor; en caso contrario, <see langword="false"/>.</returns>
    /// <exception cref="ArgumentException">Si <paramref name="licenseContent"/> es vacio o nulo.</exception>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool DeleteRegistryLicense(string licenseContent)
    {
      var result = false;

      if (LicenseUtils.IsEmptyText(licenseContent))
      {
        throw LicenseUtils.CreateArgumentError(Module1.bd<string>(116021000));
      }

      try
      {
        var keyName = LicenseUtils.ReplaceKeyText(Module1.bc<string>(-1084230330), Module1.az<string>(-33989507), string.Empty);

        var registryView = LicenseUtils.Is64BitSystem() ? RegistryView.Registry64 : RegistryView.Registry32;

        using (var regKeyLocalMachine = LicenseUtils.OpenBaseRegistryKey(RegistryHive.LocalMachine, registryView))
        {
          using (var regKeyAppRoot = LicenseUtils.OpenRegistrySubKey(regKeyLocalMachine, keyName, true))
          {
            if (!(regKeyAppRoot is null))
            {
              LicenseUtils.DeleteRegistryValue(regKeyAppRoot, LicenseUtils.ConcatText(Module1.az<string>(-1266495941), licenseContent), true);

              result = true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        DebugLogger.Error(LicenseUtils.ConcatText(Module1.bb<string>(740410639), licenseContent), ex);
      }

      return result;
    }

    /// <summary>
    /// Recupera un valor almacenado en el registro de la máquina local.
    /// </summary>
    /// <param name="keyName">Clave.</param>
    /// <param name="valueName">Valor.</param>
    /// <param name="defaultValue">Valor por defecto.</param>
    /// <returns>Un <see cref="object" />.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object GetRegistryValue(string keyName, string valueName, object defaultValue)
    {
      object value;
      try
      {
        keyName = LicenseUtils.ReplaceText(keyName, Module1.bc<string>(919507186), string.Empty);

        var registryView = LicenseUtils.Is64BitSystem() ? RegistryView.Registry64 : RegistryView.Registry32;
        value = LicenseUtils.GetLocalMachineValue(keyName, valueName, registryView);
        if (value == null)
        {
          DebugLogger.Debug(LicenseUtils.JoinFourText(Module1.bb<string>(-452638209), keyName, Module1.bc<string>(-957172704), valueName));
          value = defaultValue;
        }
      }
      catch (Exception ex)
      {
        DebugLogger.Error(LicenseUtils.JoinFourText(Module1.bb<string>(1530802292), keyName, Module1.az<string>(1883311151), valueName), ex);
        value = defaultValue;
      }

      return value;
    }

    /// <summary>
    /// Recupera los datos de licencia del producto, desde su fichero en la carpeta de la aplicación o desde el registro.
    /// </summary>
    /// <param name="productId">Nombre de la aplicacion definida en la interfaz.</param>
    /// <returns>Un <see cref="string" />; vacío si el producto no es reconocido o se produce un error.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string LoadLicenseLines(string productId)
    {
      var value = string.Empty;
      try
      {
        if (LicenseUtils.IsTextEqual(productId, Module1.az<string>(1231605689))
            || LicenseUtils.IsTextEqual(productId, Module1.ba<string>(-874350354))
            || LicenseUtils.IsTextEqual(productId, Module1.bb<string>(1794080779))
            || LicenseUtils.IsTextEqual(productId, Module1.bb<string>(-442875115))
            || LicenseUtils.IsTextEqual(productId, Module1.az<string>(1097743413)))
        {
          var version = LicenseUtils.GetAssemblyVersion(LicenseUtils.GetAssemblyName(LicenseUtils.GetCurrentAssembly()));
          value = (string)LicenseUtils.GetRegistryValue(Module1.az<string>(10060415), Module1.ba<string>(-1989264037), LicenseUtils.JoinText(LicenseUtils.GetMajorVersion(version).ToString(), Module1.az<string>(-1713537278), LicenseUtils.GetMinorVersion(version).ToString()));
        }

        else if (LicenseUtils.IsTextEqual(productId, Module1.bb<string>(1734432615))
                 || LicenseUtils.IsTextEqual(productId, Module1.bb<string>(-1854648159))
                 || LicenseUtils.IsTextEqual(productId, Module1.bd<string>(-250286597)))
        {
#pragma warning disable CA1031 // No capture the general Exception
          try
          {
            value = LicenseUtils.TrimChars(LicenseUtils.ReadFileText(LicenseUtils.CombinePath(LicenseConfiguration.GetApplicationRootPath(productId), Module1.ba<string>(-274343714))), new char[] { '\r', '\n' });
          }
          catch
          {
            var version = LicenseUtils.GetAssemblyVersion(LicenseUtils.GetAssemblyName(LicenseUtils.GetCurrentAssembly()));
            value = LicenseUtils.JoinText(LicenseUtils.GetMajorVersion(version).ToString(), Module1.az<string>(-1713537278), LicenseUtils.GetMinorVersion(version).ToString());
          }
#pragma warning restore CA1031 // No capture the general Exception
        }

        else if (LicenseUtils.IsTextEqual(productId, Module1.bb<string>(-686456278)))
        {
#pragma warning disable CA1031 // No capture the general Exception
          try
          {
            value = LicenseUtils.TrimChars(LicenseUtils.ReadFileText(LicenseUtils.CombinePath(LicenseConfiguration.GetApplicationRootPath(productId), Module1.bb<string>(1615307423))), new char[] { '\r', '\n' });
          }
          catch
          {
            value = Module1.bd<string>(1158872601);
          }
#pragma warning restore CA1031 // No capture the general Exception
        }

        else
        {
          throw LicenseUtils.CreateArgumentError(LicenseUtils.ConcatText(Module1.bd<string>(515492362), productId));
        }
      }
      catch (Exception ex)
      {
        DebugLogger.Error(LicenseUtils.ConcatText(Module1.bc<string>(-922363457), productId), ex);
      }

      return value;
    }

    /// <summary>
    /// Quita los atributos especificados del fichero indicado, si existe.
    /// </summary>
    /// <param name="path">Ruta del fichero.</param>
    /// <param name="value">Atributos que se van a quitar.</param>
    internal static void ClearFileAttributes(string path, FileAttributes value)
    {
      if (LicenseUtils.FileExists(path))
      {
        var fa = LicenseUtils.GetFileAttributes(path) & ~value;
        LicenseUtils.SetFileAttributes(path, fa);
      }
    }

    /// <summary>
    /// Runs the process.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="arguments">The arguments.</param>
    /// <param name="workingDirectory">The working directory. If empty, the folder of <paramref name="filePath"/> is used.</param>
    /// <param name="verb">The verb.</param>
    /// <param name="useShellExecute">Specifies whether to use the operating system shell to start the process.</param>
    /// <param name="windowStyle">The window style.</param>
    /// <param name="waitForExit">if set to <c>true</c> waits until the process exits.</param>
    /// <returns>A <see cref="bool" /> indicating if start of process was successful.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool RunProcess(string filePath, string arguments = "", string workingDirectory = "", string verb = "", bool useShellExecute = false, ProcessWindowStyle windowStyle = ProcessWindowStyle.Normal, bool waitForExit = false)
    {
      if (LicenseUtils.IsEmptyText(workingDirectory))
      {
        workingDirectory = LicenseUtils.GetParentDirectory(filePath);
      }

      try
      {
        var startInfo = LicenseUtils.CreateStartInfo();

        LicenseUtils.SetFileName(startInfo, filePath);
        LicenseUtils.SetWorkingDirectory(startInfo, workingDirectory);
        LicenseUtils.SetArguments(startInfo, arguments);
        LicenseUtils.SetVerb(startInfo, verb);
        LicenseUtils.SetUseShellExecute(startInfo, useShellExecute);
        LicenseUtils.SetWindowStyle(startInfo, windowStyle);

        if (!LicenseUtils.GetUseShellExecute(startInfo) && LicenseUtils.GetWindowStyle(startInfo) == ProcessWindowStyle.Hidden)
        {
          LicenseUtils.SetCreateNoWindow(startInfo, true);
        }

        var process = LicenseUtils.StartProcessInstance(startInfo);

        if (waitForExit)
        {
          LicenseUtils.WaitForProcessExit(process);
        }
      }
      catch (Exception ex)
      {
        DebugLogger.Error(LicenseUtils.ConcatText(Module1.bd<string>(-117152055), filePath), ex);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Calcula el hash MD5 del texto codificado en UTF-8.
    /// </summary>
    /// <param name="text">Texto.</param>
    /// <returns>El hash en hexadecimal, en minúsculas.</returns>
    internal static string GetMd5Hash(string text)
    {
      using (var md5 = System.Security.Cryptography.MD5.Create())
      {
        return Cryptography.GetStringFromHash(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
      }
    }

    #endregion


    #region internal methods

    /// <summary>
    /// Recupera un valor de una clave del registro de la máquina local en la vista de registro especificada.
    /// </summary>
    /// <param name="keyName">Clave.</param>
    /// <param name="valueName">Valor.</param>
    /// <param name="registryView">Tipo de registro.</param>
    /// <returns>Un <see cref="object" />; nulo si la clave no existe o se produce un error.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static object GetLocalMachineValue(string keyName, string valueName, RegistryView registryView)
    {
      object result;
      try
      {
        using (var regKeyLocalMachine = LicenseUtils.OpenBaseRegistryKey(RegistryHive.LocalMachine, registryView))
        {
          using (var regKeyAppRoot = LicenseUtils.OpenRegistryKey(regKeyLocalMachine, keyName))
          {
            if (regKeyAppRoot is null)
            {
              DebugLogger.Debug(LicenseUtils.FormatText(Module1.ba<string>(-1271733704), keyName, registryView));

              return null;
            }

            return LicenseUtils.GetKeyValue(regKeyAppRoot, valueName);
          }
        }
      }
      catch (Exception ex)
      {
        DebugLogger.Debug(LicenseUtils.FormatArgs(Module1.az<string>(-754133335), new object[] { registryView, keyName, valueName, LicenseUtils.GetExceptionMessage(ex) }));
        result = null;
      }

      return result;
    }

    #region ajenos

    /// <summary>
    /// Devuelve un directorio de Windows reservado para datos temporales.
    /// </summary>
    /// <returns>Un <see cref="T:System.String"/> que localiza la carpeta temporal de Windows.</returns>
    internal static string GetTempFolder()
      => Path.GetTempPath();

    /// <summary>
    /// Crea todos los elementos. Si el directorio especificado ya existe, este método no tendrá ningún efecto.
    /// </summary>
    /// <param name="path">Ruta absoluta.</param>
    /// <returns>Un <see cref="DirectoryInfo"/>.</returns>
    internal static DirectoryInfo EnsureDirectory(string path)
      => Directory.CreateDirectory(path);

    /// <summary>
    /// Reemplaza todas las apariciones de un valor de cadena por otro valor de cadena especificado.
    /// </summary>
    /// <param name="text">Texto sobre el que operar.</param>
    /// <param name="oldValue">Valor de cadena que se va a reemplazar.</param>
    /// <param name="newValue">Valor de cadena que sustituye.</param>
    /// <returns>Una cadena equivalente a la actual donde las apariciones de <paramref name="oldValue"/> han sido reemplazadas por <paramref name="newValue"/>.</returns>
    internal static string ReplaceText(string text, string oldValue, string newValue)
      => text.Replace(oldValue, newValue);

    /// <summary>
    /// Concatena tres instancias <see cref="string"/> especificadas.
    /// </summary>
    /// <param name="data1">Cadena primera a concatenar.</param>
    /// <param name="data2">Cadena segunda a concatenar.</param>
    /// <param name="data3">Cadena tercera a concatenar.</param>
    /// <returns>La concatenación de <paramref name="data1"/>, <paramref name="data2"/> y <paramref name="data3"/>.</returns>
    internal static string JoinText(string data1, string data2, string data3)
      => $"{data1}{data2}{data3}";

    /// <summary>
    /// Combina cadenas de ruta de acceso en una. La cadena de ruta de acceso resultante es la concatenación
    /// de las cadenas de ruta proporcionadas y puede que se agreguen caracteres de barra cuando sea apropiado.
    /// </summary>
    /// <param name="path1">Primera cadena de ruta de acceso.</param>
    /// <param name="path2">Segunda cadena de ruta de acceso.</param>
    /// <returns>Una cadena de ruta de acceso que contiene la combinación de <paramref name="path1"/> y <paramref name="path2"/>.</returns>
    internal static string CombinePath(string path1, string path2)
      => Path.Combine(path1, path2);

    /// <summary>
    /// Indica si la cadena especificada es null o una cadena Empty.
    /// </summary>
    /// <param name="value">La cadena que se va a comprobar.</param>
    /// <returns><see langword="true"/> si <paramref name="value"/> es <c>nulo</c> o una cadena vacía (""); en caso contrario, <see langword="false"/>.</returns>
    internal static bool IsEmptyText(string value)
      => string.IsNullOrEmpty(value);

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ArgumentException"/> con un mensaje de error especificado.
    /// </summary>
    /// <param name="message">Mensaje que describe el error.</param>
    /// <returns>objeto de tipo <see cref="ArgumentException"/>.</returns>
    internal static ArgumentException CreateArgumentError(string message)
      => new ArgumentException(message);

    /// <summary>
    /// Devuelve una nueva cadena en la que se reemplazan todas las apariciones de las cadenas especificadas en la cadena.
    /// </summary>
    /// <param name="text">Texto sobre el que operar.</param>
    /// <param name="oldValue">La cadena que se va a reemplazar.</param>
    /// <param name="newValue">La cadena que reemplaza a todas las apariciones de <paramref name="oldValue"/>.</param>
    /// <returns>Cadena equivalente a la cadena especificada pero en la que se reemplazan todas las apariciones de oldValue por newValue.</returns>
    internal static string ReplaceKeyText(string text, string oldValue, string newValue)
      => text.Replace(oldValue, newValue);

    /// <summary>
    /// Método que determina si el sistema operativo de la máquina se encuentra la 64 bits.
    /// </summary>
    /// <returns><see langword="true"/> si la plataforma es de 64 bits; en caso contrario, <see langword="false"/>.</returns>
    internal static bool Is64BitSystem()
      => Environment.Is64BitOperatingSystem;

    /// <summary>
    /// Abre la clave base del Registro especificada en la vista indicada del equipo local.
    /// </summary>
    /// <param name="hKey">Valor <see cref="RegistryHive"/> que representa la clave del Registro base.</param>
    /// <param name="view">Número existente en <see cref="RegistryView"/> que especifica la vista del Registro que se va a usar.</param>
    /// <returns>objeto <see cref="RegistryKey"/> solicitado.</returns>
    internal static RegistryKey OpenBaseRegistryKey(RegistryHive hKey, RegistryView view)
      => RegistryKey.OpenBaseKey(hKey, view);

    /// <summary>
    /// Recupera una subclave especificada con el permiso de escritura indicado.
    /// </summary>
    /// <param name="key">Clave.</param>
    /// <param name="value">Valor.</param>
    /// <param name="writable">Permiso.</param>
    /// <returns>Un <see cref="RegistryKey"/>.</returns>
    internal static RegistryKey OpenRegistrySubKey(RegistryKey key, string value, bool writable)
      => key.OpenSubKey(value, writable);

    /// <summary>
    /// Concatena dos instancias de <see cref="String"/> especificados.
    /// </summary>
    /// <param name="data1">Cadena primera a concatenar.</param>
    /// <param name="data2">Cadena segunda a concatenar.</param>
    /// <returns>La concatenación de las dos instancias de <see cref="String"/> especificadas, <paramref name="data1"/> y <paramref name="data2"/>.</returns>
    internal static string ConcatText(string data1, string data2)
      => $"{data1}{data2}";

    /// <summary>
    /// Elimina el valor de nombre especificado de la subclave.
    /// </summary>
    /// <param name="key">Clave registro.</param>
    /// <param name="name">Nombre del valor que se va a eliminar.</param>
    /// <param name="throwOnMissingValue">Valor <see langword="true"/> para generar una excepción si no se puede encontrar el valor; <see langword="false"/> para no generar la excepción.</param>
    internal static void DeleteRegistryValue(RegistryKey key, string name, bool throwOnMissingValue)
      => key.DeleteValue(name, throwOnMissingValue);

    /// <summary>
    /// Libera los recursos del objeto <see cref="IDisposable"/> especificado.
    /// </summary>
    /// <param name="disposable">Objeto <see cref="IDisposable"/> que se desea eliminar.</param>
    internal static void DisposeResource(IDisposable disposable)
      => disposable.Dispose();

    /// <summary>
    /// Combina cuatro cadenas en una.
    /// </summary>
    /// <param name="first">La primera cadena a unir.</param>
    /// <param name="second">La segunda cadena a unir.</param>
    /// <param name="third">La tercera cadena a unir.</param>
    /// <param name="fourth">La cuarta cadena a unir.</param>
    /// <returns>Una instancia de <see cref="string" />.</returns>
    internal static string JoinFourText(string first, string second, string third, string fourth)
      => $"{first}{second}{third}{fourth}";

    /// <summary>
    /// Recupera la longitud de <see cref="string" />.
    /// </summary>
    /// <param name="text">Texto sobre el que operar.</param>
    /// <returns>Un <see cref="int" />.</returns>
    internal static int GetTextLength(string text)
      => text.Length;

    /// <summary>
    /// Recupera el binario <see langword="char" /> de una cadena <see cref="string" /> especificada en una posición especificada en esa cadena.
    /// </summary>
    /// <param name="text">Texto sobre el que operar.</param>
    /// <param name="index">Text-based position.</param>
    /// <returns>Binary <see cref="char" />.</returns>
    internal static char GetCharAt(string text, int index)
      => text[index];

    /// <summary>
    /// Determina si dos cadenas <see cref="string" /> son iguales.
    /// </summary>
    /// <param name="value1">Primer texto a comparar.</param>
    /// <param name="value2">Sgundo texto a comparar.</param>
    /// <returns>Un <see cref="bool" />.</returns>
    internal static bool IsTextEqual(string value1, string value2)
      => value1 == value2;

    /// <summary>
    /// Recupera el ensamblado de la aplicación.
    /// </summary>
    /// <returns>Objeto <see cref="System.Reflection.Assembly" /> con las características técnicas del ensamblado actual.</returns>
    internal static System.Reflection.Assembly GetCurrentAssembly()
      => System.Reflection.Assembly.GetExecutingAssembly();

    /// <summary>
    /// Recupera un objeto <see cref="System.Reflection.AssemblyName" /> para este ensamblado sin afectar al resto de parámetros.
    /// </summary>
    /// <param name="assembly">Objeto que localiza el valor <see cref="System.Reflection.Assembly" /> sobre el que se procesará.</param>
    /// <returns>Objeto <see cref="System.Reflection.AssemblyName" /> completo.</returns>
    internal static System.Reflection.AssemblyName GetAssemblyName(System.Reflection.Assembly assembly)
      => assembly.GetName();

    /// <summary>
    /// Devuelve un objeto <see cref="Version" /> cuyo valor representa el número de versión de la aplicación.
    /// </summary>
    /// <param name="assemblyName">Objeto <see cref="System.Reflection.AssemblyName" /> del que se recupera la información.</param>
    /// <returns>Un <see cref="Version" />.</returns>
    internal static System.Version GetAssemblyVersion(System.Reflection.AssemblyName assemblyName)
      => assemblyName.Version;

    /// <summary>
    /// Obtiene el número de la versión "harcodeada" de la aplicación.
    /// </summary>
    /// <param name="version">Objeto <see cref="Version" /> con la versión de la aplicación.</param>
    /// <returns>Parte mayor de la versión de la aplicación.</returns>
    internal static int GetMajorVersion(System.Version version)
      => version.Major;

    /// <summary>
    /// Obtiene el número menor de la versión "harcodeada" de la aplicación.
    /// </summary>
    /// <param name="version">Objeto <see cref="Version" /> con la versión de la aplicación.</param>
    /// <returns>Parte menor de la versión de la aplicación.</returns>
    internal static int GetMinorVersion(System.Version version)
      => version.Minor;

    /// <summary>
    /// Abre un archivo de texto, lee todo el contenido del archivo en una cadena y después cierra el archivo.
    /// </summary>
    /// <param name="path">Ruta completa del fichero</param>
    /// <returns>Un <see cref="String" /> con el contenido del archivo.</returns>
    internal static string ReadFileText(string path)
      => File.ReadAllText(path);

    /// <summary>
    /// Obtiene el contenido de una cadena <see cref="String" /> sin caracteres no deseados al principio y al final.
    /// </summary>
    /// <param name="value">Cadena sobre la que se procesan.</param>
    /// <param name="characters">Caracteres no deseados.</param>
    /// <returns>Un <see cref="String" />.</returns>
    internal static string TrimChars(string value, char[] characters)
      => value.Trim(characters);

    /// <summary>
    /// Determina si el fichero existe en la ruta especificada.
    /// </summary>
    /// <param name="path">Archivo que se va a comprobar.</param>
    /// <returns><see langword="true"/> si la ruta de acceso hace referencia a un archivo existente; en caso contrario, <see langword="false"/>.</returns>
    internal static bool FileExists(string path)
      => File.Exists(path);

    /// <summary>
    /// Obtiene los atributos de archivo de la información de un archivo de la ruta especificada.
    /// </summary>
    /// <param name="path">Ruta al archivo.</param>
    /// <returns>Atributos del archivo de la ruta especificada.</returns>
    internal static FileAttributes GetFileAttributes(string path)
      => File.GetAttributes(path);

    /// <summary>
    /// Establece los <paramref name="attributes"/> especificados en el archivo que está en la ruta especificada.
    /// </summary>
    /// <param name="path">Ruta de acceso a un archivo.</param>
    /// <param name="attributes">Un valor bit a bit de la enumeración <see cref="FileAttributes" /> que representa la combinación de atributos que se van a aplicar al archivo.</param>
    internal static void SetFileAttributes(string path, FileAttributes attributes)
      => File.SetAttributes(path, attributes);

    /// <summary>
    /// Devuelve la información del directorio de la cadena de acceso especificada.
    /// </summary>
    /// <param name="path">Directorio</param>
    /// <returns>Su padre. <see langword="string"/> que contiene información de directorio para <paramref name="path"/>, o <see langword="null"/> si <paramref name="path"/> denota un directorio raíz o es igual a <see langword="null"/>. Devuelve <see cref="String.Empty" /> si la información de ruta no está contenida en <paramref name="path"/>.</returns>
    internal static string GetParentDirectory(string path)
      => Path.GetDirectoryName(path);

    /// <summary>
    /// Inicializa una nueva instancia de la clase <see cref="ProcessStartInfo"/>.
    /// </summary>
    /// <returns>Un <see cref="ProcessStartInfo"/>.</returns>
    internal static ProcessStartInfo CreateStartInfo()
      => new ProcessStartInfo();

    /// <summary>
    /// Obtiene o establece la nueva aplicación que se va a iniciar.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Nueva aplicación.</param>
    internal static void SetFileName(ProcessStartInfo startInfo, string value)
      => startInfo.FileName = value;

    /// <summary>
    /// Obtiene o establece el nuevo valor del directorio de trabajo de la aplicación.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Ruta del directorio nueva.</param>
    internal static void SetWorkingDirectory(ProcessStartInfo startInfo, string value)
      => startInfo.WorkingDirectory = value;

    /// <summary>
    /// Obtiene o establece un conjunto de argumentos de línea de comandos que se usarán al iniciar la aplicación.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Nuevo conjunto de argumentos.</param>
    internal static void SetArguments(ProcessStartInfo startInfo, string value)
      => startInfo.Arguments = value;

    /// <summary>
    /// Establece el verbo a utilizar en la acción del fichero del proceso.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Valor.</param>
    internal static void SetVerb(ProcessStartInfo startInfo, string value)
      => startInfo.Verb = value;

    /// <summary>
    /// Establece un valor que indica si el proceso se inicia utilizando el shell de Windows.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Utilizar shell.</param>
    internal static void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
      => startInfo.UseShellExecute = value;

    /// <summary>
    /// Obtiene o establece los valores con los que iniciar la ventana de la aplicación.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Valor.</param>
    internal static void SetWindowStyle(ProcessStartInfo startInfo, ProcessWindowStyle value)
      => startInfo.WindowStyle = value;

    /// <summary>
    /// Indica si se utiliza para iniciar el proceso el shell o el sistema operativo.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <returns>Un <see cref="bool" />.</returns>
    internal static bool GetUseShellExecute(ProcessStartInfo startInfo)
      => startInfo.UseShellExecute;

    /// <summary>
    /// Obtiene el estado ventana de la aplicación.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <returns>Tipo de ventana.</returns>
    internal static ProcessWindowStyle GetWindowStyle(ProcessStartInfo startInfo)
      => startInfo.WindowStyle;

    /// <summary>
    /// Establece un valor que indica si el proceso se inicia sin crear una nueva ventana.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <param name="value">Indica si se inicia sin ventana.</param>
    internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
      => startInfo.CreateNoWindow = value;

    /// <summary>
    /// Inicia el proceso especificado por <paramref name="startInfo"/>.
    /// </summary>
    /// <param name="startInfo"><see cref="ProcessStartInfo" /> sobre el que operar.</param>
    /// <returns>Un <see cref="Process" />.</returns>
    internal static Process StartProcessInstance(ProcessStartInfo startInfo)
      => Process.Start(startInfo);

    /// <summary>
    /// Hace que <see cref="Process" /> espere hasta que su proceso asociado finalice.
    /// </summary>
    /// <param name="process">El proceso a procesar.</param>
    internal static void WaitForProcessExit(Process process)
      => process.WaitForExit();

    /// <summary>
    /// Recupera una subclave especificada en modo de solo lectura.
    /// </summary>
    /// <param name="key">Clave.</param>
    /// <param name="name">Nombre o ruta de acceso de la subclave que se va a abrir.</param>
    /// <returns>Un <see cref="RegistryKey"/>.</returns>
    internal static RegistryKey OpenRegistryKey(RegistryKey key, string name)
      => key.OpenSubKey(name);

    /// <summary>
    /// Da formato a la cadena de formato utilizando el contenido (<paramref name="value1"/>y <paramref name="value2"/>) del objeto especificado.
    /// </summary>
    /// <param name="format">Una cadena de formato compuesto.</param>
    /// <param name="value1">Primer objeto con formato que se va a aplicar en la cadena de formato.</param>
    /// <param name="value2">Segundo objeto con formato que se va a aplicar en la cadena de formato.</param>
    /// <returns>Una cadena con formato.</returns>
    internal static string FormatText(string format, object value1, object value2)
      => string.Format(format, value1, value2);

    /// <summary>
    /// Recupera el valor de una instancia <see cref="RegistryKey" />.
    /// </summary>
    /// <param name="key">Clave.</param>
    /// <param name="value">Valor.</param>
    /// <returns>A <see cref="object" />.</returns>
    internal static object GetKeyValue(RegistryKey key, string value)
      => key.GetValue(value);

    /// <summary>
    /// Obtiene el mensaje de error de la  excepción.
    /// </summary>
    /// <param name="ex">Excepción.</param>
    /// <returns>Un <see cref="string"/>.</returns>
    internal static string GetExceptionMessage(Exception ex)
      => ex.Message;

    /// <summary>
    /// Da formato a la cadena de formato compuesto mediante el contenido del objeto especificado.
    /// </summary>
    /// <param name="format">Una cadena de formato compuesto.</param>
    /// <param name="args">Conjunto de objetos con formato con los que se van a reemplazar los números de formato incluidos en <paramref name="format"/>.</param>
    /// <returns>Una cadena con formato.</returns>
    internal static string FormatArgs(string format, object[] args)
      => string.Format(format, args);
    #endregion
    #endregion
  }
}
