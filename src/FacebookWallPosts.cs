using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using System.Windows.Forms;
using Growl.Connector;
using FacebookGrowler.Properties;

namespace FacebookGrowler
{
    /// <summary>
    /// Polls the user's own wall and notifies each new item once, like the news feed but with a
    /// wall wording.
    /// </summary>
    class FacebookWallPosts
    {
        private const string GRAPH_ADDRESS = "/me/feed";

        public const string notificationType = FacebookNotificationType.WALL_POST;

        //Variables for growling control
        const short QUEUE_SIZE = 100;
        /// <summary>
        /// Shared across instances; keeps the last QUEUE_SIZE sent keys so later polls skip them.
        /// </summary>
        static Queue<string> growledPosts = new Queue<string>();
        public Dictionary<string, CommonFacebookJsonObject> wallPosts;

        //for the very first loading we don't want notifications. 
        bool isInitialLoading;

        /// <summary>
        /// With true, items on the first load are recorded without notifying.
        /// </summary>
        public FacebookWallPosts(Boolean isInitialLoad)
        {
            wallPosts = new Dictionary<string, CommonFacebookJsonObject>();
            isInitialLoading = isInitialLoad;
        }

        public void GetWallPosts()
        {
            CommonFacebookJsonObjects fbObjects = new CommonFacebookJsonObjects();
            fbObjects.GetObjects(GRAPH_ADDRESS);
            // Each fetch replaces the previous set of wall posts.
            wallPosts = fbObjects.FbObjectDict;
        }

        /// <summary>
        /// Builds title and message by item type, then sends and records items not seen before.
        /// </summary>
        public void GrowlAllWallPosts()
        {
            GrowlConnector growl;
            Notification notification;
            CallbackContext cBackContext;

            //Need to iterate through dictionary here. So here's an idea of how to iterate through dictionary. 
            foreach (KeyValuePair<string, CommonFacebookJsonObject> news in wallPosts)
            {
                //cycle depending upon the news feed type.
                switch (news.Value.type)
                {
                    case "status":
                        // Status posts link to the poster's profile.
                        news.Value.link = "http://www.facebook.com/profile.php?id=" + news.Value.post_from_id;
                        news.Value.title = news.Value.post_from_name;
                        break;
                    case "link":
                    case "photo":
                    case "video":
                        // For example a photo posted by Ann becomes "Ann shared a photo on your
                        // wall".
                        news.Value.title = news.Value.post_from_name + " shared a " + news.Value.type + " on your wall";
                        news.Value.message = news.Value.message.Equals("") ? news.Value.postName : news.Value.message;
                        break;
                    default:
                        FacebookGrowler.Logging.Log("Default reached in switch-case. Should not happen. type = " + news.Value.type);
                        break;
                }



                //The following code will send growls.
                if (!growledPosts.Contains(news.Key))
                {

                    // Connection details are read from settings for every item sent.
                    growl = new GrowlConnector(FacebookGrowler.Settings.GetSetting("ServerPassword"),
                                                                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                                                                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
                    //Append post time in the title if settings say so.
                    if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("IncludeTimeInGrowlTitle")))
                        news.Value.title += " (" + DateTime.Now.ToShortTimeString() + ")";

                    // Uses the WALL_POST type name, which must match a registered notification
                    // type.
                    notification = new Notification(FacebookGrowler.Settings.GetSetting("AppName"), FacebookWallPosts.notificationType, null, news.Value.title, news.Value.message);

                    // An empty icon uses the bundled logo instead.
                    if (news.Value.icon.Equals(""))
                        notification.Icon =
                            FacebookGrowler.Properties.Resources.FaceBook_Logo;
                    else
                        notification.Icon = news.Value.icon;

                    //Don't growl at the loading stage. Otherwise you'd be in for a growl-bang! ha ha ha 
                    if (!isInitialLoading)
                    {
                        if (news.Value.link == "")
                            growl.Notify(notification);
                        else
                        {
                            cBackContext = new CallbackContext(news.Value.link);
                            growl.Notify(notification, cBackContext);
                        }
                    }

                    //add it to the list of already notified posts.
                    growledPosts.Enqueue(news.Value.id);
                    //remove posts from the list, should it exceed the queue size.
                    //Queue limited to 100 entries.
                    while (growledPosts.Count > QUEUE_SIZE)
                        growledPosts.Dequeue();
                }
            }
        }
    }
}
