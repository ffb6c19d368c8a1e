using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace FacebookGrowler
{
    /// <summary>
    /// Keeps the settings as one element per key in an XML file beside the log.
    /// </summary>
    class Settings
    {
        private static string _settingsFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\FacebookGrowler\";
        private static string _settingsFile = _settingsFolder + "Settings.xml";
        /// <summary>
        /// The polling threads read while the window saves, so every file access takes this lock.
        /// </summary>
        private static readonly object fileLock = new object();

        /// <summary>
        /// Creates the folder and a file of defaults when they are missing.
        /// </summary>
        public static void GetOrCreateSettingsFile()
        {
            lock (fileLock)
            {
                if (File.Exists(_settingsFile))
                    return;
                Directory.CreateDirectory(_settingsFolder);
                XElement root = new XElement("Settings");
                foreach (string key in new string[] { "NewsFeed", "Messages", "WallPosts", "FriendRequests", "Notifications", "Pokes", "CheckServerForApplicationUpdates" })
                    root.Add(new XElement(key, true.ToString()));
                foreach (string key in new string[] { "Events", "IncludeTimeInGrowlTitle", "LoggingEnabled", "StartMinimized", "AutoStart", "GrowlFriendRequestsOnStartup", "GrowlFbNotificationsOnStartup" })
                    root.Add(new XElement(key, false.ToString()));
                root.Add(new XElement("AppName", "Facebook Growler"),
                    new XElement("ServerAddress", "localhost"),
                    new XElement("ServerPort", "23053"),
                    new XElement("ServerPassword", ""),
                    new XElement("accessToken", ""));
                File.WriteAllText(_settingsFile, root.ToString());
            }
        }

        /// <summary>
        /// Returns null for a missing key, or when there is no settings file yet.
        /// </summary>
        public static string GetSetting(string key)
        {
            lock (fileLock)
            {
                if (!File.Exists(_settingsFile))
                    return null;
                XElement setting = XElement.Parse(File.ReadAllText(_settingsFile)).Element(key);
                return setting == null ? null : setting.Value;
            }
        }

        /// <summary>
        /// Writes the keys given and keeps the others as they were.
        /// </summary>
        public static void SaveSettings(Dictionary<string, string> settings)
        {
            lock (fileLock)
            {
                GetOrCreateSettingsFile();
                XElement root = XElement.Parse(File.ReadAllText(_settingsFile));
                foreach (KeyValuePair<string, string> setting in settings)
                    root.SetElementValue(setting.Key, setting.Value ?? "");
                File.WriteAllText(_settingsFile, root.ToString());
            }
        }
    }
}
