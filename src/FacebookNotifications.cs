using System;
using System.Collections.Generic;
using Growl.Connector;
using FacebookGrowler.Properties;

namespace FacebookGrowler
{
    /// <summary>
    /// Polls the user's Facebook notifications and sends each new one once, optionally also on
    /// startup.
    /// </summary>
    class FacebookNotifications
    {
        private const string GRAPH_ADDRESS = "/me/notifications";
        public const string notificationType = FacebookNotificationType.FACEBOOK_NOTIFICATIONS;

        //Variables for growling control
        const short QUEUE_SIZE = 100;
        /// <summary>
        /// Shared across instances; keeps the last QUEUE_SIZE sent ids so later polls skip them.
        /// </summary>
        static Queue<string> growledPosts = new Queue<string>();
        public Dictionary<string, CommonFacebookJsonObject> notifications;

        //for the very first loading we don't want notifications, unless the settings ask for them.
        bool isInitialLoading;

        public FacebookNotifications(Boolean isInitialLoad)
        {
            notifications = new Dictionary<string, CommonFacebookJsonObject>();
            isInitialLoading = isInitialLoad;
        }

        public void GetNotifications()
        {
            CommonFacebookJsonObjects fbObjects = new CommonFacebookJsonObjects();
            fbObjects.GetObjects(GRAPH_ADDRESS);
            notifications = fbObjects.FbObjectDict;
        }

        /// <summary>
        /// Sends each notification not yet in the queue: the sender as the title, the
        /// notification's own title as the text and its link as the click target.
        /// </summary>
        public void GrowlAllNotifications()
        {
            Boolean growlOnStartup = Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("GrowlFbNotificationsOnStartup"));
            foreach (KeyValuePair<string, CommonFacebookJsonObject> fbNotification in notifications)
            {
                if (!growledPosts.Contains(fbNotification.Key))
                {
                    GrowlConnector growl = new GrowlConnector(FacebookGrowler.Settings.GetSetting("ServerPassword"),
                                                              FacebookGrowler.Settings.GetSetting("ServerAddress"),
                                                              Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
                    string title = fbNotification.Value.post_from_name;
                    //Append post time in the title if settings say so.
                    if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("IncludeTimeInGrowlTitle")))
                        title += " (" + DateTime.Now.ToShortTimeString() + ")";

                    Notification notification = new Notification(FacebookGrowler.Settings.GetSetting("AppName"), notificationType, null, title, fbNotification.Value.title);
                    notification.Icon = FacebookGrowler.Properties.Resources.FaceBook_Logo;

                    if (!isInitialLoading || growlOnStartup)
                    {
                        if (fbNotification.Value.link == "")
                            growl.Notify(notification);
                        else
                            growl.Notify(notification, new CallbackContext(fbNotification.Value.link));
                    }

                    //add it to the list of already notified posts.
                    growledPosts.Enqueue(fbNotification.Key);
                    while (growledPosts.Count > QUEUE_SIZE)
                        growledPosts.Dequeue();
                }
            }
        }
    }
}
