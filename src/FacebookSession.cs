using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using Facebook;

namespace FacebookGrowler
{
    /// <summary>
    /// Holds the access token, checks it against the Graph API and reports the connection state
    /// through UpdateConnectedText.
    /// </summary>
    class FacebookSession
    {
        public static string _accessToken;

        public static event EventHandler UpdateConnectedText;

        public class UpdateConnectionTextEventArgs : EventArgs
        {
            public string text;
            public bool authenticationError;
            public bool networkError;
            public bool hasToken = true;
        }

        // Set while a login dialog is open, so that a second call returns at once.
        private static bool loginDialogOpen = false;
        private static readonly object loginLock = new object();

        /// <summary>
        /// Asks the Graph API for /me with the current token and raises UpdateConnectedText with
        /// the outcome.
        /// </summary>
        public static bool Connected()
        {
            UpdateConnectionTextEventArgs args = new UpdateConnectionTextEventArgs();
            bool connected = false;
            if (String.IsNullOrEmpty(_accessToken))
            {
                args.hasToken = false;
                args.text = "Not logged in to Facebook. Click Login.";
            }
            else
            {
                try
                {
                    IDictionary<string, object> me = (IDictionary<string, object>)new FacebookClient(_accessToken).Get("/me");
                    args.text = "Connected to Facebook as " + me["name"];
                    connected = true;
                }
                catch (FacebookOAuthException foe)
                {
                    args.authenticationError = true;
                    args.text = "Facebook login failed: " + foe.Message;
                }
                catch (WebException wex)
                {
                    args.networkError = true;
                    args.text = "Cannot reach Facebook: " + wex.Message;
                }
            }
            Logging.Log(args.text);
            if (UpdateConnectedText != null)
                UpdateConnectedText(null, args);
            return connected;
        }

        /// <summary>
        /// Asks for an access token in a modal dialog; OK saves it and checks it, Cancel changes
        /// nothing. A call from a polling thread shows the dialog on the window's thread.
        /// </summary>
        public static void Login()
        {
            lock (loginLock)
            {
                if (loginDialogOpen)
                    return;
                loginDialogOpen = true;
            }
            try
            {
                Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (owner != null && owner.InvokeRequired)
                    owner.Invoke((MethodInvoker)ShowLoginDialog);
                else
                    ShowLoginDialog();
            }
            finally
            {
                loginDialogOpen = false;
            }
        }

        private static void ShowLoginDialog()
        {
            using (Form dialog = new Form())
            {
                Label label = new Label { Text = "Facebook access token:", Left = 10, Top = 12, Width = 360 };
                TextBox token = new TextBox { Text = _accessToken, Left = 10, Top = 36, Width = 360 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 214, Top = 70 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 295, Top = 70 };
                dialog.Text = "Facebook Login";
                dialog.ClientSize = new System.Drawing.Size(380, 105);
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.Controls.AddRange(new Control[] { label, token, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                _accessToken = token.Text.Trim();
            }
            Logging.Log("Access token entered at the login dialog");
            Settings.SaveSettings(new Dictionary<string, string> { { "accessToken", _accessToken } });
            Connected();
        }
    }
}
