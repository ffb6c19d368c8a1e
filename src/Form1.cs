/*
 * Runs the settings window and tray icon of a program that polls Facebook and turns what it finds
 * into Growl notifications. The constructor loads stored settings into the controls, starts one
 * background fetch, and sets up three System.Timers.Timer objects: a poll of about one minute that
 * calls GetAllData, a two-hour log size check, and an optional two-hour update check. Their
 * Elapsed events run on thread-pool threads, so connection-status events are marshalled back to
 * the UI thread before they touch controls. Changing any control only enables the Save button.
 * Saving collects the controls into a dictionary for Settings.SaveSettings and then reloads the
 * controls from what was stored. Closing the window by hand hides it, so polling goes on until
 * Exit is chosen from the tray menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Facebook;
using FacebookGrowler.Properties;
using WshShortcut = IWshRuntimeLibrary.WshShortcut;

namespace FacebookGrowler
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static timer that is configured and started only when update checking is enabled at
        /// startup; after that it calls CheckForAppUpdates every two hours.
        /// </summary>
        public static System.Timers.Timer appUpdateTimer = new System.Timers.Timer();
        /// <summary>
        /// Poll timer whose Elapsed handler runs GetAllData on a thread-pool thread, not on the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer clockTimer = new System.Timers.Timer();
        /// <summary>
        /// Static so SaveFormSettings can start or stop it when the logging checkbox changes; its
        /// handler is attached in the constructor whether or not logging is on.
        /// </summary>
        public static System.Timers.Timer logSizeCheckTimer = new System.Timers.Timer();
        
        public const string UPDATE_CHECKER_URL = "http://updates.example/app_updates.php";
        /// <summary>
        /// Shown in lblVersion and written to the log at startup; the update check compares
        /// BUILD_DATE, not this value.
        /// </summary>
        public readonly string VERSION = Application.ProductVersion;
        /// <summary>
        /// Compared for inequality with the build_date value returned by the update server.
        /// </summary>
        public const int BUILD_DATE = 20111229;


        public Form1()
        {
            Logging.Log("Starting up Facebook Growler version " + VERSION);
            // Subscribed first so that status changes raised during the initial fetch below reach
            // the status label.
            FacebookSession.UpdateConnectedText += FacebookSession_UpdateConnectedText;
            
            InitializeComponent();
            
            // The settings file must exist before any GetSetting call; the stored token is then
            // copied into FacebookSession so the first fetch can use it.
            Settings.GetOrCreateSettingsFile();
            FacebookSession._accessToken = Settings.GetSetting("accessToken");
            
            // Filling the controls fires their CheckedChanged and TextChanged handlers, each of
            // which enables Save, so Save is disabled again right after to show that nothing is
            // unsaved.
            SetFormElements();
            button2.Enabled = false;
            // Must be set before the fetch thread starts; GetAllData passes it to every fetcher
            // and clears it when it finishes.
            isInitialLoading = true;

            // The first fetch runs on its own thread so the window does not wait on the network
            // before it appears.
            System.Threading.Thread getAllDataThread = new System.Threading.Thread(GetAllData);
            getAllDataThread.Start();

            // AutoReset keeps its default of true, so the poll repeats until the timer is stopped.
            clockTimer.Interval = 61001; // A little over one minute
            clockTimer.Elapsed += new System.Timers.ElapsedEventHandler(clockTimer_Elapsed);
            clockTimer.Enabled = true;
            clockTimer.Start();

            // 60 * 1000 * 120 = 7,200,000 ms. The timer is started below only when logging is on,
            // or later by SaveFormSettings.
            logSizeCheckTimer.Interval = (60 * 1000 * 120); // 2 hours
            logSizeCheckTimer.AutoReset = true;
            logSizeCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(logSizeCheckTimer_Elapsed);
            
            this.Icon = FacebookGrowler.Properties.Resources.FacebookGrowlerIcon1;
            // Convert.ToBoolean returns false for a null setting, so a missing key counts as off.
            // Hiding and leaving the taskbar keeps only the tray icon, from which the window can
            // be restored.
            if (Convert.ToBoolean(Settings.GetSetting("StartMinimized"))) // Start up minimized
            {
                this.WindowState = FormWindowState.Minimized;
                this.ShowInTaskbar = false;
                this.Hide();
            }
            if (Convert.ToBoolean(Settings.GetSetting("LoggingEnabled")))
            {
                logSizeCheckTimer.Start();
                // Checks once right away instead of waiting two hours for the first tick.
                CheckLogFileSize();
            }
            FacebookGrowler.Growler.RegisterGrowl();
            if (Convert.ToBoolean(Settings.GetSetting("CheckServerForApplicationUpdates")))
            {
                // An immediate check on its own thread, then one every two hours from the timer.
                System.Threading.Thread checkAppUpdateThread = new System.Threading.Thread(CheckForAppUpdates);
                checkAppUpdateThread.Start();
                appUpdateTimer.Interval = (60 * 1000 * 120); // 2 hours
                appUpdateTimer.AutoReset = true;
                appUpdateTimer.Elapsed += new System.Timers.ElapsedEventHandler(appUpdateTimer_Elapsed);
                appUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Called from GetAllData when there is no access token; stores what
        /// FacebookSession.Connected reports.
        /// </summary>
        private void CheckConnected()
        {
            isConnected = FacebookSession.Connected();
        }

        /// <summary>
        /// Set by the status handler and after login; decides whether btnLoginLogout starts a login
        /// or opens the application settings page.
        /// </summary>
        bool isConnected = false; // Start out thinking we're logged out, and then see what the Facebook API tells us

        /// <summary>
        /// Status events can come from fetch or timer threads, so the handler re-invokes itself on
        /// the UI thread and returns. An authentication error, a network error or a missing token
        /// each give red text and a Login button; otherwise the text is black and the button reads
        /// Logout.
        /// </summary>
        void FacebookSession_UpdateConnectedText(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    FacebookSession_UpdateConnectedText(sender, e);
                });
                return;
            }
            lblFacebookConnected.Text = ((FacebookSession.UpdateConnectionTextEventArgs)e).text;
            if (((FacebookSession.UpdateConnectionTextEventArgs)e).authenticationError
                || ((FacebookSession.UpdateConnectionTextEventArgs)e).networkError
                || !((FacebookSession.UpdateConnectionTextEventArgs)e).hasToken)
            {
                lblFacebookConnected.ForeColor = Color.Red;
                btnLoginLogout.Text = "Login";
                isConnected = false;
                // A network error alone disables the button, but a missing token re-enables it
                // just below: networkError true with hasToken false ends with an enabled Login
                // button.
                if (((FacebookSession.UpdateConnectionTextEventArgs)e).networkError)
                    btnLoginLogout.Enabled = false;
                else
                    btnLoginLogout.Enabled = true;

                if (!((FacebookSession.UpdateConnectionTextEventArgs)e).hasToken)
                {
                    btnLoginLogout.Enabled = true;
                    btnLoginLogout.Text = "Login";
                }
            }
            else
            {
                lblFacebookConnected.ForeColor = Color.Black;
                btnLoginLogout.Text = "Logout";
                btnLoginLogout.Enabled = true;
                isConnected = true;
            }
        }

        /// <summary>
        /// Pushes every stored setting into its control; called at startup and after each save so
        /// the controls show what was actually stored. Boolean keys that are unset come up
        /// unchecked.
        /// </summary>
        private void SetFormElements()
        {
            cbCheckUpdates.Checked = Convert.ToBoolean(Settings.GetSetting("CheckServerForApplicationUpdates"));
            cbEvents.Checked = Convert.ToBoolean(Settings.GetSetting("Events"));
            cbIncludeTime.Checked = Convert.ToBoolean(Settings.GetSetting("IncludeTimeInGrowlTitle"));
            cbLoggingEnabled.Checked = Convert.ToBoolean(Settings.GetSetting("LoggingEnabled"));
            cbNotifications.Checked = Convert.ToBoolean(Settings.GetSetting("Notifications"));
            cbPokes.Checked = Convert.ToBoolean(Settings.GetSetting("Pokes"));
            cbMessages.Checked = Convert.ToBoolean(Settings.GetSetting("Messages"));
            cbFriendRequests.Checked = Convert.ToBoolean(Settings.GetSetting("FriendRequests"));
            cbWallPosts.Checked = Convert.ToBoolean(Settings.GetSetting("WallPosts"));
            cbStartMinimized.Checked = Convert.ToBoolean(Settings.GetSetting("StartMinimized"));
            cbNewsFeed.Checked = Convert.ToBoolean(Settings.GetSetting("NewsFeed"));
            cbAutoStart.Checked = Convert.ToBoolean(Settings.GetSetting("AutoStart"));
            cbGrowlFbNotificationsOnStartup.Checked = Convert.ToBoolean(Settings.GetSetting("GrowlFbNotificationsOnStartup"));
            cbGrowlFriendRequestsOnStartup.Checked = Convert.ToBoolean(Settings.GetSetting("GrowlFriendRequestsOnStartup"));
            txtServerAddress.Text = Settings.GetSetting("ServerAddress");
            txtServerPassword.Text = Settings.GetSetting("ServerPassword");
            txtServerPort.Text = Settings.GetSetting("ServerPort");
            lblVersion.Text = "Version: " + VERSION;
        }

        void clockTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            GetAllData();
        }

        void logSizeCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckLogFileSize();
        }

        /// <summary>
        /// Sends a Growl warning when the log exceeds 5,000,000 bytes; a 5,000,001-byte log is
        /// shown as "4.77MB" through FileSizeFormatProvider. FileInfo.Length throws when the file
        /// is missing, which the catch below logs instead of warning.
        /// </summary>
        private void CheckLogFileSize()
        {
            FileInfo fInfo = new FileInfo(Logging._logFile);
            try
            {
                long size = fInfo.Length;
                if (size > 5000000) // 5 million bytes = 5 Megs
                {
                    Growler.GrowlMessagePackage pkg = new Growler.GrowlMessagePackage();
                    pkg.title = "Log file size is growing";
                    pkg.message = "Logging is enabled and the log file size is currently " + String.Format(new FileSizeFormatProvider(), "{0:fs}", size) + ".\n\rThe log file is located at " + Logging._logFile + ".\n\r\rClick here to open the logfile folder.";
                    // The link opens the folder that holds the log; the notification reuses the
                    // APP_UPDATE notification type.
                    pkg.link = "file:////" + fInfo.DirectoryName;
                    pkg.notificationType = FacebookNotificationType.APP_UPDATE;
                    Growler.SendGrowl(pkg);
                }
            }
            catch (Exception ex)
            {
                Logging.Log("Log file not found for size check. Perhaps it was deleted? The error message was " + ex.Message);
            }
        }

        private void clockTimer_Elapsed(object sender, EventArgs e)
        {
            GetAllData();
        }

        /// <summary>
        /// Fetches each enabled category in a fixed order: wall posts, news feed, notifications,
        /// messages, friend requests, pokes. Settings are read again on every run, so a saved
        /// change takes effect on the next tick without a restart. Without a token nothing is
        /// fetched and only the connection is checked. The initial-loading flag is cleared at the
        /// end either way, so it is true for at most one run after it is set.
        /// </summary>
        private void GetAllData()
        {
            if (!String.IsNullOrEmpty(FacebookSession._accessToken))
            {
                if (Convert.ToBoolean(Settings.GetSetting("WallPosts")))
                {
                    Logging.Log("Getting Wall Posts");
                    // For wall posts, news feed and notifications, fetching and growling are
                    // separate calls made here; messages, friend requests and pokes each get one
                    // call.
                    FacebookWallPosts objWallPosts = new FacebookWallPosts(isInitialLoading);
                    objWallPosts.GetWallPosts();
                    objWallPosts.GrowlAllWallPosts();
                }
                if (Convert.ToBoolean(Settings.GetSetting("NewsFeed")))
                {
                    Logging.Log("Getting new feed");
                    FacebookNewsFeed objNewsFeed = new FacebookNewsFeed(isInitialLoading);
                    objNewsFeed.GetNewsFeedPosts();
                    objNewsFeed.GrowlAllNewsFeedPosts();
                }
                if (Convert.ToBoolean(Settings.GetSetting("Notifications")))
                {
                    Logging.Log("Getting notifications");
                    FacebookNotifications objNotifications = new FacebookNotifications(isInitialLoading);
                    objNotifications.GetNotifications();
                    objNotifications.GrowlAllNotifications();
                }
                if (Convert.ToBoolean(Settings.GetSetting("Messages")))
                {
                    Logging.Log("Getting messages");
                    FacebookMessages objMessages = new FacebookMessages(isInitialLoading);
                    objMessages.GetMessages();
                }
                if (Convert.ToBoolean(Settings.GetSetting("FriendRequests")))
                {
                    Logging.Log("Getting friend requests");
                    FacebookFriendRequests objFriendRequests = new FacebookFriendRequests(isInitialLoading);
                    objFriendRequests.GetFriendRequestObjects();
                }
                if (Convert.ToBoolean(Settings.GetSetting("Pokes")))
                {
                    FacebookPokes objPokes = new FacebookPokes(isInitialLoading);
                    objPokes.GetPokes();
                }
            }
            else
                CheckConnected();
            isInitialLoading = false;
        }

        public void appUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckForAppUpdates();
        }

        /// <summary>
        /// Downloads XML from the update URL with the product name as a query value, then reads
        /// build_date and url. Any build_date that differs from BUILD_DATE raises a notification; a
        /// missing or non-numeric value parses to 0 and so does too. Every exception, from network
        /// failure, bad XML, or a missing node making SelectSingleNode return null, is swallowed,
        /// so a failed check shows nothing.
        /// </summary>
        private void CheckForAppUpdates()
        {
            try
            {
                Growler.GrowlMessagePackage pkg = new Growler.GrowlMessagePackage();
                pkg.notificationType = FacebookNotificationType.APP_UPDATE;
                System.Net.WebClient wc = new System.Net.WebClient();
                string url = UPDATE_CHECKER_URL + "?app_name=" + Application.ProductName;
                string xml_data = wc.DownloadString(url);

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With a null resolver the loader does not fetch external resources, such as DTDs
                // or entities, that the document refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xml_data);

                string latest_version = xmlDoc.SelectSingleNode("/appdata/latest_version").InnerText;
                string build_date = xmlDoc.SelectSingleNode("/appdata/build_date").InnerText;
                pkg.link = xmlDoc.SelectSingleNode("/appdata/url").InnerText;
                int build_date_number = 0;
                int.TryParse(build_date, out build_date_number);
                if (BUILD_DATE != build_date_number)
                {
                    pkg.title = "FacebookGrowler Update Available";
                    pkg.message = "There is an update to the " + Application.ProductName + " application.  Please check " + pkg.link + " for details.";
                    Growler.SendGrowl(pkg);
                }

            }
            catch
            {
                // NOP
            }
        }

        /// <summary>
        /// Disabling comes after the save because SaveFormSettings reloads the controls, and their
        /// change handlers enable Save again.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Logging.Log("Save settings button clicked");
            SaveFormSettings();
            button2.Enabled = false;
        }

        /// <summary>
        /// Gathers every control into a fresh dictionary for Settings.SaveSettings. TryParse leaves
        /// 0 when parsing fails and 0 is treated as invalid, so for "abc" or "0" the ServerPort key
        /// is left out and a message is shown.
        /// </summary>
        private void SaveFormSettings()
        {
            Logging.Log("Saving all settings (Form1 class)");
            Dictionary<string, string> settingsDict = new Dictionary<string, string>();
            settingsDict.Add("CheckServerForApplicationUpdates", cbCheckUpdates.Checked.ToString());
            settingsDict.Add("Events", cbEvents.Checked.ToString());
            settingsDict.Add("IncludeTimeInGrowlTitle", cbIncludeTime.Checked.ToString());
            settingsDict.Add("LoggingEnabled", cbLoggingEnabled.Checked.ToString());
            settingsDict.Add("Notifications", cbNotifications.Checked.ToString());
            settingsDict.Add("Pokes", cbPokes.Checked.ToString());
            settingsDict.Add("Messages", cbMessages.Checked.ToString());
            settingsDict.Add("FriendRequests", cbFriendRequests.Checked.ToString());
            settingsDict.Add("WallPosts", cbWallPosts.Checked.ToString());
            settingsDict.Add("StartMinimized", cbStartMinimized.Checked.ToString());
            settingsDict.Add("NewsFeed", cbNewsFeed.Checked.ToString());
            settingsDict.Add("AutoStart", cbAutoStart.Checked.ToString());
            settingsDict.Add("GrowlFriendRequestsOnStartup", cbGrowlFriendRequestsOnStartup.Checked.ToString());
            settingsDict.Add("GrowlFbNotificationsOnStartup", cbGrowlFbNotificationsOnStartup.Checked.ToString());
            settingsDict.Add("ServerAddress", txtServerAddress.Text);
            settingsDict.Add("ServerPassword", txtServerPassword.Text);
            settingsDict.Add("accessToken", FacebookSession._accessToken);
            settingsDict.Add("AppName", "Facebook Growler"); // Require an AppName for growl application registration
            int serverPort = 0;
            int.TryParse(txtServerPort.Text, out serverPort);
            if (serverPort != 0)
                settingsDict.Add("ServerPort", serverPort.ToString());
            else
                MessageBox.Show("Error with the Port format. Please enter an integer for the port number.");
            // The startup shortcut is brought in line with the checkbox on every save, not only
            // when AutoStart changed.
            AddRemoveStartupShortcut(cbAutoStart.Checked);
            // At least one of News Feed and Messages must stay on; when both are off, News Feed is
            // forced on in both the checkbox and the dictionary. Remove comes before Add because
            // Dictionary.Add throws ArgumentException on a key that already exists.
            if (!cbNewsFeed.Checked && !cbMessages.Checked)
            {
                cbNewsFeed.Checked = true;
                settingsDict.Remove("NewsFeed");
                settingsDict.Add("NewsFeed", true.ToString());
                MessageBox.Show("You have to have at least one of either Messages or News Feed enabled.");
            }
            // The log size timer follows the checkbox at once, without a restart.
            if (cbLoggingEnabled.Checked)
                logSizeCheckTimer.Start();
            else
                logSizeCheckTimer.Stop();
            // Saving happens before the reload so the controls show the stored values, including a
            // forced News Feed.
            Settings.SaveSettings(settingsDict);
            SetFormElements();
        }

        /// <summary>
        /// When autostart is on and no shortcut exists, creates one in the current user's Startup
        /// folder that points to this executable; an existing shortcut is left untouched. When off,
        /// deletes it, and File.Delete does not throw if the file is absent.
        /// </summary>
        private void AddRemoveStartupShortcut(bool autostart)
        {
            string startupShortcutFileName = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\Facebook Growler.lnk";
            if (autostart)
            {
                if (!File.Exists(startupShortcutFileName))
                {
                    IWshRuntimeLibrary.WshShell wshshell = new IWshRuntimeLibrary.WshShell();
                    IWshRuntimeLibrary.IWshShortcut wshShortcut = (IWshRuntimeLibrary.IWshShortcut)wshshell.CreateShortcut(startupShortcutFileName);
                    wshShortcut.TargetPath = Application.ExecutablePath;
                    wshShortcut.Description = "Facebook Growler";
                    wshShortcut.Save();
                }
            }
            if (!autostart)
                File.Delete(startupShortcutFileName);

        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Show comes before the window state change, and ShowInTaskbar undoes the start-minimized
        /// state set in the constructor.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.ShowInTaskbar = true;
            this.Focus();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void restoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Focus();
            this.ShowInTaskbar = true;
        }

        /// <summary>
        /// Saves, then exits; Application.Exit raises FormClosing with reason ApplicationExitCall,
        /// which the closing handler does not cancel.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Logging.Log("Exit menu clicked");
            SaveFormSettings();
            Application.Exit();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// A user close saves, cancels and hides, so the program keeps polling from the tray; other
        /// close reasons, such as Exit or Windows shutdown, let the form close without saving here.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            Logging.Log("Form1 closing");
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Logging.Log("Close reason is UserClosing");
                SaveFormSettings();
                e.Cancel = true;
                this.Hide();
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string sURL = @"http://www.facebook.com/settings/?tab=applications";
            System.Diagnostics.Process.Start(sURL);
        }

        /// <summary>
        /// When connected, opens the application settings page in the browser and leaves
        /// isConnected as it is. Otherwise runs the login, checks the connection again, and sets
        /// the flag so the next GetAllData run is treated as an initial load.
        /// </summary>
        private void btnLoginLogout_Click(object sender, EventArgs e)
        {
            if (isConnected)
            {
                Logging.Log("User clicked 'Log out'");
                string sURL = @"http://www.facebook.com/settings/?tab=applications";
                System.Diagnostics.Process.Start(sURL);
            }
            else
            {
                Logging.Log("User clicked 'Log in'");
                FacebookSession.Login();
                isConnected = FacebookSession.Connected();
                isInitialLoading = true;
            }
        }

        /// <summary>
        /// Set true at startup and after login; GetAllData passes it to each fetcher and resets it
        /// after one run.
        /// </summary>
        bool isInitialLoading = false;
      

        #region events for controls
        /// <summary>
        /// Every change handler in this region only enables Save; nothing is stored until Save is
        /// clicked, the window is closed or Exit is chosen.
        /// </summary>
        private void cbNewsFeed_CheckStateChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbMessages_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbWallPosts_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbFriendRequests_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbNotifications_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbPokes_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbEvents_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbStartMinimized_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbCheckUpdates_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbIncludeTime_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbGrowlFriendRequestsOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbGrowlFbNotificationsOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void cbLoggingEnabled_CheckedChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void txtServerAddress_TextChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void txtServerPassword_TextChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }

        private void txtServerPort_TextChanged(object sender, EventArgs e)
        {
            button2.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Formats byte counts for the "fs" format string. When passed to String.Format, GetFormat
        /// returns this object for ICustomFormatter, so Format is called for every placeholder.
        /// </summary>
        public class FileSizeFormatProvider : IFormatProvider, ICustomFormatter
        {
            const string fileSizeFormat = "fs";
            /// <summary>
            /// Binary units: each step multiplies by 1024, so a megabyte is 1,048,576 bytes.
            /// </summary>
            const decimal OneKiloByte = 1024M;
            const decimal OneMegaByte = OneKiloByte * 1024M;
            const decimal OneGigaByte = OneMegaByte * 1024M;

            #region IFormatProvider Members

            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                    return this;

                return null;
            }
            #endregion

            #region ICustomFormatter Members
            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                // A null format, or one not starting with "fs", falls back to the argument's own
                // formatting.
                if (format == null || !format.StartsWith(fileSizeFormat))
                {
                    return defaultFormat(format, arg, formatProvider);
                }

                // Strings are not converted to numbers and are formatted as they are.
                if (arg is string)
                {
                    return defaultFormat(format, arg, formatProvider);
                }

                decimal size;

                try
                {
                    size = Convert.ToDecimal(arg);
                }
                catch (InvalidCastException)
                {
                    return defaultFormat(format, arg, formatProvider);
                }

                string suffix;
                // The comparisons are strict, so exactly 1024 bytes stays in the bytes branch and
                // prints "1,024.00 B", while 5,000,000 bytes divides by 1,048,576 to give
                // "4.77MB".
                if (size > OneGigaByte)
                {
                    size /= OneGigaByte;
                    suffix = "GB";
                }
                else if (size > OneMegaByte)
                {
                    size /= OneMegaByte;
                    suffix = "MB";
                }
                else if (size > OneKiloByte)
                {
                    size /= OneKiloByte;
                    suffix = "kB";
                }
                else
                {
                    // The bytes suffix has a leading space; the other suffixes follow the number
                    // directly.
                    suffix = " B";
                }

                // Digits after "fs" set the decimals: "fs1" gives N1 and a bare "fs" gives two
                // decimals.
                string precision = format.Substring(2);
                if (String.IsNullOrEmpty(precision)) precision = "2";
                // The N format adds group separators using the current culture, since this call
                // passes no provider.
                return String.Format("{0:N" + precision + "}{1}", size, suffix);

            }

            /// <summary>
            /// An IFormattable argument formats itself with the given format and provider; any
            /// other argument uses plain ToString.
            /// </summary>
            private static string defaultFormat(string format, object arg, IFormatProvider formatProvider)
            {
                IFormattable formattableArg = arg as IFormattable;
                if (formattableArg != null)
                {
                    return formattableArg.ToString(format, formatProvider);
                }
                return arg.ToString();
            }

            #endregion
        }
    }
}
