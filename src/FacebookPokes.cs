/*
 * Fetches the user's pokes from the Graph API and turns each into a Growl notification naming who
 * poked. GetPokes reads the poke list, builds a package per poke and passes it to GrowlIt. GrowlIt
 * skips ids already kept in a static queue and, while isInitialLoading is set, records ids without
 * showing anything. Unlike friend requests, no setting overrides that first-load silence.
 */
using System.Windows.Forms;
using Facebook;
using System.Collections.Generic;
using System;
using Growl.Connector;

namespace FacebookGrowler
{
    internal class FacebookPokes
    {
        /// <summary>
        /// Static, so ids recorded by one instance still suppress repeats in later instances;
        /// trimmed to QUEUE_SIZE entries by GrowlIt.
        /// </summary>
        static Queue<string> growledPosts = new Queue<string>();

        private const string GRAPH_ADDRESS = "/me/pokes";

        /// <summary>
        /// Notifications go out under this name, the registered POKES type.
        /// </summary>
        public const string notificationType = FacebookNotificationType.POKES;

        //Variables for growling control
        private const short QUEUE_SIZE = 100;

        //for the very first loading we don't want notifications. 
        private bool isInitialLoading;

        public FacebookPokes(Boolean isInitialLoading)
        {
            this.isInitialLoading = isInitialLoading;
        }

        public void GetPokes()
        {
            if (FacebookSession.Connected())
            {
                FacebookClient session = new FacebookClient(FacebookSession._accessToken);

                // Starts empty so that if the Graph call throws, the loop below runs zero times
                // instead of failing.
                JsonArray pokesArray = new JsonArray();

                try
                {
                    dynamic result = session.Get(GRAPH_ADDRESS);

                    // The Graph response wraps the list of pokes in its "data" field.
                    pokesArray = (JsonArray)result["data"];
                }
                catch (FacebookOAuthException foe)
                {
                    //login required exception. 
                    FacebookSession.Login();
                    FacebookGrowler.Logging.Log("FacebookOAuthException: Showing Login Dialog. The error message was '" + foe.Message + "'.");
                }
                catch (Exception e)
                {
                    // Any other failure is only logged; nothing is sent this pass.
                    FacebookGrowler.Logging.Log("Exception. There was a general exception. The error message was '" + e.Message + "'.");
                }

                foreach (JsonObject poke in pokesArray)
                {
                    GrowlMessagePackage pkg = new GrowlMessagePackage();

                    // Each poke carries a "from" object with the poker's name and id.
                    var fromInfo = (JsonObject)poke["from"];

                    var fromName = (string)fromInfo["name"];
                    var fromId = (string)fromInfo["id"];
                    var createdTime = (string)poke["created_time"];

                    // The id joins time and sender, e.g. "2011-01-01T10:00:00+0000_42", so a
                    // repeated poke with a new time counts as new.
                    pkg.id = createdTime + "_" + fromId;

                    pkg.title = fromName + " poked you";
                    pkg.icon = "https://graph.facebook.com/" + fromId + "/picture?access_token=" + FacebookSession._accessToken;
                    pkg.link = "http://www.facebook.com/profile.php?id=" + fromId;
                    pkg.notificationType = FacebookNotificationType.POKES;
                    // Empty message: the title already says who poked.
                    pkg.message = "";

                    GrowlIt(pkg);
                }
            }
            else
            {
                // Not logged 
                FacebookGrowler.Logging.Log("Not logged in when retrieving Facebook pokes.");
            }
        }

        /// <summary>
        /// Sends unless the id is already queued; a null id is never treated as a duplicate. The id
        /// is queued even when display is suppressed on the initial load.
        /// </summary>
        private void GrowlIt(GrowlMessagePackage gmp)
        {
            //skip Growling if necessary.
            if( (gmp.id == null) || ! growledPosts.Contains(gmp.id))
            {
                GrowlConnector growl = new GrowlConnector(
                    FacebookGrowler.Settings.GetSetting("ServerPassword"),
                    FacebookGrowler.Settings.GetSetting("ServerAddress"),
                    Convert.ToInt32(FacebookGrowler.Settings.GetSetting("ServerPort")));
                

                //Append post time in the title if settings say so.
                if (Convert.ToBoolean(FacebookGrowler.Settings.GetSetting("IncludeTimeInGrowlTitle")))
                    gmp.title += " (" + DateTime.Now.ToShortTimeString() + ")";
                
                Notification notification = new Notification(
                    FacebookGrowler.Settings.GetSetting("AppName"),
                    notificationType,
                    null,
                    gmp.title,
                    gmp.message);

                // A null icon falls back to the bundled logo; otherwise the picture URL is used.
                if (gmp.icon == null)
                    notification.Icon = FacebookGrowler.Properties.Resources.FaceBook_Logo;
                else
                    notification.Icon = gmp.icon;

                //Don't growl at the loading stage. Otherwise you'd be in for a growl-bang! ha ha ha 
                if (!isInitialLoading)
                {
                    // A non-empty link goes out as a URL callback context; a null or empty link
                    // sends a plain notification.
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
        /// Data holder filled per poke; GrowlIt reads title, message, icon, link and id.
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
