using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FacebookGrowler.Tests
{
    /// <summary>
    /// Runs stubs/graph_server.py on a temporary data folder and stubs/growl_server.py, each on a
    /// free port, with the settings and the log in a temporary ApplicationData.
    /// </summary>
    static class StandIns
    {
        public const string TOKEN = "test-token";
        public static readonly string ConfigFolder;
        /// <summary>
        /// The program's folder in ApplicationData, which holds the settings and the log.
        /// </summary>
        public static readonly string AppFolder;
        public static readonly string DataFolder;
        public static readonly int GrowlPort;
        public static readonly int GraphPort;
        static readonly List<string> growled = new List<string>();
        static readonly List<Process> servers = new List<Process>();
        static int counter;

        static StandIns()
        {
            string temp = Path.Combine(Path.GetTempPath(), "FacebookGrowler.Tests." + Guid.NewGuid().ToString("N"));
            ConfigFolder = Path.Combine(temp, "config");
            DataFolder = Path.Combine(temp, "graph");
            AppFolder = Path.Combine(ConfigFolder, "FacebookGrowler");
            Directory.CreateDirectory(ConfigFolder);
            // ApplicationData is read from here under Mono, before any class of the program runs.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigFolder);
            GraphPort = FreePort();
            GrowlPort = FreePort();
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH_URL", "http://127.0.0.1:" + GraphPort + "/");
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + GraphPort);
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
            Graph("access_token", TOKEN);
            Graph("me.json", "{'id': '100', 'name': 'Sam Sample'}");
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            stubs = Path.Combine(stubs, "stubs");
            Start(Path.Combine(stubs, "graph_server.py") + " \"" + DataFolder + "\" --port " + GraphPort, GraphPort);
            Start(Path.Combine(stubs, "growl_server.py") + " --port " + GrowlPort, GrowlPort);
            EventHandler stop = (s, e) => servers.ForEach(p => { if (!p.HasExited) p.Kill(); });
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static void Start(string arguments, int port)
        {
            Process server = new Process();
            server.StartInfo = new ProcessStartInfo("python3", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            server.OutputDataReceived += (s, e) => { if (e.Data != null) lock (growled) growled.Add(e.Data); };
            server.ErrorDataReceived += (s, e) => { };
            server.Start();
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            servers.Add(server);
            Until(() =>
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        public static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Writes a file of the Graph stand-in's data folder, such as "me/feed.json", with single
        /// quotes turned into double ones.
        /// </summary>
        public static void Graph(string path, string content)
        {
            string file = Path.Combine(DataFolder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content.Replace('\'', '"'));
        }

        public static string NewId()
        {
            return DateTime.Now.Ticks + "" + Interlocked.Increment(ref counter);
        }

        /// <summary>
        /// A fresh settings file pointing at the stand-ins, with the sample token and the given
        /// keys and values; the application is registered anew and earlier output dropped.
        /// </summary>
        public static void Reset(params string[] keysAndValues)
        {
            File.Delete(Path.Combine(AppFolder, "Settings.xml"));
            Settings.GetOrCreateSettingsFile();
            Dictionary<string, string> settings = new Dictionary<string, string> { { "ServerPort", GrowlPort.ToString() }, { "accessToken", TOKEN } };
            for (int i = 0; i < keysAndValues.Length; i += 2)
                settings[keysAndValues[i]] = keysAndValues[i + 1];
            Settings.SaveSettings(settings);
            FacebookSession._accessToken = Settings.GetSetting("accessToken");
            Growler.RegisterGrowl();
            Growled();
        }

        /// <summary>
        /// The lines growl_server.py printed since the last call: a marker notification is sent
        /// and waited for, so everything sent before it has been read.
        /// </summary>
        public static List<string> Growled()
        {
            string marker = "marker " + NewId();
            Growler.SendGrowl(new Growler.GrowlMessagePackage { title = marker, notificationType = FacebookNotificationType.APP_UPDATE });
            Until(() => { lock (growled) return growled.Any(line => line.Contains(marker)); });
            lock (growled)
            {
                // The bytes of the blank image depend on the PNG encoder, so an image icon reads "(image)".
                List<string> lines = growled.TakeWhile(line => !line.Contains(marker)).Select(line => Regex.Replace(line, @"icon: \d+ bytes", "icon: (image)")).ToList();
                growled.Clear();
                return lines;
            }
        }

        /// <summary>
        /// Waits for the login dialog and answers it: a token clicks OK, null cancels.
        /// </summary>
        public static void AnswerLoginDialog(string token)
        {
            new Thread(() =>
            {
                Form dialog = null;
                for (int i = 0; i < 200 && dialog == null; i++)
                {
                    Thread.Sleep(50);
                    try
                    {
                        dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Facebook Login" && f.IsHandleCreated);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                if (dialog == null)
                    return;
                dialog.BeginInvoke((MethodInvoker)delegate
                {
                    if (token == null)
                        dialog.Close();
                    else
                    {
                        dialog.Controls.OfType<TextBox>().First().Text = token;
                        ((Button)dialog.AcceptButton).PerformClick();
                    }
                });
            }) { IsBackground = true }.Start();
        }
    }
}
