using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using Microsoft.Win32;
using RalroRa;
using RalroRa.Utils;
using Xunit;

public class ConnectivityTests
{
    private const string LicenseKey = @"SOFTWARE\RalleTo\License";

    /// <summary>
    /// Starts every test with an empty License key, and with the proxy, through which every probe
    /// goes, on a closed port of this machine: no test reaches past it.
    /// </summary>
    public ConnectivityTests()
    {
        Registry.LocalMachine.DeleteSubKeyTree(LicenseKey, false);
        Registry.LocalMachine.CreateSubKey(LicenseKey).Dispose();

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        SetProxy(((IPEndPoint)listener.LocalEndpoint).Port);
        listener.Stop();
    }

    private static void SetProxy(int port)
    {
        Registry.SetValue(RegistryPath.ProxyKey, RegistryKeyName.Host, "127.0.0.1");
        Registry.SetValue(RegistryPath.ProxyKey, RegistryKeyName.Port, port);
    }

    private static void Write(string name, string value, bool updateRecord = true)
    {
        Registry.SetValue(RegistryPath.License, name, value);
        if (updateRecord)
        {
            RegistryIntegrity.Update();
        }
    }

    private static string Read(string name) => Registry.GetValue(RegistryPath.License, name, null) as string;

    private static string DaysAgo(double days) => DateTime.UtcNow.AddDays(-days).ToString("O");

    [Fact]
    public void RecordTellsAValueChangedWithoutUpdate()
    {
        Registry.LocalMachine.DeleteSubKeyTree(LicenseKey);
        Assert.True(RegistryIntegrity.IsValid());

        Write(RegistryKeyName.HardwareId, "a", updateRecord: false);
        Assert.False(RegistryIntegrity.IsValid());

        RegistryIntegrity.Update();
        Assert.True(RegistryIntegrity.IsValid());

        Write(RegistryKeyName.HardwareId, "b", updateRecord: false);
        Assert.False(RegistryIntegrity.IsValid());
    }

    [Fact]
    public void ConnectivityLostMoreThanFiveDaysAgoIsLost()
    {
        Write(RegistryKeyName.LostConnectivityOn, DaysAgo(6));
        Assert.True(ConnectivityHelper.HasLostConnectivity());
    }

    [Fact]
    public void ConnectivityLostLessThanFiveDaysAgoIsTolerated()
    {
        Write(RegistryKeyName.LostConnectivityOn, DaysAgo(4));
        Assert.False(ConnectivityHelper.HasLostConnectivity());
    }

    [Fact]
    public void ABrokenRecordIsLostConnectivity()
    {
        Write(RegistryKeyName.LostConnectivityOn, DaysAgo(1), updateRecord: false);
        Assert.True(ConnectivityHelper.HasLostConnectivity());
    }

    [Fact]
    public async Task CheckIsSkippedWithinThreeDaysOfTheLastOne()
    {
        string lastCheck = DaysAgo(2);
        Write(RegistryKeyName.LatestConnectivityCheckOn, lastCheck);

        await ConnectivityHelper.CheckConnectivityAsync("Remote");

        Assert.Equal(lastCheck, Read(RegistryKeyName.LatestConnectivityCheckOn));
        Assert.Null(Read(RegistryKeyName.LostConnectivityOn));
    }

    [Fact]
    public async Task CheckIsSkippedForAModelInOfflineMode()
    {
        Registry.SetValue(RegistryPath.License + @"\Security", RegistryKeyName.Offline, 1);

        await ConnectivityHelper.CheckConnectivityAsync("Security");

        Assert.Null(Read(RegistryKeyName.LatestConnectivityCheckOn));
    }

    [Fact]
    public async Task CheckIsSkippedForAutomation()
    {
        await ConnectivityHelper.CheckConnectivityAsync("Automation");

        Assert.Null(Read(RegistryKeyName.LatestConnectivityCheckOn));
    }

    [Fact]
    public async Task LossIsRecordedWhenEveryProbeFails()
    {
        await ConnectivityHelper.CheckConnectivityAsync("Remote");

        Assert.NotNull(Read(RegistryKeyName.LatestConnectivityCheckOn));
        Assert.NotNull(Read(RegistryKeyName.LostConnectivityOn));
        Assert.True(RegistryIntegrity.IsValid());
    }

    [Fact]
    public async Task LossIsClearedWhenAProbeAnswers()
    {
        Write(RegistryKeyName.LostConnectivityOn, DaysAgo(1));
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        SetProxy(((IPEndPoint)proxy.LocalEndpoint).Port);
        _ = AnswerEveryRequestAsync(proxy);
        try
        {
            await ConnectivityHelper.CheckConnectivityAsync("Remote");
        }
        finally
        {
            proxy.Stop();
        }

        Assert.Null(Read(RegistryKeyName.LostConnectivityOn));
        Assert.True(RegistryIntegrity.IsValid());
    }

    /// <summary>
    /// Answers each request with 200 OK until the listener is stopped.
    /// </summary>
    private static async Task AnswerEveryRequestAsync(TcpListener listener)
    {
        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
        try
        {
            while (true)
            {
                using TcpClient client = await listener.AcceptTcpClientAsync();
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync()))
                {
                }

                await stream.WriteAsync(answer, 0, answer.Length);
            }
        }
        catch (Exception)
        {
            // The listener was stopped.
        }
    }
}
