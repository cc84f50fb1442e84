/*
 * Drives the app's account screens through a scripted phone and checks the text each screen
 * prints: registration, log-in, forgotten password, profile and settings. Phones clears the app's
 * static log-in and theme before every start. It reaches the in-process server's Store to change
 * or read server data, and can point the shared web-service address at an unreachable one for a
 * set of commands. Tests that restart the app reuse one home directory, so the second phone finds
 * what the first one stored; the other tests get a fresh temporary directory.
 */
extern alias server;
using Microsoft.Extensions.DependencyInjection;
using MonkeyCache.FileStore;
using ZalvaZo.Host;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.LogIn;
using ZalvaZo.Portable.Utility;
using Store = server::ZalvaZo.Server.Store;

namespace ZalvaZo.Tests;

/// <summary>
/// Extension helpers on Phone that the account and Leitner tests share.
/// </summary>
static class Phones
{
    /// <summary>
    /// The e-mail LogIn uses by default, and the one the tests expect the server's demo account to
    /// show.
    /// </summary>
    public const string Demo = "demo@zalvazo.example";

    /// <summary>Starts the app as a new process would: nobody logged in, the first theme (the app keeps both in statics).</summary>
    public static Phone Start(string home = null)
    {
        (ClsLoginedUser.UserName, ClsLoginedUser.UserToken, ClsLoginedUser.Id, ClsUtil.MyThemeId) = (null, null, 0, "1");
        // With no home given, each phone starts on an empty temporary directory. Passing an
        // earlier home restarts the app over what it stored there.
        return new Phone(home: home ?? Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>
    /// Resolves the server's Store from the server's services, so tests can edit users, versions
    /// and invoices directly and read back what was saved.
    /// </summary>
    public static Store Store(this Phone phone) => phone.Server.Services.GetRequiredService<Store>();

    /// <summary>Logs in on the User tab and waits for the app's answer.</summary>
    public static string LogIn(this Phone phone, string email = Demo, string pass = "demo123")
    {
        // The tab must be opened before its fields are typed. Concatenating every Run keeps all
        // the printed output in one string.
        var screen = phone.Run("tab Login") + phone.Run("type UserName " + email) + phone.Run("type Pass " + pass) + phone.Run("tap Login");
        // Polls with up to 50 "wait 100" commands and stops at the first alert; if no alert
        // appears, the screen is returned without one.
        for (var i = 0; i < 50 && !screen.Contains("[alert]"); i++) screen += phone.Run("wait 100");
        return screen;
    }

    /// <summary>Runs the commands while the app's web service can't be reached, though the phone is online.</summary>
    public static string Unreachable(this Phone phone, params string[] commands)
    {
        // The address is static and shared, so it is saved here and restored below.
        var server = FetchData.BaseAllAddress;
        FetchData.BaseAllAddress = "http://127.0.0.1:9/api/";
        // Commands run in order. The finally block restores the address even if a command throws;
        // otherwise later steps and tests could not reach the server.
        try { return string.Concat(commands.Select(phone.Run)); }
        finally { FetchData.BaseAllAddress = server; }
    }
}

/// <summary>Register, log in, forgotten password, the user's profile and the settings, on the host's phone.</summary>
[Collection("Phone")]
public class AccountTests
{
    /// <summary>
    /// The first tap uses an empty name, a malformed e-mail and a short, unconfirmed password, and
    /// expects every message at once. The filled form is then tapped offline, which must alert
    /// without crashing, and then online. Log-in with the e-mail in lower case must still succeed.
    /// </summary>
    [Fact]
    public void RegisterShowsThePagesChecksThenCreatesTheUser()
    {
        using var phone = Phones.Start();
        phone.Run("tab New Registration");
        phone.Run("type UserEmail not-a-mail");
        phone.Run("type UserPass1 abc");
        var bad = phone.Run("tap register");
        foreach (var fields in new[] { "UserName Jo", "UserFamily Doe", "UserEmail Jo@Test.example", "UserPass1 secret1", "UserPass2 secret1" })
            phone.Run("type " + fields);
        // The form keeps its values between taps, so the same entries are sent offline and then
        // online.
        var offline = phone.Unreachable("tap register");
        var good = phone.Run("tap register");

        Assert.Contains("Your Email address Is Not Valid", bad);
        Assert.Contains("Your Password and Re-password is Not Equal", bad);
        Assert.Contains("Your Password lenght is less than 6", bad);
        Assert.Contains("Your Name In Not Valid", bad);
        Assert.Contains("[alert] registeration Problem", offline);
        Assert.DoesNotContain("[crash]", offline);
        Assert.Contains("[alert] registeration ok", good);
        Assert.Contains("your are Login Now", phone.LogIn("jo@test.example", "secret1"));
    }

    /// <summary>
    /// The first phone is disposed by hand rather than with using, because a second phone starts on
    /// the same home. Start clears the static log-in, so the second phone can only be logged in by
    /// what the first one stored.
    /// </summary>
    [Fact]
    public void LogInIsGatedThenShowsTheServersNoticeThenLogsInAgainByItselfOnTheNextStart()
    {
        var home = Directory.CreateTempSubdirectory().FullName;
        var phone = Phones.Start(home);
        // Before log-in, the Setting tab shows the Login page.
        var gate = phone.Run("tab Setting") + phone.Run("show");
        var wrong = phone.LogIn(pass: "wrong1") + phone.Run("show");
        var right = phone.LogIn() + phone.Run("show");
        phone.Dispose();
        using var next = Phones.Start(home);
        // The wait gives the restarted app time to log in on its own before the tab is read.
        var start = next.Run("wait 300") + next.Run("tab Login") + next.Run("show");

        Assert.Contains("*Login*", gate);
        Assert.Contains("[alert] Notice2: The e-mail or the password is wrong.", wrong);
        // After a wrong try the password field is shown empty.
        Assert.Contains("[Pass] = \n", wrong);
        Assert.Contains("your are Login Now", right);
        Assert.Contains("*Home*", right);
        Assert.Contains("your are Login Now", start);
        Assert.Contains("You Are Login as " + Phones.Demo, start);
    }

    [Fact]
    public void LogInErrorCodesOneOpensTheNewVersionPageAndTwoHundredWarnsButLogsIn()
    {
        using var phone = Phones.Start();
        // With LowestVersion at 3.40, the log-in is expected to show Notice1, open the new-version
        // page and leave no token.
        phone.Store().Version["LowestVersion"] = "3.40";
        var old = phone.LogIn() + phone.Run("show");
        // The token is read before going back, right after the refused log-in.
        var token = ClsLoginedUser.UserToken;
        phone.Run("back");
        // The lowest version is lowered again so that only the inactive account affects the next
        // log-in.
        phone.Store().Version["LowestVersion"] = "3.0";
        // An inactive account is added straight to the store. Its log-in must warn but still
        // succeed.
        phone.Store().Users.Add(new() { Id = 2, UserEmail = "new@test.example", UserPassWord = "secret1", UserIsActive = false });
        var inactive = phone.LogIn("new@test.example", "secret1");

        Assert.Contains("[alert] Notice1: This version of the app is no longer served", old);
        Assert.Contains("== NewVersionDownload ==", old);
        Assert.Null(token);
        Assert.Contains("[alert] Attention: Your Account Is not activated", inactive);
        Assert.Contains("your are Login Now", inactive);
    }

    /// <summary>
    /// A known and an unknown e-mail must get different answers. The second tap reuses the same
    /// page with the field retyped.
    /// </summary>
    [Fact]
    public void ForgetPasswordSendsTheTypedEmail()
    {
        using var phone = Phones.Start();
        phone.Run("tab Forget Password");
        phone.Run("type UserEmail " + Phones.Demo);
        var known = phone.Run("tap Send");
        phone.Run("type UserEmail nobody@test.example");

        Assert.Contains("Your request was sent", known);
        Assert.Contains("No account has this e-mail.", phone.Run("tap Send"));
    }

    /// <summary>
    /// The profile page must show the server's values. A too-short name and mobile must both be
    /// refused, each with its own message, while valid ones reach the server. With the server's
    /// name removed, the page must flag the name instead of crashing. Saving while offline must not
    /// report success, and must keep the typed name on screen and the server unchanged.
    /// </summary>
    [Fact]
    public void ProfileShowsTheServersProfileAndSavesOnlyWhatChkAllPasses()
    {
        using var phone = Phones.Start();
        phone.LogIn();
        phone.Run("tab Setting");
        var shown = phone.Run("tap اطلاعات کاربر") + phone.Run("show");
        phone.Run("type Your Name Al");
        phone.Run("type Your Mobile 123");
        var bad = phone.Run("tap Save");
        phone.Run("type Your Name Alice");
        phone.Run("type Your Mobile 09121234567");
        var good = phone.Run("tap Save");
        // Users[0] is the demo account that is logged in here.
        var saved = (phone.Store().Users[0].UserName, phone.Store().Users[0].UserMobile);
        // Clears the name on the server so the reopened page receives a profile without one.
        phone.Store().Users[0].UserName = null;
        var nameless = phone.Run("tap اطلاعات کاربر") + phone.Run("tap Save");
        phone.Run("type Your Name Bob");
        var offline = phone.Unreachable("tap Save", "show");

        Assert.Contains("[Your Name] = Demo", shown);
        Assert.Contains("[Your Family] = Learner", shown);
        Assert.Contains("شماره موبایل", bad);
        Assert.Contains("نام را تصحیح کنید", bad);
        Assert.Contains("اطلاعات بروز رسانی گردید", good);
        Assert.Equal(("Alice", "09121234567"), saved);
        Assert.Contains("نام را تصحیح کنید", nameless);
        Assert.DoesNotContain("اطلاعات بروز رسانی گردید", offline);
        Assert.Contains("[Your Name] = Bob", offline);
        Assert.Null(phone.Store().Users[0].UserName);
        Assert.DoesNotContain("[crash]", nameless + offline);
    }

    /// <summary>
    /// After the theme tap, the Setting page must show the other theme, and so must a restart on
    /// the same home. The assertion also checks that the dark dictionary is among the application's
    /// merged resources, not only that the label changed.
    /// </summary>
    [Fact]
    public void TheThemeChosenInSettingsIsStillChosenAfterARestart()
    {
        var home = Directory.CreateTempSubdirectory().FullName;
        var phone = Phones.Start(home);
        phone.LogIn();
        phone.Run("tab Setting");
        var dark = phone.Run("tap ظاهر") + phone.Run("show");
        phone.Dispose();
        using var next = Phones.Start(home);
        var start = next.Run("wait 300") + next.Run("tab Setting") + next.Run("show");

        Assert.Contains("ظاهر تیره", dark);
        Assert.Contains("ظاهر تیره", start);
        Assert.Contains(((Microsoft.Maui.Controls.Application)next.Application).Resources.MergedDictionaries, d => d is ZalvaZo.Portable.Themes.dark);
    }

    [Fact]
    public void SettingsClearTheCacheAndDownloadTheNewVersionThroughTheFileSaver()
    {
        var home = Directory.CreateTempSubdirectory().FullName;
        using var phone = Phones.Start(home);
        phone.LogIn();
        phone.Run("tab Setting");
        // The entry lasts a day, so only the clear can make it expired.
        Barrel.Current.Add("cached", "reply", TimeSpan.FromDays(1));
        var cleared = phone.Run("tap پاک کردن کش");
        var version = phone.Run("tap دانلود نسخه جدید") + phone.Run("show");
        var download = phone.Run("tap Download");

        Assert.Contains("[toast] Cache is Cleared", cleared);
        Assert.True(Barrel.Current.IsExpired("cached"));
        // The version page shows the server's last version, 3.32.
        Assert.Contains("Last Version :\n3.32", version);
        // The download is written under the phone's home Download folder, which the alert and the
        // file check both use.
        Assert.Contains("[alert] Note: File saved at: " + Path.Combine(home, "Download", "BrareDor.ir.apk"), download);
        Assert.True(File.Exists(Path.Combine(home, "Download", "BrareDor.ir.apk")));
    }
}
