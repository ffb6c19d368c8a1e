/*
 * Appends timestamped lines to a text file under the user's application-data folder when the
 * LoggingEnabled setting is true. Each call opens, writes and closes the file. Any exception, such
 * as a missing folder or an unreadable setting, is swallowed so logging never stops the caller.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FacebookGrowler
{
    class Logging
    {
        public static string _logFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\FacebookGrowler\FacebookGrowlerLog.txt";

        public static void Log(string logString)
        {
            try
            {
                if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("LoggingEnabled")))
                {
                    StreamWriter writer = new StreamWriter(_logFile, true);
                    writer.WriteLine(DateTime.Now.ToString() + ":" + logString);
                    writer.Close();
                }
            }
            catch (Exception)
            {
                // Do nothing, if we can't log for any reason. 
            }
        }
    }
}
