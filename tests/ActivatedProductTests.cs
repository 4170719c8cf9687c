using System;
using System.Linq;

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
    }

    [Fact]
    public void CurrentHoldsTheActivatedModels()
    {
        Assert.Equal(new[] { "RSupport", "Remote" }, ActivatedProduct.Current.Keys.OrderBy(model => model, StringComparer.Ordinal));
        Assert.Equal(new Version(0, 0), ActivatedProduct.Current["Remote"].Version);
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
