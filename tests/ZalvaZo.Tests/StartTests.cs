using ZalvaZo.Host;

namespace ZalvaZo.Tests;

/// <summary>Tests that run the app on the host's phone; one phone at a time, since the app's state is static.</summary>
[CollectionDefinition("Phone", DisableParallelization = true)]
public class PhoneCollection
{
    /// <summary>The phones' server stand-in listens on a free port, so test runs side by side don't collide.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void PickPort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        Environment.SetEnvironmentVariable("ZALVAZO_PORT", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port.ToString());
        listener.Stop();
    }
}

/// <summary>The app as the host starts it: MauiProgram, App, AppShell and the main menu.</summary>
[Collection("Phone")]
public class StartTests
{
    static readonly string[] Sections = ["Listening", "Reading", "Speaking", "Vocabulary", "Grammar", "Writing", "Series-Film", "Test", "Podcast And Radio"];

    [Fact]
    public void StartsOnTheMainMenuWithTheServersItemsInEachSection()
    {
        using var phone = new Phone(home: Directory.CreateTempSubdirectory().FullName);
        var screen = phone.Run("show");
        Assert.Contains("*Home*", screen);
        foreach (var section in Sections) Assert.Contains(section, screen);
        Assert.Contains("  1. ", screen);
        Assert.DoesNotContain("[crash]", screen);
    }

    [Fact]
    public void WithNoServerTheAppsNoInternetAlertShowsAndNothingCrashes()
    {
        using var phone = new Phone("http://127.0.0.1:9/api/", Directory.CreateTempSubdirectory().FullName);
        var screen = phone.Run("show");
        foreach (var section in Sections) Assert.Contains(section, screen);
        screen += phone.Run("type Search story");
        var menu = phone.Run("tab Menu");
        Assert.Contains("[alert] No Internet: Your Internet Connection Faild!", menu);
        Assert.DoesNotContain("[crash]", screen + menu);
    }

    [Fact]
    public void OfflineTheEBooksOpenEmptyAndASearchFindsNothingWithoutCrashing()
    {
        using var phone = new Phone(home: Directory.CreateTempSubdirectory().FullName);
        phone.Run("wait 300");
        phone.Server.StopAsync().GetAwaiter().GetResult();
        var screen = phone.Run("tap Graded E-Books") + phone.Run("type Search market") + phone.Run("show");
        Assert.Contains("[Search] = market", screen);
        Assert.DoesNotContain("[crash]", screen);
    }
}
