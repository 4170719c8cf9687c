/*
 * Builds, once in the static constructor, a dictionary of activated products from the
 * "Activation.<model>" values in the License key. Each product's version comes from the registry,
 * a version.txt file or the activation file's file version, and a per-model rule decides whether
 * that version supports connectivity checks. Current is filled first, then
 * IsConnectivityCheckSupportedByAllProducts, which is true only when every product in Current
 * supports the check. Errors are logged and leave an empty or partial dictionary rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Win32;

namespace RalroRa.Utils
{
	internal class ActivatedProduct
	{
		internal string Model { get; set; }
		internal string ActivationPath { get; set; }
		internal Version Version { get; set; }
		
		internal bool IsLts
		{
			get
			{
				var isLts = "Remote".Equals(Model) && Version.Minor >= 2021; // 2021 is the LTS version for MelvoVo Remote
				DebugLogger.Debug($"Product: {Model} / Is LTS: {isLts}");
				return isLts;
			}
		}
		
		internal static Dictionary<string, ActivatedProduct> Current;
		internal static bool IsConnectivityCheckSupportedByAllProducts;
		
		/// <summary>
		/// Current must be filled first, because the support check iterates it.
		/// </summary>
		static ActivatedProduct()
		{
			Current = GetActivatedProducts();
			IsConnectivityCheckSupportedByAllProducts = IsConnectivityCheckSupportedByAll();
		}
		
		private static bool IsConnectivityCheckSupportedByAll()
		{
			try
			{
				// With no products the loop never runs, and the result is true.
				foreach (var product in Current.Values)
				{
					if (!product.IsConnectivityCheckSupported)
					{
						DebugLogger.Debug($"Product {product.Model} with version {product.Version} does not support connectivity check.");
						return false;
					}
				}

				DebugLogger.Debug("All activated products support connectivity check.");
				return true;
			}
			catch (Exception ex)
			{
				DebugLogger.Error("An error occurred while checking connectivity support", ex);
				return false;
			}
		}

		private static Dictionary<string, ActivatedProduct> GetActivatedProducts()
		{
			Dictionary<string, ActivatedProduct> result = new Dictionary<string, ActivatedProduct>();
			try
			{
				using RegistryKey key = Registry.LocalMachine.OpenSubKey("HKEY_LOCAL_MACHINE\\SOFTWARE\\RalleTo\\License".Remove(0, "HKEY_LOCAL_MACHINE\\".Length));
				// The literal path minus its hive prefix is opened read-only relative to
				// LocalMachine. A missing key throws into the catch below, so the result is an
				// empty dictionary.
				if (key == null)
				{
					throw new KeyNotFoundException(@"License registry key was not found: HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\License");
				}

				foreach (var name in key.GetValueNames())
				{
					if (!name.StartsWith("Activation."))
					{
						continue;
					}

					// Example: "Activation.Remote" gives the model "Remote"; a bare "Activation."
					// gives an empty model and is skipped.
					var model = name.Substring("Activation.".Length);
					var value = (string)key.GetValue(name);
					if (!string.IsNullOrWhiteSpace(model))
					{
						DebugLogger.Debug($"Activated product found: {model} ({value})");

						result.Add(model, new ActivatedProduct
						{
							Model = model,
							ActivationPath = value,
							Version = GetVersion(model, value)
						});
					}
				}
			}
			catch (Exception ex)
			{
				// Products added before an exception are kept in the returned dictionary.
				DebugLogger.Error("An error occurred while retrieving activated products", ex);
			}

			return result;
		}

		private static Version GetVersion(string model, string activationPath)
		{
			if (model == null)
			{
				return new Version(0,0);
			}
			
			string version = "0.0";
			try
			{
				switch (model)
				{
					// for Remote and RWork version is in the registry unless Modern UI was removed
					case "Remote":
					case "RWork":
					case "TwoFA":
					case "VPrinter":
					case "Automation":
						// The registry value is read with the activation file's version passed as
						// the default.
						version = (string)LicenseUtils.GetRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\JWTS", "Version", GetFileVersion(activationPath));
						break;
					case "Security":
						// for Security version is in the registry if Knight Shell app is installed. Otherwise read version.txt file from the installpath
						var installPath = (string)LicenseUtils.GetRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\RenleNor\knight", "installpath", string.Empty);
						try
						{
							// Any failure reading version.txt falls back to the activation file's
							// version.
							version = File.ReadAllText(Path.Combine(installPath, "version.txt"));
						}
						catch
						{
							version = GetFileVersion(activationPath);
						}
						break;
					case "SMonitoring":
						version = (string)LicenseUtils.GetRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\RalleTo\ServerMonitoring", "Version", GetFileVersion(activationPath));
						break;
					case "RSupport":
					case "Monitoring":
						version = GetFileVersion(activationPath);
						break;
					// Unknown models keep "0.0", and so does any model whose lookup throws.
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				DebugLogger.Error($"An error occurred while retrieving version for product: {model}", ex);
			}

			DebugLogger.Debug($"Product {model} version is: {version}");
			// A version text that does not parse counts as "0.0", like a lookup that throws.
			return Version.TryParse(version, out var parsed) ? parsed : new Version(0,0);
		}

		internal static string GetFileVersion(string filePath)
		{
			// File.Exists is false for a missing file or a null path, giving "0.0", which parses
			// as Version 0.0.
			if (!File.Exists(filePath))
			{
				return "0.0";
			}

			try
			{
				var fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
				
				return $"{fileInfo.FileMajorPart}.{fileInfo.FileMinorPart}.{fileInfo.FileBuildPart}.{fileInfo.FilePrivatePart}";
			}
			catch (Exception ex)
			{
				DebugLogger.Error($"An error occurred while retrieving file version for: {filePath}", ex);
				return "0.0";
			}
		}

		internal bool IsConnectivityCheckSupported
		{
			get
			{
				var isSupported = false;
				switch (Model)
				{
					// IsLts can only be true for "Remote", so the other four models always use the
					// plain threshold.
					case "Remote":
					case "RWork":
					case "TwoFA":
					case "VPrinter":
					case "Automation":
						// Checking connectivity is a feature available starting from version 18.40.6.25
						if (!IsLts)
						{
							isSupported = Version >= new Version(18, 40, 6, 25);
						}
						else
						{
							// For Remote LTS, the version must be a yearly release after 2025 (major version 16 or later),
							// or 2025.7 and later, or 2025.6.25 and later
							isSupported = (Version.Major >= 16 && Version.Minor > 2025) ||
							              (Version.Minor == 2025 && (Version.Build >= 7 || (Version.Build == 6 && Version.Revision >= 25)));							
						}

						break;
					case "Security":
						// Checking connectivity is a feature available starting from version 7.3.6.25 with a registry integrity
						isSupported = Version >= new Version(7, 3, 6, 25);
						break;
					case "SMonitoring":
						// Checking connectivity is a feature available starting from version 6.0.625 - which is the first version with a registry integrity feature
						isSupported = Version >= new Version(6, 0, 625);
						break;
					default:
						break;
				}
				
				DebugLogger.Debug($"Product: {Model} / Is Connectivity Check Supported: {isSupported}");
				return isSupported;
			}
		}
	}
}
