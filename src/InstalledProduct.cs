using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Win32;

using RalroRa;

/// <summary>   A product installed on this computer. </summary>
internal class InstalledProduct
{
  /// <summary>   The installed products, keyed by product name. </summary>
  internal static Dictionary<string, InstalledProduct> products;

  /// <summary>   True if every installed product has a valid version. </summary>
  internal static bool allValid;

  /// <summary>   Reads the installed products and checks their versions. </summary>
  static InstalledProduct()
  {
    products = GetInstalledProducts();
    allValid = AreAllValid();
  }

  /// <summary>   Gets or sets the product name. </summary>
  /// <value> The product name. </value>
  internal string ProductName { get; set; }


  /// <summary>   Gets or sets the install path. </summary>
  /// <value> The install path. </value>
  internal string InstallPath { get; set; }

  /// <summary>   Gets or sets the version. </summary>
  /// <value> The version. </value>
  internal Version Version { get; set; }

  /// <summary>   Gets a value indicating whether this product is a supported release. </summary>
  /// <value> True if this product is a supported release, false if not. </value>
  internal bool IsSupportedRelease
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
      var result = false;
      if (WellKnownDotNetAssemblies.Id.Equals(this.ProductName))
      {
        result = this.Version.Minor >= 2021;
      }

      DebugLogger.Debug(string.Format("IsNetCore: [{0}]={1}", this.ProductName, result));
      return result;
    }
  }

  /// <summary>   Gets a value indicating whether the installed version of this product is valid. </summary>
  /// <value> True if the installed version is valid, false if not. </value>
  internal bool HasValidLicense
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    get
    {
      var result = false;

      switch (this.ProductName)
      {
        case WellKnownDotNetAssemblies.Id35:
        case WellKnownDotNetAssemblies.Id40:
        case WellKnownDotNetAssemblies.Desktop:
        case WellKnownDotNetAssemblies.Product1:
        case WellKnownDotNetAssemblies.Core21:
          if (this.IsSupportedRelease)
          {
            result = (this.Version.Major >= 16 && this.Version.Minor > 2025)
                     || (this.Version.Minor == 2025 && (this.Version.Build >= 7 || (this.Version.Build == 6 && this.Version.Revision >= 25)));
          }
          else
          {
            result = this.Version >= new Version(18, 40, 6, 25);
          }

          break;
        case WellKnownDotNetAssemblies.Product2:
          result = this.Version >= new Version(7, 3, 6, 25);
          break;
        case WellKnownDotNetAssemblies.Core31:
          result = this.Version >= new Version(6, 0, 625);
          break;
      }

      DebugLogger.Debug(string.Format("IsKnownFramework: [{0}]={1}", this.ProductName, result));
      return result;
    }
  }

  /// <summary>   Checks that every installed product has a valid version. </summary>
  /// <returns>   True if all are valid, false if one is not or the check fails. </returns>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private static bool AreAllValid()
  {
    try
    {
      foreach (var value in products.Values)
      {
        if (value.HasValidLicense)
        {
          continue;
        }

        DebugLogger.Debug(string.Format("FAIL: [{0}]={1}", value.ProductName, value.Version));
        return false;
      }

      DebugLogger.Debug("PASS");
      return true;
    }
    catch (Exception ex)
    {
      DebugLogger.Error("Ocurrió una excepción al comprobar si la ejecución se debe realizar en contexto .NET", ex);
      return false;
    }
  }

  /// <summary>   Gets the installed products listed in the registry. </summary>
  /// <returns>   The installed products, keyed by product name. </returns>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private static Dictionary<string, InstalledProduct> GetInstalledProducts()
  {
    var dictionary = new Dictionary<string, InstalledProduct>();

    try
    {
      var subKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
      var registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

      using (var rootRegistryHiveLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
      {
        using (var registryKey = rootRegistryHiveLocalMachine.OpenSubKey(subKey))
        {
          if (registryKey is null)
          {
            throw new KeyNotFoundException($"Clave '{subKey}' no encontrada en el registro");
          }

          var subKeys = registryKey.GetValueNames();
          for (var i = 0; i < subKeys.Length; i++)
          {
            var subKeyName = subKeys[i];
            if (!subKeyName.StartsWith("v"))
            {
              continue;
            }

            var id = subKeyName.Substring("v".Length);
            var value = (string)registryKey.GetValue(subKeyName);
            if (string.IsNullOrWhiteSpace(id))
            {
              continue;
            }

            DebugLogger.Debug($"GetInstalledProducts [{id}]={value}");
            var installedProduct = new InstalledProduct
            {
              ProductName = id,
              InstallPath = value,
              Version = GetProductVersion(id, value)
            };
            dictionary.Add(id, installedProduct);
          }
        }
      }
    }
    catch (Exception ex)
    {
      DebugLogger.Error(ErrorResourceManager.GetString(ResourceKeys.UnhandledException), ex);
    }

    return dictionary;
  }

  /// <summary>   Gets the installed version of a product. </summary>
  /// <param name="productName"> Name of the product. </param>
  /// <param name="installPath"> Install path of the product. </param>
  /// <returns>   The installed version. </returns>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  private static Version GetProductVersion(string productName, string installPath)
  {
    if (productName == null)
    {
      return new Version(0, 0);
    }

    string installedRuntime = "N/D";
    try
    {
      switch (productName)
      {
        case WellKnownDotNetAssemblies.Product3:
        case WellKnownDotNetAssemblies.Id40:
        case WellKnownDotNetAssemblies.Core21:
        case WellKnownDotNetAssemblies.Product4:
        case WellKnownDotNetAssemblies.Product5:
          installedRuntime = (string)LicenseUtils.GetRegistryValue(WellKnownDotNetAssemblies.NetCoreRegistryEntry, WellKnownDotNetAssemblies.CurrentVersionKeyName, InstalledProduct.FormatFileVersion(installPath));
          break;
        case WellKnownDotNetAssemblies.Product6:
        case WellKnownDotNetAssemblies.Product7:
          installedRuntime = InstalledProduct.FormatFileVersion(installPath);
          break;
        case WellKnownDotNetAssemblies.Core31:
          installedRuntime = (string)LicenseUtils.GetRegistryValue(WellKnownDotNetAssemblies.SecondaryRegistryEntry, WellKnownDotNetAssemblies.SecondaryVersionKeyName, InstalledProduct.FormatFileVersion(installPath));
          break;
        case WellKnownDotNetAssemblies.Product8:
          var installDirectory = (string)LicenseUtils.GetRegistryValue(WellKnownDotNetAssemblies.InstallRegistryEntry, WellKnownDotNetAssemblies.InstallDirectoryKeyName, string.Empty);
          try
          {
            installedRuntime = File.ReadAllText(Path.Combine(installDirectory, WellKnownDotNetAssemblies.VersionFileName));
          }
          catch
          {
            installedRuntime = InstalledProduct.FormatFileVersion(installPath);
          }

          break;
      }
    }
    catch (Exception ex)
    {
      DebugLogger.Error("GetRuntimeAssemblyDirectoryVersion: " + productName, ex);
    }
    DebugLogger.Debug($"GetRuntimeAssemblyDirectoryVersion [{productName}]={installedRuntime}");
    // A version text that does not parse, such as "N/D", counts as 0.0.
    return Version.TryParse(installedRuntime, out var parsed) ? parsed : new Version(0, 0);
  }

  /// <summary>   Formats the file version of a file. </summary>
  /// <param name="assemblyFileName"> Path of the file. </param>
  /// <returns>   The formatted file version, or the default value if the file is missing or unreadable. </returns>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  internal static string FormatFileVersion(string assemblyFileName)
  {
    if (!File.Exists(assemblyFileName))
    {
      return WellKnownDotNetAssemblies.Default;
    }

    try
    {
      var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyFileName);
      var result = string.Format(WellKnownDotNetAssemblies.RuntimeDirectoryValue, fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
      return result;
    }
    catch (Exception ex)
    {
      DebugLogger.Error(ErrorResourceManager.GetString(ResourceKeys.SearchRuntimeAssemblyDirectoryException) + assemblyFileName, ex);
      var result = WellKnownDotNetAssemblies.Default;
      return result;
    }
  }
}
