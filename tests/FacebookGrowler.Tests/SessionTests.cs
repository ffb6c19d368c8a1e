/*
 * Checks Settings, FacebookSession and Growler on their own, without a form. Each test first
 * resets the settings file, then reads results through Settings.GetSetting, the
 * UpdateConnectedText event or the lines returned by StandIns.Growled. The tests share the
 * settings file, the static session token and the collected Growl output, so the assembly runs
 * them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace FacebookGrowler.Tests
{
    /// <summary>
    /// Settings, FacebookSession and Growler as the program joins them.
    /// </summary>
    public class SessionTests
    {
        [Fact]
        public void NewSettingsFileHoldsTheDefaultsAndSaveKeepsOtherKeys()
        {
            // With the file gone, lookups return null until it is created again.
            File.Delete(Path.Combine(StandIns.AppFolder, "Settings.xml"));
            Assert.Null(Settings.GetSetting("LoggingEnabled"));
            Settings.GetOrCreateSettingsFile();
            Assert.Equal("Facebook Growler", Settings.GetSetting("AppName"));
            Assert.Equal("localhost", Settings.GetSetting("ServerAddress"));
            Assert.Equal("23053", Settings.GetSetting("ServerPort"));
            Assert.Equal("", Settings.GetSetting("accessToken"));
            Assert.True(Convert.ToBoolean(Settings.GetSetting("CheckServerForApplicationUpdates")));
            Assert.False(Convert.ToBoolean(Settings.GetSetting("GrowlFbNotificationsOnStartup")));
            Assert.Null(Settings.GetSetting("NoSuchSetting"));

            // Only accessToken is passed; AppName staying afterwards shows that SaveSettings keeps
            // other keys.
            Settings.SaveSettings(new Dictionary<string, string> { { "accessToken", "saved" } });
            Assert.Equal("saved", Settings.GetSetting("accessToken"));
            Assert.Equal("Facebook Growler", Settings.GetSetting("AppName"));
        }

        [Fact]
        public void ConnectedReportsEachOutcome()
        {
            StandIns.Reset();
            FacebookSession.UpdateConnectionTextEventArgs last = null;
            // The handler keeps only the latest event arguments, so each assertion checks the
            // Connected call just before it.
            EventHandler handler = (s, e) => last = (FacebookSession.UpdateConnectionTextEventArgs)e;
            FacebookSession.UpdateConnectedText += handler;
            string graph = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL");
            try
            {
                // The graph server answers me.json with the name Sam Sample.
                Assert.True(FacebookSession.Connected());
                Assert.Equal("Connected to Facebook as Sam Sample", last.text);

                FacebookSession._accessToken = "";
                Assert.False(FacebookSession.Connected());
                Assert.False(last.hasToken);

                FacebookSession._accessToken = "refused";
                Assert.False(FacebookSession.Connected());
                Assert.True(last.authenticationError);

                FacebookSession._accessToken = StandIns.TOKEN;
                // FreePort returns a port it has just released, so nothing listens there: a
                // network error, with the token still present and no authentication error.
                Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", "http://127.0.0.1:" + StandIns.FreePort() + "/");
                Assert.False(FacebookSession.Connected());
                Assert.True(last.networkError && last.hasToken && !last.authenticationError);
            }
            finally
            {
                // Restoring the URL and removing the handler from the static event keeps later
                // tests unaffected, even when an assertion fails.
                Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", graph);
                FacebookSession.UpdateConnectedText -= handler;
            }
        }

        [Fact]
        public void LoginSavesTheTokenOnOkAndKeepsItOnCancel()
        {
            StandIns.Reset("accessToken", "");
            // A background thread waits for the login dialog, types the token and clicks OK while
            // Login runs on this thread.
            StandIns.AnswerLoginDialog(StandIns.TOKEN);
            FacebookSession.Login();
            Assert.Equal(StandIns.TOKEN, FacebookSession._accessToken);
            Assert.Equal(StandIns.TOKEN, Settings.GetSetting("accessToken"));

            // A null answer closes the dialog, and the saved token must stay unchanged.
            StandIns.AnswerLoginDialog(null);
            FacebookSession.Login();
            Assert.Equal(StandIns.TOKEN, Settings.GetSetting("accessToken"));
        }

        [Fact]
        public void SendGrowlSendsACallbackOnlyWithALink()
        {
            StandIns.Reset();
            Growler.SendGrowl(new Growler.GrowlMessagePackage { title = "With", link = "http://example.com/", notificationType = FacebookNotificationType.APP_UPDATE });
            Growler.SendGrowl(new Growler.GrowlMessagePackage { title = "Without", notificationType = FacebookNotificationType.APP_UPDATE });
            Assert.Equal(new[] {
                "NOTIFY Application Update | With |  | icon:  | callback: http://example.com/",
                "NOTIFY Application Update | Without |  | icon:  | callback: " }, StandIns.Growled());
        }

        [Fact]
        public void GrowlThatIsNotRunningStopsNothing()
        {
            StandIns.Reset();
            // The saved port has no listener; the test passes as long as neither call throws.
            Settings.SaveSettings(new Dictionary<string, string> { { "ServerPort", StandIns.FreePort().ToString() } });
            Growler.RegisterGrowl();
            Growler.SendGrowl(new Growler.GrowlMessagePackage { title = "Nobody listens", notificationType = FacebookNotificationType.APP_UPDATE });
        }

        [Fact]
        public void FileSizeFormatUsesBinaryUnitsAboveStrictLimits()
        {
            // 1536 / 1024 = 1.50kB; 1024 is not above the limit and stays in bytes; 5000000 /
            // 1048576 ≈ 4.77, shown as 5MB with fs0; 1073741825 is just over 1024³, shown as
            // 1.0GB. Values without fs, or that are not numbers, pass through unchanged.
            Assert.Equal("1.50kB|1,024.00 B|5MB|1.0GB|7|text", String.Format(new Form1.FileSizeFormatProvider(), "{0:fs}|{1:fs}|{2:fs0}|{3:fs1}|{4}|{5:fs}", 1536, 1024, 5000000, 1073741825L, 7, "text"));
        }
    }
}
