using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using Microsoft.Win32;
using RalroRa;
using RalroRa.Utils;
using Xunit;

public class ActivatedProductTests
{
    /// <summary>
    /// ActivatedProduct reads the activated products once, when it is first used: write them before that.
    /// </summary>
    static ActivatedProductTests()
    {
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RalleTo\License", false);
        Registry.SetValue(RegistryPath.License, "Activation.Remote", "/nonexistent/remote.exe");
        Registry.SetValue(RegistryPath.License, "Activation.RSupport", "/nonexistent/support.exe");
        Registry.SetValue(RegistryPath.License, "Activation.", "/nonexistent/none.exe");
        Registry.SetValue(RegistryPath.License, RegistryKeyName.HardwareId, "a");

        // Security's install path is a hidden-string read, so it reads version.txt from the working
        // folder; "7" is a version text that does not parse.
        Registry.SetValue(RegistryPath.License, "Activation.Security", "/nonexistent/security.exe");
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        File.WriteAllText(Path.Combine(folder, "version.txt"), "7");
        var workingFolder = Environment.CurrentDirectory;
        Environment.CurrentDirectory = folder;
        RuntimeHelpers.RunClassConstructor(typeof(ActivatedProduct).TypeHandle);
        Environment.CurrentDirectory = workingFolder;
        Directory.Delete(folder, true);
    }

    [Fact]
    public void CurrentHoldsTheActivatedModels()
    {
        Assert.Equal(new[] { "RSupport", "Remote", "Security" }, ActivatedProduct.Current.Keys.OrderBy(model => model, StringComparer.Ordinal));
        Assert.Equal(new Version(0, 0), ActivatedProduct.Current["Remote"].Version);
        Assert.Equal(new Version(0, 0), ActivatedProduct.Current["Security"].Version);
        Assert.False(ActivatedProduct.IsConnectivityCheckSupportedByAllProducts);
    }

    [Fact]
    public void ConnectivityCheckSupportFollowsEachModelsVersions()
    {
        Assert.True(Product("Remote", 18, 40, 6, 25).IsConnectivityCheckSupported);
        Assert.False(Product("RWork", 18, 40, 6, 24).IsConnectivityCheckSupported);
        Assert.True(Product("Remote", 16, 2021, 0, 0).IsLts);
        Assert.False(Product("RWork", 16, 2021, 0, 0).IsLts);
        Assert.True(Product("Remote", 16, 2026, 0, 0).IsConnectivityCheckSupported);
        Assert.True(Product("Remote", 15, 2025, 6, 25).IsConnectivityCheckSupported);
        Assert.False(Product("Remote", 16, 2025, 6, 24).IsConnectivityCheckSupported);
        Assert.True(Product("Security", 7, 3, 6, 25).IsConnectivityCheckSupported);
        Assert.False(Product("SMonitoring", 6, 0, 624, 0).IsConnectivityCheckSupported);
        Assert.False(Product("RSupport", 99, 0, 0, 0).IsConnectivityCheckSupported);
    }

    private static ActivatedProduct Product(string model, int major, int minor, int build, int revision)
    {
        return new ActivatedProduct { Model = model, Version = new Version(major, minor, build, revision) };
    }
}
