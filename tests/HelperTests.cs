using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using log4net.Appender;
using log4net.Config;
using Microsoft.Win32;
using RalroRa;
using RalroRa.Utils;
using Xunit;

public class HelperTests
{
    private static string TempFile(string content)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, content);
        return path;
    }

    [Fact]
    public void SupportFileGivesItsFields()
    {
        var support = new LegacySupport(TempFile("[Support]\nEnd=2025/06/30\nProductID=P-1\nEdition=System\nUsers=5\n"));

        Assert.Equal(("2025/06/30", "P-1", "System", "5"), (support.End, support.ProductId, support.Edition, support.Users));
        Assert.Equal("", new LegacySupport("/nonexistent/support.lic").End);
        Assert.Throws<ArgumentException>(() => new LegacySupport(""));
    }

    [Fact]
    public void HashesAreLowercaseHex()
    {
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Cryptography.GetHash("abc"));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", LicenseUtils.GetMd5Hash("abc"));

        string file = TempFile("abc");
        Assert.True(Cryptography.IsFileHashValid(file, "900150983cd24fb0d6963f7d28e17f72"));
        Assert.False(Cryptography.IsFileHashValid(file, "900150983CD24FB0D6963F7D28E17F72"));
        Assert.False(Cryptography.IsFileHashValid("/nonexistent/file", "900150983cd24fb0d6963f7d28e17f72"));
    }

    [Fact]
    public void ASignatureThatTheKeyDidNotMakeIsRefused()
    {
        Assert.False(Cryptography.Verify(Convert.ToBase64String(new byte[256]), "message"));
        Assert.False(Cryptography.Verify("not base64", "message"));
        Assert.Throws<ArgumentNullException>(() => Cryptography.Verify("", "message"));
    }

    [Fact]
    public void ProcessesRunAndAFailedStartIsFalse()
    {
        string marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        Assert.True(LicenseUtils.RunProcess("/bin/sh", "-c \"touch " + marker + "\"", waitForExit: true));
        Assert.True(File.Exists(marker));
        Assert.False(LicenseUtils.RunProcess("/nonexistent/program"));
    }

    [Fact]
    public void AttributesAreClearedFromAFile()
    {
        string file = TempFile("x");
        File.SetAttributes(file, FileAttributes.ReadOnly);

        LicenseUtils.ClearFileAttributes(file, FileAttributes.ReadOnly);

        Assert.False(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly));
    }

    [Fact]
    public void RegistryValuesAreReadWithADefault()
    {
        Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\RalroRaTests", "Name", "value");

        Assert.Equal("value", LicenseUtils.GetRegistryValue(@"SOFTWARE\RalroRaTests", "Name", "default"));
        Assert.Equal("default", LicenseUtils.GetRegistryValue(@"SOFTWARE\RalroRaTests", "Missing", "default"));
        Assert.Equal("default", LicenseUtils.GetRegistryValue(@"SOFTWARE\RalroRaMissing", "Name", "default"));
    }

    [Fact]
    public void OnlyTheFirstOccurrenceIsReplaced()
    {
        Assert.Equal("a+b-c", "a-b-c".ReplaceFirst("-", "+"));
        Assert.Equal("abc", "abc".ReplaceFirst("-", "+"));
    }

    [Fact]
    public void DebugMessagesReachTheLog()
    {
        var appender = new MemoryAppender();
        BasicConfigurator.Configure(appender);

        DebugLogger.Error("debug logger test");

        Assert.Contains(appender.GetEvents(), e => "debug logger test".Equals(e.RenderedMessage));
    }

    [Fact]
    public void RandomPickGivesDistinctItemsOfTheList()
    {
        var source = Enumerable.Range(0, 10).Select(i => "url" + i).ToList();

        List<string> picked = RandomStringPicker.GetRandomStrings(source, 3);

        Assert.Equal(3, picked.Distinct().Count(source.Contains));
        Assert.Equal(new[] { "a", "b" }, RandomStringPicker.GetRandomStrings(new List<string> { "a", "b" }, 3));
        Assert.Throws<ArgumentNullException>(() => RandomStringPicker.GetRandomStrings(null, 3));
    }

    [Fact]
    public void SymbolImageIsA16By16Bitmap()
    {
        Assert.Equal(new System.Drawing.Size(16, 16), ImageResources.Image.Size);
    }
}
