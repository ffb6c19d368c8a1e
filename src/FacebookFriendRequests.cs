/*
 * Polls the signed-in user's pending friend requests with an FQL query and turns each one into a
 * Growl notification. GetFriendRequestObjects checks the session, runs the query, and looks up
 * each sender with a second Graph call. It then fills a private GrowlMessagePackage and hands it
 * to GrowlIt, which reads connection and display settings on every call. GrowlIt also keeps a
 * static queue of sent ids, so a request seen on an earlier poll is not shown again. The
 * constructor's isInitialLoading flag lets the first pass only record ids, unless the
 * GrowlFriendRequestsOnStartup setting asks for them to be shown.
 */
using System;
using Growl.Connector;
using FacebookGrowler.Properties;
using System.Collections.Generic;
using Facebook;
using System.Net;
using System.Windows;
using System.Windows.Forms;

namespace FacebookGrowler
{
    internal class FacebookFriendRequests
    {
        /// <summary>
        /// The FQL query run through Query.
        /// </summary>
        private const string FQL_QUERY = "SELECT uid_from, time, message FROM friend_request WHERE uid_to = me()";

        /// <summary>
        /// Serves as both the title and the Growl notification name, and matches the FRIEND_REQUEST
        /// name that Growler.RegisterGrowl registers.
        /// </summary>
        public const string notificationType = FacebookNotificationType.FRIEND_REQUEST;

        //Variables for growling control
        private const short QUEUE_SIZE = 100;

        /// <summary>
        /// Static, so ids recorded through one instance still suppress repeats in a later instance.
        /// Once it holds more than QUEUE_SIZE ids the oldest are dropped, so a request older than
        /// the last 100 recorded could be shown again.
        /// </summary>
        private static Queue<string> growledPosts = new Queue<string>();

        //for the very first loading we don't want notifications. 
        private bool isInitialLoading;

        public FacebookFriendRequests(Boolean isInitialLoading)
        {
            this.isInitialLoading = isInitialLoading;
        }

        public void GetFriendRequestObjects()
        {
            // Without a connected session nothing is queried and the call only logs.
            if (FacebookSession.Connected())
            {
                FacebookClient session = new FacebookClient(FacebookSession._accessToken);
                dynamic friendRequestsArray = null;
                try
                {
                    // On either caught exception below, friendRequestsArray stays null and the
                    // loop is skipped, so a failed poll sends nothing.
                    friendRequestsArray = session.Query(FQL_QUERY);
                }
                catch (System.Net.WebException wex)
                {
                    FacebookGrowler.Logging.Log("An error occured while executing the GetFriendRequestObjects query. The error message was: " + wex.Message);
                }
                catch (FacebookOAuthException foe)
                {
                    //show login dialog
                    FacebookSession.Login();
                    // The login dialog is shown before logging, and this pass then sends nothing.
                    FacebookGrowler.Logging.Log("FacebookOAuthException: Showing Login Dialog. The error message was '" + foe.Message + "'.");
                }

                if (friendRequestsArray != null)
                {
                    //complex (dynamic) object.
                    foreach (JsonObject friendRequest in friendRequestsArray)
                    {
                        var fromId = (string)friendRequest["uid_from"];
                        // time is read as a string holding a Unix timestamp; it is converted to
                        // local time for the message.
                        var time = (string)friendRequest["time"];

                        //get info about person with this ID
                        IDictionary<string, object> userInfo = (IDictionary<string, object>)session.Get(fromId);

                        //send growl
                        GrowlMessagePackage gmp = new GrowlMessagePackage();


                        gmp.icon = "https://graph.facebook.com/" + fromId + "/picture?access_token=" + FacebookSession._accessToken;
                        // The id joins sender and time, e.g. sender 42 at time 1300000000 gives
                        // "42_1300000000", so a later request from the same sender counts as new.
                        gmp.id = fromId + "_" + time;
                        gmp.link = "http://www.facebook.com/profile.php?id=" + fromId;
                        gmp.title = notificationType;
                        gmp.notificationType = notificationType;
                        gmp.message = "New friend request received from " + (string)userInfo["name"] + ". Time: " + DateTimeConvertor.FromUnixTime(time).ToLocalTime();

                        GrowlIt(gmp);

                        // Logs the user-info dictionary through its ToString.
                        FacebookGrowler.Logging.Log(userInfo.ToString());
                    }
                }
            }
            else
            {
                FacebookGrowler.Logging.Log("Not connected when retrieving friend requests.");
            }
        }

        /// <summary>
        /// Sends the package unless its id is already queued; a null id is never treated as a
        /// duplicate. The id is recorded even when the initial-load check suppresses display, which
        /// is how the first pass marks existing requests as seen.
        /// </summary>
        private void GrowlIt(GrowlMessagePackage gmp)
        {
            //skip Growling if necessary.
            if ((gmp.id == null) || (!growledPosts.Contains(gmp.id)))
            {
                // A new connector is built from settings on each call; ServerPort must parse as an
                // integer or Convert.ToInt32 throws.
                GrowlConnector growl = new GrowlConnector(
                    FacebookGrowler.Settings.GetSetting("ServerPassword"),
                    FacebookGrowler.Settings.GetSetting("ServerAddress"),
                    Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));


                //Append post time in the title if settings say so.
                if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("IncludeTimeInGrowlTitle")))
                    gmp.title += " (" + DateTime.Now.ToShortTimeString() + ")";

                Notification notification = new Notification(
                    FacebookGrowler.Settings.GetSetting("AppName"),
                    FacebookFriendRequests.notificationType,
                    null,
                    gmp.title,
                    gmp.message);

                // A null icon falls back to the bundled logo; otherwise the icon URL is passed to
                // Growl.
                if (gmp.icon == null)
                    notification.Icon = FacebookGrowler.Properties.Resources.FaceBook_Logo;
                else
                    notification.Icon = gmp.icon;

                //Don't growl at the loading stage. Otherwise you'd be in for a growl-bang! ha ha ha 
                Boolean growlOnStartup = Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("GrowlFriendRequestsOnStartup"));
                // Setting GrowlFriendRequestsOnStartup to true shows requests even on the first
                // load.
                if ((!isInitialLoading) || (growlOnStartup))
                {
                    // With a link, it is sent as a URL callback context with the notification; a
                    // null or empty link sends a plain notification.
                    if ((gmp.link == null) || (gmp.link == ""))
                        growl.Notify(notification);
                    else
                    {
                        CallbackContext callBackContext = new CallbackContext(gmp.link);
                        growl.Notify(notification, callBackContext);
                    }
                }

                //add it to the list of already notified posts.
                growledPosts.Enqueue(gmp.id);
                //remove posts from the list, should it exceed the queue size.
                //Queue limited to 100 entries.
                while (growledPosts.Count > QUEUE_SIZE)
                    growledPosts.Dequeue();
            }
        }

        /// <summary>
        /// Data holder filled per request; GrowlIt reads title, message, icon, link and id.
        /// </summary>
        private class GrowlMessagePackage
        {
            public string title;
            public string message;
            public string icon;
            public string link;
            public string notificationType;
            public string id;
        }
    }
}
