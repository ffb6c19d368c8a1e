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
    /// Polls the signed-in user's home feed and sends one notification per item not yet in the
    /// shared queue of sent keys.
    /// </summary>
    class FacebookNewsFeed
    {
        private const string GRAPH_ADDRESS = "/me/home";
        public const string notificationType = FacebookNotificationType.NEWS_FEED;

        //Variables for growling control
        const short QUEUE_SIZE = 100;
        /// <summary>
        /// Static, so the record of sent items survives across instances made on each poll; it
        /// holds at most QUEUE_SIZE entries, oldest dropped first.
        /// </summary>
        static Queue<string> growledPosts = new Queue<string>();
        public Dictionary<string, CommonFacebookJsonObject> newsFeed;

        //for the very first loading we don't want notifications. 
        bool isInitialLoading;

        /// <summary>
        /// Pass true on the first load so current items are only recorded as sent and never shown.
        /// </summary>
        public FacebookNewsFeed(Boolean isInitialLoad)
        {
            newsFeed = new Dictionary<string, CommonFacebookJsonObject>();
            this.isInitialLoading = isInitialLoad;
        }

        public void GetNewsFeedPosts()
        {
            CommonFacebookJsonObjects fbObjects = new CommonFacebookJsonObjects();
            fbObjects.GetObjects(GRAPH_ADDRESS);
            // Replaces the whole dictionary, so items missing from this fetch are no longer
            // considered.
            newsFeed = fbObjects.FbObjectDict;
        }


        /// <summary>
        /// Fills title, message and link from the item type, then notifies and records each item
        /// whose key is not in the queue.
        /// </summary>
        public void GrowlAllNewsFeedPosts()
        {
            GrowlConnector growl;
            Notification notification;
            CallbackContext cBackContext;

            //Need to iterate through dictionary here. So here's an idea of how to iterate through dictionary. 
            foreach (KeyValuePair<string, CommonFacebookJsonObject> news in newsFeed)
            {
                //cycle depending upon the news feed type.
                switch (news.Value.type)
                {
                    case "status":
                        // Status items get a link to the poster's profile so the notification can
                        // be clicked.
                        news.Value.link = "http://www.facebook.com/profile.php?id=" + news.Value.post_from_id;
                        news.Value.title = news.Value.post_from_name;
                        break;
                    case "link":
                    case "photo":
                    case "video":
                        news.Value.title = news.Value.post_from_name + " shared a " + news.Value.type;
                        // An empty message falls back to the post name so the body is not blank.
                        news.Value.message = news.Value.message.Equals("") ? news.Value.postName : news.Value.message;
                        break;
                    default:
                        FacebookGrowler.Logging.Log("Default reached in switch-case. Should not happen. type = " + news.Value.type);
                        break;
                }



                //The following code will send growls. 
                if (!growledPosts.Contains(news.Key))
                {

                    // A connector is built per item from current settings, so setting changes take
                    // effect on the next item.
                    growl = new GrowlConnector(FacebookGrowler.Settings.GetSetting("ServerPassword"),
                                                                FacebookGrowler.Settings.GetSetting("ServerAddress"),
                                                                Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
                    //Append post time in the title if settings say so.
                    if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("IncludeTimeInGrowlTitle")))
                        news.Value.title += " (" + DateTime.Now.ToShortTimeString() + ")";


                    // The notification type must match a name registered in RegisterGrowl, here
                    // NEWS_FEED.
                    notification = new Notification(FacebookGrowler.Settings.GetSetting("AppName"), FacebookNewsFeed.notificationType, null, news.Value.title, news.Value.message);

                    // An empty icon string falls back to the bundled logo.
                    if (news.Value.icon.Equals(""))
                        notification.Icon =
                            FacebookGrowler.Properties.Resources.FaceBook_Logo;
                    else
                        notification.Icon = news.Value.icon;

                    //Don't growl at the loading stage. Otherwise you'd be in for a growl-bang! ha ha ha 
                    if (!isInitialLoading)
                    {
                        // Only a non-empty link gets a callback context that makes the
                        // notification clickable.
                        if (news.Value.link == "")
                            growl.Notify(notification);
                        else
                        {
                            cBackContext = new CallbackContext(news.Value.link);
                            growl.Notify(notification, cBackContext);
                        }
                    }

                    //add it to the list of already notified posts.
                    if (news.Value.id != null)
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
