using System;

using RalroRa;
using Xunit;

public class ActivationParametersTests
{
    [Fact]
    public void EachClassHoldsItsProductComputerEditionAndUsers()
    {
        var remote = new RemoteVLActivationParameters("PC1", new[] { "WRITE", "UNLIMITED" });
        Assert.Equal(("ONE", "PC1", "WRITE", 50), (remote.ProductCode, remote.ComputerName, remote.Edition, remote.Users));

        var security = new SecurityVLActivationParameters("PC2", new[] { "ONE" });
        Assert.Equal(("RDP", "PC2", "ONE"), (security.ProductCode, security.ComputerName, security.Edition));

        var remoteWork = new RemoteWorkVLActivationParameters("PC3", new[] { "7" });
        Assert.Equal(("REMOTE_WORK", 7), (remoteWork.ProductCode, remoteWork.Users));

        var remoteSupport = new RemoteSupportVLActivationParameters("PC4", new[] { "25" });
        Assert.Equal(("BSTB1S", 25), (remoteSupport.ProductCode, remoteSupport.Users));

        var serverMonitoring = new ServerMonitoringVLActivationParameters("PC5", new[] { "1" });
        Assert.Equal(("BSTB1M", 1), (serverMonitoring.ProductCode, serverMonitoring.Users));
    }

    [Theory]
    [InlineData("ONE")]
    [InlineData("WRITE")]
    [InlineData("VALIDATE")]
    [InlineData("SECURITY")]
    public void RemoteAcceptsItsEditions(string edition)
    {
        Assert.Equal(edition, new RemoteVLActivationParameters("PC", new[] { edition, "1" }).Edition);
    }

    [Fact]
    public void BadArgumentsAreRefused()
    {
        Assert.Throws<ArgumentException>(() => new RemoteVLActivationParameters("PC", new[] { "ONE", "51" }));
        Assert.Throws<ArgumentException>(() => new RemoteVLActivationParameters("PC", new[] { "ONE", "many" }));
        Assert.Throws<ArgumentException>(() => new SecurityVLActivationParameters("PC", new[] { "VALIDATE" }));
        Assert.Throws<ArgumentException>(() => new RemoteSupportVLActivationParameters("PC", new[] { "4" }));
        Assert.Throws<ArgumentException>(() => new ServerMonitoringVLActivationParameters("PC", new[] { "0" }));
    }

    [Fact]
    public void AMissingComputerNameOrArgumentIsRefused()
    {
        Assert.Throws<ArgumentException>(() => new RemoteVLActivationParameters("PC", new[] { "ONE" }));
        Assert.Throws<ArgumentException>(() => new RemoteWorkVLActivationParameters("PC", new string[0]));
        Assert.Throws<ArgumentException>(() => new SecurityVLActivationParameters("", new[] { "ONE" }));
    }
}
