/*
 * Drives Form1 through its private members to check the start-up pass, saving settings, the feed
 * pass, the update check and the log size check. NewForm rebuilds the settings file, builds the
 * form, waits until the start-up connection check has finished and keeps what was sent to Growl so
 * far. Each test then calls a private method by name with Call and compares the Growl lines
 * collected afterwards. Dispose stops the form's clockTimer before disposing it, so the timer
 * raises no more events once a test ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FacebookGrowler.Tests
{
    /// <summary>
    /// Form1 as Program.Main starts it, with no saved token, so that its first pass only reports
    /// the missing login.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        Form1 form;
        /// <summary>
        /// Growl lines the form sent while starting, captured once by NewForm.
        /// </summary>
        List<string> started;

        /// <summary>
        /// keysAndValues alternate key and value, as StandIns.Reset reads them.
        /// </summary>
        void NewForm(params string[] keysAndValues)
        {
            StandIns.Reset(keysAndValues);
            form = new Form1();
            // Until pumps window messages and polls every 50 ms, up to 200 times, then asserts.
            // The label leaving its checking text marks the end of the start-up connection check.
            StandIns.Until(() => Find<Label>("lblFacebookConnected").Text != "Checking connection status...");
            // Growled sends a marker and returns only the lines before it, so started holds just
            // the start-up output.
            started = StandIns.Growled();
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested containers as well; [0] throws if no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        void Call(string method)
        {
            // Finds only a non-public instance method with no parameters; a missing name gives
            // null and a NullReferenceException.
            typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(form, null);
        }

        public void Dispose()
        {
            ((System.Timers.Timer)typeof(Form1).GetField("clockTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Stop();
            form.Dispose();
        }

        [Fact]
        public void StartLoadsTheSettingsRegistersAndShowsTheMissingLogin()
        {
            // The empty token keeps the session logged out, and turning update checks off keeps an
            // update notice out of started.
            NewForm("accessToken", "", "IncludeTimeInGrowlTitle", "True", "Pokes", "False", "CheckServerForApplicationUpdates", "False");
            Assert.True(Find<CheckBox>("cbIncludeTime").Checked);
            Assert.False(Find<CheckBox>("cbPokes").Checked);
            // The news feed setting was not passed here, so its checked state comes from the
            // defaults of the new settings file.
            Assert.True(Find<CheckBox>("cbNewsFeed").Checked);
            Assert.Equal(StandIns.GrowlPort.ToString(), Find<TextBox>("txtServerPort").Text);
            Assert.False(Find<Button>("button2").Enabled);
            // Registration is a single line naming seven notification types in this order.
            Assert.Equal(new[] { "REGISTER Facebook Growler: Facebook News Feed Posting, Facebook Message, Facebook Wall Post, Application Update, Facebook Notifications, Friend Request, Facebook Pokes" }, started);
            Assert.Equal(Color.Red, Find<Label>("lblFacebookConnected").ForeColor);
            Assert.Contains("Not logged in", Find<Label>("lblFacebookConnected").Text);
            Assert.Equal("Login", Find<Button>("btnLoginLogout").Text);
        }

        [Fact]
        public void SaveWritesTheStartupShortcutOnlyWithAutoStart()
        {
            NewForm("accessToken", "", "CheckServerForApplicationUpdates", "False");
            string shortcut = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Facebook Growler.lnk";
            Find<CheckBox>("cbAutoStart").Checked = true;
            Call("SaveFormSettings");
            // The shortcut is read as text, and the test expects it to contain a Description line.
            Assert.Contains("Description=Facebook Growler", File.ReadAllText(shortcut));
            Assert.Equal("True", Settings.GetSetting("AutoStart"));

            Find<CheckBox>("cbAutoStart").Checked = false;
            // Saving again with AutoStart off must remove the shortcut file.
            Call("SaveFormSettings");
            Assert.False(File.Exists(shortcut));
        }

        [Fact]
        public void PassRunsOnlyTheCheckedFeeds()
        {
            NewForm("accessToken", "", "CheckServerForApplicationUpdates", "False");
            // Only wall posts are switched off; the news feed keeps its default, so only the home
            // posting should be announced.
            Settings.SaveSettings(new Dictionary<string, string> { { "WallPosts", "False" } });
            // NewId keeps each post id unique across tests.
            StandIns.Graph("me/feed.json", "{'data': [{'id': '" + StandIns.NewId() + "', 'type': 'status', 'from': {'id': '200', 'name': 'Ann Smith'}, 'message': 'On the wall'}]}");
            StandIns.Graph("me/home.json", "{'data': [{'id': '" + StandIns.NewId() + "', 'type': 'status', 'from': {'id': '300', 'name': 'Dora Lee'}, 'message': 'In the feed'}]}");
            // NewForm left the session without a token, so one is set here for the pass.
            FacebookSession._accessToken = StandIns.TOKEN;
            Call("GetAllData");
            string growled = string.Join("\n", StandIns.Growled());
            Assert.Contains("NOTIFY Facebook News Feed Posting | Dora Lee | In the feed", growled);
            Assert.DoesNotContain("On the wall", growled);
        }

        [Fact]
        public void UpdateCheckAnnouncesAnotherBuildDate()
        {
            NewForm("accessToken", "", "CheckServerForApplicationUpdates", "False");
            StandIns.Graph("updates.example/app_updates.php", "<appdata><latest_version>1.0.1</latest_version><build_date>20120115</build_date><url>http://updates.example/FacebookGrowler.zip</url></appdata>");
            Call("CheckForAppUpdates");
            Assert.Equal(new[] { "NOTIFY Application Update | FacebookGrowler Update Available | There is an update to the FacebookGrowler application.  Please check http://updates.example/FacebookGrowler.zip for details. | icon:  | callback: http://updates.example/FacebookGrowler.zip" }, StandIns.Growled());
        }

        [Fact]
        public void LogOverFiveMillionBytesIsAnnouncedWithItsSize()
        {
            NewForm("accessToken", "", "CheckServerForApplicationUpdates", "False");
            // 5000001 bytes is one past 5,000,000; 5000001 / 1048576 ≈ 4.768, which the message
            // shows as 4.77MB.
            File.WriteAllBytes(Path.Combine(StandIns.AppFolder, "FacebookGrowlerLog.txt"), new byte[5000001]);
            Call("CheckLogFileSize");
            Assert.Equal(new[] { "NOTIFY Application Update | Log file size is growing | Logging is enabled and the log file size is currently 4.77MB.\\nThe log file is located at " + StandIns.ConfigFolder + @"\FacebookGrowler\FacebookGrowlerLog.txt" + ".\\nClick here to open the logfile folder. | icon:  | callback: file:////" + StandIns.AppFolder }, StandIns.Growled());
        }
    }
}
