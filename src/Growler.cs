/*
 * Wraps Growl.Connector calls for the application. RegisterGrowl announces the app and seven
 * notification types, and the SendGrowl overloads send single notifications. Each method builds
 * its own connector from the stored password, address and port settings, so nothing is cached
 * between calls. The notification names passed to SendGrowl are meant to match those registered
 * here.
 */
using Growl.Connector;
using FacebookGrowler.Properties;
using System;
using System.Windows.Forms;

namespace FacebookGrowler
{
    internal class Growler
    {
        /// <summary>
        /// Fields default to empty strings, so the Equals check on link in SendGrowl works on a
        /// package whose link was never set.
        /// </summary>
        public class GrowlMessagePackage
        {
            public string title = "";
            public string message = "";
            public string icon = "";
            public string link = "";
            public string notificationType = "";
            public string id = "";
        }
        /// <summary>
        /// Unlike the per-class GrowlIt methods, this sends under the package's own
        /// notificationType and does no duplicate or initial-load check.
        /// </summary>
        public static void SendGrowl(GrowlMessagePackage gmp)
        {
            GrowlConnector growl = new GrowlConnector(
                FacebookGrowler.Settings.GetSetting("ServerPassword"),
                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
            Notification notification = new Notification(
                FacebookGrowler.Settings.GetSetting("AppName"),
                gmp.notificationType,
                null,
                gmp.title,
                gmp.message);
            CallbackContext callback = new CallbackContext(gmp.link);


            // An empty link sends a plain notification; any other link goes with the URL callback
            // context built above.
            if( gmp.link.Equals(string.Empty))
                growl.Notify(notification);
            else
                growl.Notify(notification, callback);
        }
        /// <summary>
        /// Sends a plain notification with no callback context; the notification id passed to Growl
        /// is null.
        /// </summary>
        public static void SendGrowl(string notificationName, string id, string title, string notificationText, Settings settings)
        {

            GrowlConnector growl = new GrowlConnector(
                FacebookGrowler.Settings.GetSetting("ServerPassword"),
                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
            Notification notification = new Notification(
                FacebookGrowler.Settings.GetSetting("AppName"),
                notificationName,
                null,
                title,
                notificationText);
            growl.Notify(notification);
        }

        /// <summary>
        /// Subscribes growl_NotificationCallback to this connector's NotificationCallback event
        /// before sending.
        /// </summary>
        private void SendGrowl(string notificationName, string id, string title, string notificationText, Settings settings, string callback)
        {

            GrowlConnector growl = new GrowlConnector(
                FacebookGrowler.Settings.GetSetting("ServerPassword"),
                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
            Notification notification = new Notification(
                FacebookGrowler.Settings.GetSetting("AppName"),
                notificationName,
                null,
                title,
                notificationText);

            growl.NotificationCallback += new GrowlConnector.CallbackEventHandler(growl_NotificationCallback);

            growl.Notify(notification);
        }

        /// <summary>
        /// Formats the callback's result, notification id, data and type into four lines and shows
        /// them in an information message box.
        /// </summary>
        private void growl_NotificationCallback(Response response, CallbackData callbackData, object state)
        {
            string message = string.Format(
                "Response Type: {0}\r\n" +
                "Notification ID: {1}\r\n" +
                "Callback Data: {2}\r\n" +
                "Callback Data Type: {3}\r\n",
                callbackData.Result,
                callbackData.NotificationID,
                callbackData.Data,
                callbackData.Type);


            MessageBox.Show(message,
                "Callback received",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1);
        }

        public static void RegisterGrowl()
        {
            // The registered application name comes from the AppName setting, the same value every
            // SendGrowl and GrowlIt uses.
            Growl.Connector.Application Application = new Growl.Connector.Application(FacebookGrowler.Settings.GetSetting("AppName"));

            GrowlConnector growl = new GrowlConnector(
                FacebookGrowler.Settings.GetSetting("ServerPassword"),
                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
            // The bundled logo becomes the app icon, and each notification type below reuses it.
            Application.Icon = FacebookGrowler.Properties.Resources.FaceBook_Logo;


            // Each type uses its constant as both name and display name, so senders must pass the
            // same constant.
            NotificationType fbNewsFeed = new NotificationType(FacebookNotificationType.NEWS_FEED, FacebookNotificationType.NEWS_FEED);
            fbNewsFeed.Icon = Application.Icon;
            NotificationType fbMessage = new NotificationType(FacebookNotificationType.FACEBOOK_MESSAGE, FacebookNotificationType.FACEBOOK_MESSAGE);
            fbMessage.Icon = Application.Icon;
            NotificationType fbWallPost = new NotificationType(FacebookNotificationType.WALL_POST, FacebookNotificationType.WALL_POST);
            fbWallPost.Icon = Application.Icon;
            NotificationType appUpdate = new NotificationType(FacebookNotificationType.APP_UPDATE, FacebookNotificationType.APP_UPDATE);
            appUpdate.Icon = Application.Icon;
            NotificationType fbNotifications = new NotificationType(FacebookNotificationType.FACEBOOK_NOTIFICATIONS, FacebookNotificationType.FACEBOOK_NOTIFICATIONS); // Facebook Notifications
            fbNotifications.Icon = Application.Icon;
            NotificationType fbFriendRequest = new NotificationType(FacebookNotificationType.FRIEND_REQUEST, FacebookNotificationType.FRIEND_REQUEST);
            fbFriendRequest.Icon = Application.Icon;
            NotificationType fbPokes = new NotificationType(FacebookNotificationType.POKES, FacebookNotificationType.POKES);
            // All seven types are registered in one Register call.
            fbPokes.Icon = Application.Icon;
            // Register everything that we have.

            growl.Register(Application, new NotificationType[] { fbNewsFeed, fbMessage, fbWallPost, appUpdate, fbNotifications, fbFriendRequest, fbPokes });

        }
    }
}
