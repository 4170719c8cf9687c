using System;
using System.IO;

using RalroRa;
using Xunit;

// The tests share one registry (a temporary MONO_REGISTRY_PATH, see README.md): none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void StartChecksTheInventoryOfEachModelNamed()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            typeof(InventoryChecker).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "Remote" } });
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("check inventory for model: Remote", output.ToString());
    }

    [Fact]
    public void ModelCheckAcceptsAKnownModelAndRefusesAnUnknownName()
    {
        Assert.True(LicenseConfiguration.IsModelValid("SMonitoring"));
        Assert.False(LicenseConfiguration.IsModelValid("Unknown"));
    }
}
