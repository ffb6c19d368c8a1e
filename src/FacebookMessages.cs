/*
 * Polls the Graph API inbox and sends a Growl notification for each message it has not reported
 * yet. GetMessages walks each thread and reads a running message number from the paging token in
 * the comments node. It compares that number with a per-thread count kept in a static dictionary
 * and passes only the new tail of the comments to GetNewMessagesFromJsonObject. That method sends
 * each message through GrowlIt, which skips ids held in a static bounded queue. Because this state
 * is static, an instance built for initial loading seeds the counts that later polling instances
 * compare against.
 */
namespace FacebookGrowler
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Facebook;
    using FacebookGrowler.Properties;
    using Growl.Connector;

    internal class FacebookMessages
    {
        private const string GRAPH_ADDRESS = "/me/inbox";
        public const string notificationType = FacebookNotificationType.FACEBOOK_MESSAGE;
        /// <summary>
        /// Upper bound on remembered notification ids; once the queue holds more than 100, the
        /// oldest ids are dropped first.
        /// </summary>
        private const short QUEUE_SIZE = 100;

        /// <summary>
        /// When true, GetMessages only records per-thread counts, and GrowlIt skips sending but
        /// still remembers the id, so nothing from the first scan is reported later.
        /// </summary>
        private bool isInitialLoading;

        /// <summary>
        /// Shared by all instances; GrowlIt checks it so the same message id is not notified twice
        /// within the last hundred ids.
        /// </summary>
        private static Queue<string> growledPosts = new Queue<string>();
        private static Dictionary<string, JsonObject> lastMessageThreads = new Dictionary<string, JsonObject>();
        /// <summary>
        /// Thread id to the number parsed from that thread's paging token, or 0 for threads without
        /// a comments node.
        /// </summary>
        private static Dictionary<string, int> lastMessageSeenInThread = new Dictionary<string, int>();
        /// <summary>
        /// Per instance, filled with each thread seen by GetMessages; because Dictionary.Add throws
        /// on a repeated key, a thread id may be added only once per instance.
        /// </summary>
        private Dictionary<string, JsonObject> thisMessageThreads = new Dictionary<string, JsonObject>();

        /// <summary>
        /// One package is reused for every message in a thread, and each field is overwritten
        /// before each GrowlIt call.
        /// </summary>
        private class GrowlMessagePackage
        {
            public string title = "";
            public string message = "";
            public string icon = "";
            public string link = "";
            public string notificationType = "";
            public string id = "";
        }

        public FacebookMessages(bool isInitialLoad)
        {
            isInitialLoading = isInitialLoad;
        }

        public void GetMessages()
        {
            if (FacebookSession.Connected())
            {
                Logging.Log("GetMessages");
                FacebookClient fb = new FacebookClient(FacebookSession._accessToken);

                Logging.Log("Getting /me/inbox");
                // Starts empty so that a failed request leaves the loop below with zero threads
                // instead of a null array.
                JsonArray inbox = new JsonArray();
                try
                {
                    var result = (IDictionary<string, object>)fb.Get(GRAPH_ADDRESS);
                    Logging.Log("result = " + result.ToString());
                    inbox = (JsonArray)(result["data"]);
                }
                catch (FacebookOAuthException exception)
                {
                    // After an OAuth failure the login dialog is shown and this pass continues
                    // with the empty inbox.
                    FacebookSession.Login();
                    Logging.Log("FacebookOAuthException: Showing Login Dialog. The error message was '" + exception.Message + "'.");
                }
                catch (Exception ex)
                {
                    Logging.Log("Exception. There was a general exception. The error message was '" + ex.Message + "'.");
                }

                Logging.Log("There are " + inbox.Count + " threads in the JSON object");
                foreach (JsonObject fjo in inbox)
                {
                    Logging.Log("Checking a thread");
                    JsonObject toGroup = (JsonObject)fjo["to"];
                    JsonArray recipients = (JsonArray)toGroup["data"];

                    // Recipient names are joined for the log only; for example, A, B and C give "A
                    // and B and C".
                    string thisGroup = "";
                    bool first = true;
                    foreach (JsonObject recipient in recipients)
                    {
                        if (!first)
                            thisGroup += " and ";
                        first = false;
                        thisGroup += recipient["name"];
                    }

                    Logging.Log("Examining a thread between " + thisGroup + ".");

                    string threadId = (string)fjo["id"];
                    if (fjo.ContainsKey("comments"))
                    {
                        JsonObject comments = (JsonObject)fjo["comments"];
                        JsonObject paging = (JsonObject)comments["paging"];

                        // The next-page URL carries a __paging_token of the form threadId_N; with
                        // thread id 123 and token 123_5, the number 5 is kept. The indexer throws
                        // if the token is absent, and ToInt16 throws on a non-numeric or
                        // out-of-range remainder.
                        var pagingParams = GetParams((string)paging["next"]);

                        string last_id = pagingParams["__paging_token"];
                        int lastMessageNumber = System.Convert.ToInt16(last_id.Replace(threadId + "_", ""));
                        Logging.Log("The thread message id is " + last_id + " and the lastMessageNumber is " + lastMessageNumber);

                        // For example, stored 5, now 8, with 25 entries in data: the start index
                        // is 25 - 3 = 22, so entries 22 to 24 are sent. Math.Max keeps the index
                        // at 0 when more is new than is present.
                        if (lastMessageSeenInThread.ContainsKey(threadId))
                        {
                            //we have seen this thread
                            if (lastMessageNumber > lastMessageSeenInThread[threadId])
                            {
                                // and there are newer messages
                                Logging.Log("Adding a new reply to an existing thread");
                                // The comments data holds the newest replies, so the new ones are
                                // its last (lastMessageNumber - stored count) entries.
                                if (!isInitialLoading)
                                    GetNewMessagesFromJsonObject(fjo, Math.Max(0, ((JsonArray)comments["data"]).Count - (lastMessageNumber - lastMessageSeenInThread[threadId])));
                                // update the dictionary entry
                                lastMessageSeenInThread[threadId] = lastMessageNumber;
                            }
                            else if (lastMessageNumber < lastMessageSeenInThread[threadId])
                            {
                                // Things are getting really strange.
                                // How did they delete a message? That doesn't seem possible.
                                Logging.Log("lastMessageNumber is less than lastMessageSeenInThread[threadId]. This should only happen if messages are deleted");
                                // The lower number is stored so that later growth is measured from
                                // it.
                                lastMessageSeenInThread[threadId] = lastMessageNumber;
                            }
                        }
                        else
                        {
                            //Not seen this thread before. This must be new. 
                            //If the previous post in this thread were newer than the last scanned time, we would have seen it.
                            //How many comments are in this thread?
                            Logging.Log("This is a thread that isn't in the dictionary yet. There are " + lastMessageNumber + " replies to this thread. This might be an initial loading.");
                            // A start index of 0 sends the thread's own message and every entry in
                            // its comments data.
                            if (!isInitialLoading)
                                GetNewMessagesFromJsonObject(fjo, 0);
                            // Add is used because the ContainsKey check above shows the key is
                            // absent.
                            lastMessageSeenInThread.Add(threadId, lastMessageNumber);
                        }
                    }
                    else
                    {
                        // missing comments node -- there isn't all the info
                        Logging.Log("Seeing a new thread with only one message. This is because the 'comments' key was not found");
                        // Without a comments node the thread is recorded with a count of 0, so any
                        // later positive count counts as new replies.
                        if (!isInitialLoading)
                        {
                            if (!lastMessageSeenInThread.ContainsKey(threadId))
                            {
                                //but we haven't seen this thread before
                                Logging.Log("Seeing a new thread and this is not the initial loading");
                                GetNewMessagesFromJsonObject(fjo, 0);
                                lastMessageSeenInThread.Add(threadId, 0);
                            }
                            else
                            {
                                Logging.Log("Seeing a new thread with only one post but it has already been recorded in the dictionary.");
                            }
                        }
                        else
                        {
                            // this might be the initial loading
                            Logging.Log("Initial loading for a message thread with only one message.");
                            // During initial loading the thread is only recorded, and a repeated
                            // thread id is not added twice.
                            if (!lastMessageSeenInThread.ContainsKey(threadId))
                                lastMessageSeenInThread.Add(threadId, 0);
                        }
                    }
                    // A thread id appearing twice in one inbox response would make this Add throw.
                    thisMessageThreads.Add(threadId, fjo);
                }
            }
            else
            {
                Logging.Log("Not logged in when retrieving facebook messages.");
            }
        }

        /// <summary>
        /// p is the first index in the comments data to send. When p is 0, the thread's own message
        /// is sent first as a new thread.
        /// </summary>
        private void GetNewMessagesFromJsonObject(JsonObject fjo, int p)
        {
            string fromName = "";
            GrowlMessagePackage gmp = new GrowlMessagePackage();
            gmp.notificationType = notificationType;

            if (p == 0)
            {
                // A missing sender leaves fromName empty, giving a title of "New message thread
                // from ".
                var from = (JsonObject)(fjo.ContainsKey("from") ? fjo["from"] : null);
                if (from != null)
                    fromName = (string)(from.ContainsKey("name") ? from["name"] : "");
                gmp.message = (string)(fjo.ContainsKey("message") ? fjo["message"] : "No message");

                gmp.id = (string)fjo["id"];
                string subject = (string)(fjo.ContainsKey("subject") ? fjo["subject"] : "");
                string icon = "";
                // For example, sender Ann and subject Hi give: New message thread from Ann "Hi".
                gmp.title = "New message thread from " + fromName + (subject.Equals("") ? "" : " \"" + subject + "\"");

                Logging.Log("Growling first message in a new thread: " + icon + ", " + gmp.message + "; from: " + fromName);
                GrowlIt(gmp);
            }
            if (fjo.ContainsKey("comments"))
            {
                JsonObject comments = (JsonObject)fjo["comments"];
                if (comments.ContainsKey("data"))
                {
                    Logging.Log("It does contain the data key");
                    JsonArray commentArray = (JsonArray)comments["data"];
                    // When p is at or past the array's count, the loop does not run and no reply
                    // is sent.
                    for (int i = p; i < commentArray.Count; i++)
                    {
                        JsonObject obj = (JsonObject)commentArray[i];
                        var from = (JsonObject)(obj.ContainsKey("from") ? obj["from"] : null);
                        if (from != null)
                            fromName = (string)(from.ContainsKey("name") ? from["name"] : "");
                        gmp.message = (string)(obj.ContainsKey("message") ? obj["message"] : "no message");
                        string subject = (string)(obj.ContainsKey("subject") ? obj["subject"] : "");
                        // A comment without an id gets an empty id, which GrowlIt then tracks like
                        // any other id, so a second such comment is skipped.
                        gmp.id = (string)(obj.ContainsKey("id") ? obj["id"] : "");
                        string link = "";
                        gmp.title = "New message reply from " + fromName + (subject.Equals("") ? "" : " \"" + subject + "\"");

                        Logging.Log("Growling reply to an existing thread: " + link + ", " + gmp.message + "; from: " + fromName);
                        GrowlIt(gmp);
                    }
                }
                else
                    Logging.Log("It does not contain the data key");
            }
            else
                Logging.Log("Something strange happened. p was not 0 and there was not a comments node");
        }

        /// <summary>
        /// Collects each name=value pair that follows a ? or &amp;; values stop at &amp;, = or #,
        /// and both parts are unescaped. For example, "...?a=1&amp;b=x%20y" gives a = "1" and b =
        /// "x y". ToDictionary throws if a name repeats.
        /// </summary>
        private static Dictionary<string, string> GetParams(string uri)
        {
            var matches = Regex.Matches(uri, @"[\?&](([^&=]+)=([^&=#]*))", RegexOptions.Compiled);
            return matches.Cast<Match>().ToDictionary(
                m => Uri.UnescapeDataString(m.Groups[2].Value),
                m => Uri.UnescapeDataString(m.Groups[3].Value)
            );
        }

        /// <summary>
        /// A null id always passes the check; connection settings are read again on every call.
        /// </summary>
        private void GrowlIt(GrowlMessagePackage gmp)
        {
            if (gmp.id == null || !growledPosts.Contains(gmp.id))
            {
                GrowlConnector growl = new GrowlConnector(Settings.GetSetting("ServerPassword"), Settings.GetSetting("ServerAddress"), Convert.ToInt32(Settings.GetSetting("ServerPort")));

                // The local short time is appended to the title of the reused package.
                if (Convert.ToBoolean(Settings.GetSetting("IncludeTimeInGrowlTitle")))
                    gmp.title = gmp.title + " (" + DateTime.Now.ToShortTimeString() + ")";

                Notification msg = new Notification(Settings.GetSetting("AppName"), notificationType, null, gmp.title, gmp.message);
                // GetNewMessagesFromJsonObject never sets an icon, so its messages use the
                // embedded logo.
                if (string.IsNullOrEmpty(gmp.icon))
                    msg.Icon = Resources.FaceBook_Logo;
                else
                    msg.Icon = gmp.icon;

                // During initial loading nothing is sent, but the id is still queued below so a
                // later pass will not send it.
                if (!isInitialLoading)
                {

                    if (gmp.link == null || gmp.link == "")
                    {
                        growl.Notify(msg);
                    }
                    else
                    {
                        // A non-empty link is passed as the callback context of the notification.
                        CallbackContext context = new CallbackContext(gmp.link);
                        growl.Notify(msg, context);
                    }
                }
                // The id is queued even when nothing was sent; then the oldest ids are removed
                // until at most 100 remain, so the 101st id pushes out the first.
                growledPosts.Enqueue(gmp.id);
                while (growledPosts.Count > QUEUE_SIZE)
                {
                    growledPosts.Dequeue();
                }
            }
        }
    }
}
