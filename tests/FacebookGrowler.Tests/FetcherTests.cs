/*
 * Tests each fetcher from a canned Graph reply to the Growl messages it sends. Each test resets
 * StandIns, registers JSON replies under Graph file names with StandIns.Graph, runs a fetcher's
 * fetch and send steps, and compares the result of StandIns.Growled with the expected lines. The
 * repeated passes expect an empty list, so Growled must return only what was sent since its
 * previous call. Ids come from StandIns.NewId because the sent-id queues are static, as in
 * FacebookNotifications, and an id used by an earlier test would be skipped.
 */
using System;
using System.IO;
using Facebook;
using Xunit;

namespace FacebookGrowler.Tests
{
    /// <summary>
    /// Each fetcher as Form1.GetAllData runs it, against the Graph and Growl stand-ins.
    /// </summary>
    public class FetcherTests
    {
        [Fact]
        public void WallPhotoWithoutMessageIsSentUnderThePostsName()
        {
            StandIns.Reset();
            string id = StandIns.NewId();
            StandIns.Graph("me/feed.json", "{'data': [{'id': '" + id + "', 'type': 'photo', 'from': {'id': '200', 'name': 'Ann Smith'}, 'message': '', 'name': 'Holiday photos', 'link': 'http://www.facebook.com/photo.php?fbid=3'}]}");
            FacebookWallPosts wallPosts = new FacebookWallPosts(false);
            wallPosts.GetWallPosts();
            wallPosts.GrowlAllWallPosts();
            // Each recorded line is the message type, notification name, title, text, icon and
            // callback target joined by " | ". The icon is a URL or "(image)" for a bitmap. With
            // an empty message, the post's name "Holiday photos" becomes the text.
            Assert.Equal(new[] { "NOTIFY Facebook Wall Post | Ann Smith shared a photo on your wall | Holiday photos | icon: (image) | callback: http://www.facebook.com/photo.php?fbid=3" }, StandIns.Growled());
        }

        [Fact]
        public void NewsFeedStatusLinksToThePostersProfile()
        {
            StandIns.Reset();
            StandIns.Graph("me/home.json", "{'data': [{'id': '" + StandIns.NewId() + "', 'type': 'status', 'from': {'id': '300', 'name': 'Dora Lee'}, 'message': 'Off to the mountains.', 'icon': 'http://example.com/status.gif'}]}");
            FacebookNewsFeed newsFeed = new FacebookNewsFeed(false);
            newsFeed.GetNewsFeedPosts();
            newsFeed.GrowlAllNewsFeedPosts();
            // A status has no link, so the callback is a profile URL built from the sender id 300.
            // The entry's "icon" is passed on as an icon URL.
            Assert.Equal(new[] { "NOTIFY Facebook News Feed Posting | Dora Lee | Off to the mountains. | icon: http://example.com/status.gif | callback: http://www.facebook.com/profile.php?id=300" }, StandIns.Growled());
        }

        [Fact]
        public void InitialLoadSendsNothingAndASecondPassDoesNotRepeat()
        {
            // Both entries use fresh ids, so only this test's passes can have queued them.
            StandIns.Reset();
            string first = "{'id': '" + StandIns.NewId() + "', 'type': 'link', 'from': {'id': '301', 'name': 'Ed King'}, 'message': 'Worth a look', 'name': 'News story'}";
            string second = "{'id': '" + StandIns.NewId() + "', 'type': 'video', 'from': {'id': '302', 'name': 'Fay Wong'}, 'message': 'Cats', 'name': 'Cat video'}";
            StandIns.Graph("me/home.json", "{'data': [" + first + "]}");
            // On the true pass the post is recorded without being sent. On the false pass its id
            // is already queued, so nothing is sent either time.
            foreach (bool initialLoad in new[] { true, false })
            {
                FacebookNewsFeed newsFeed = new FacebookNewsFeed(initialLoad);
                newsFeed.GetNewsFeedPosts();
                newsFeed.GrowlAllNewsFeedPosts();
                Assert.Empty(StandIns.Growled());
            }
            StandIns.Graph("me/home.json", "{'data': [" + second + ", " + first + "]}");
            for (int pass = 0; pass < 2; pass++)
            {
                FacebookNewsFeed newsFeed = new FacebookNewsFeed(false);
                newsFeed.GetNewsFeedPosts();
                newsFeed.GrowlAllNewsFeedPosts();
                // The first pass sends only the new video post, with an empty callback because it
                // has no link. The second pass finds both ids queued and sends nothing.
                Assert.Equal(pass == 0 ? new[] { "NOTIFY Facebook News Feed Posting | Fay Wong shared a video | Cats | icon: (image) | callback: " } : new string[0], StandIns.Growled());
            }
        }

        [Fact]
        public void FacebookNotificationsOnTheInitialLoadFollowTheSetting()
        {
            foreach (string growlOnStartup in new[] { "False", "True" })
            {
                // Reset takes setting name and value pairs. With "False" the initial load only
                // queues the id. With "True", the test in GrowlAllNotifications (!isInitialLoading
                // || growlOnStartup) lets the send through even though this is an initial load.
                StandIns.Reset("GrowlFbNotificationsOnStartup", growlOnStartup, "IncludeTimeInGrowlTitle", "True");
                StandIns.Graph("me/notifications.json", "{'data': [{'id': 'notif_" + StandIns.NewId() + "', 'from': {'id': '200', 'name': 'Ann Smith'}, 'title': 'Ann Smith commented on your status.', 'link': 'http://www.facebook.com/100/posts/1'}]}");
                FacebookNotifications notifications = new FacebookNotifications(true);
                notifications.GetNotifications();
                notifications.GrowlAllNotifications();
                // IncludeTimeInGrowlTitle is "True", so the title gets the current short time in
                // parentheses after the sender name.
                string time = " (" + DateTime.Now.ToShortTimeString() + ")";
                Assert.Equal(growlOnStartup == "True" ? new[] { "NOTIFY Facebook Notifications | Ann Smith" + time + " | Ann Smith commented on your status. | icon: (image) | callback: http://www.facebook.com/100/posts/1" } : new string[0], StandIns.Growled());
            }
        }

        [Fact]
        public void MessagesSendNewRepliesAndNewThreadsOnce()
        {
            StandIns.Reset();
            string thread = StandIns.NewId(), single = StandIns.NewId();
            string comment1 = "{'id': '" + thread + "_1', 'from': {'id': '100', 'name': 'Sam Sample'}, 'message': 'Sure, at noon.'}";
            string comment2 = "{'id': '" + thread + "_2', 'from': {'id': '200', 'name': 'Ann Smith'}, 'message': 'See you then.'}";
            string start = "{'id': '" + thread + "', 'from': {'id': '200', 'name': 'Ann Smith'}, 'to': {'data': [{'name': 'Ann Smith'}, {'name': 'Sam Sample'}]}, 'subject': 'Lunch', 'message': 'Lunch on Friday?', 'comments': {'data': [";
            string paging = "], 'paging': {'next': 'https://graph.facebook.com/" + thread + "/comments?limit=25&__paging_token=" + thread + "_";
            StandIns.Graph("me/inbox.json", "{'data': [" + start + comment1 + paging + "1'}}}]}");
            // The initial load sees the thread with only its first reply and sends nothing.
            new FacebookMessages(true).GetMessages();
            Assert.Empty(StandIns.Growled());

            // The reply ending _2 and the single message with a new id are new, and the reply
            // ending _1 was already seen. The first pass sends a reply notice and a new-thread
            // notice; the second pass sends nothing.
            StandIns.Graph("me/inbox.json", "{'data': [" + start + comment1 + ", " + comment2 + paging + "2'}}}, {'id': '" + single + "', 'from': {'id': '201', 'name': 'Carl Jones'}, 'to': {'data': [{'name': 'Sam Sample'}]}, 'message': 'Are you coming?'}]}");
            for (int pass = 0; pass < 2; pass++)
            {
                new FacebookMessages(false).GetMessages();
                Assert.Equal(pass == 0 ? new[] {
                    "NOTIFY Facebook Message | New message reply from Ann Smith | See you then. | icon: (image) | callback: ",
                    "NOTIFY Facebook Message | New message thread from Carl Jones | Are you coming? | icon: (image) | callback: " } : new string[0], StandIns.Growled());
            }

            // Once the thread outgrows the page, the page holds only its newest replies.
            string comment3 = "{'id': '" + thread + "_3', 'from': {'id': '200', 'name': 'Ann Smith'}, 'message': 'Bring the tickets.'}";
            // The page now holds only replies _2 and _3, and only _3 has not been seen before.
            StandIns.Graph("me/inbox.json", "{'data': [" + start + comment2 + ", " + comment3 + paging + "3'}}}]}");
            new FacebookMessages(false).GetMessages();
            Assert.Equal(new[] { "NOTIFY Facebook Message | New message reply from Ann Smith | Bring the tickets. | icon: (image) | callback: " }, StandIns.Growled());
        }

        [Fact]
        public void FriendRequestNamesTheUserAndTheLocalTime()
        {
            StandIns.Reset();
            string uid = StandIns.NewId();
            // The time 1325170800 is 205200 seconds before 2012-01-01 00:00 UTC, that is
            // 2011-12-29 15:00 UTC, which FromUnixTime would return and the expected text shows in
            // local time. The sender's name comes from a second lookup of the uid itself.
            StandIns.Graph("fql.json", "{'data': [{'uid_from': '" + uid + "', 'time': '1325170800', 'message': 'Hi'}]}");
            StandIns.Graph(uid + ".json", "{'id': '" + uid + "', 'name': 'Bob Brown'}");
            new FacebookFriendRequests(false).GetFriendRequestObjects();
            DateTime time = new DateTime(2011, 12, 29, 15, 0, 0, DateTimeKind.Utc).ToLocalTime();
            Assert.Equal(new[] { "NOTIFY Friend Request | Friend Request | New friend request received from Bob Brown. Time: " + time + " | icon: https://graph.facebook.com/" + uid + "/picture?access_token=" + StandIns.TOKEN + " | callback: http://www.facebook.com/profile.php?id=" + uid }, StandIns.Growled());
        }

        [Fact]
        public void PokeIsSentOnceAfterTheInitialLoad()
        {
            StandIns.Reset();
            // The poke has no "id", and created_time carries the fresh value instead. The poke has
            // no message, so the expected text between the bars is empty.
            StandIns.Graph("me/pokes.json", "{'data': [{'from': {'id': '202', 'name': 'Gus Hill'}, 'created_time': '" + StandIns.NewId() + "'}]}");
            for (int pass = 0; pass < 2; pass++)
            {
                new FacebookPokes(false).GetPokes();
                Assert.Equal(pass == 0 ? new[] { "NOTIFY Facebook Pokes | Gus Hill poked you |  | icon: https://graph.facebook.com/202/picture?access_token=" + StandIns.TOKEN + " | callback: http://www.facebook.com/profile.php?id=202" } : new string[0], StandIns.Growled());
            }
        }

        [Fact]
        public void OAuthErrorReplyOpensTheLoginAndSendsNothing()
        {
            // LoggingEnabled must be "True" for the log file checked below to be written.
            StandIns.Reset("LoggingEnabled", "True");
            StandIns.Graph("me/pokes.json", "{'error': {'type': 'OAuthException', 'message': 'Error validating access token.'}}");
            StandIns.AnswerLoginDialog(null);
            new FacebookPokes(false).GetPokes();
            Assert.Empty(StandIns.Growled());
            Assert.Contains("FacebookOAuthException: Showing Login Dialog. The error message was 'Error validating access token.'.", File.ReadAllText(Path.Combine(StandIns.AppFolder, "FacebookGrowlerLog.txt")));
            // The dialog answer leaves the stored access token unchanged, since only OK in the
            // login dialog saves a new one.
            Assert.Equal(StandIns.TOKEN, Settings.GetSetting("accessToken"));
        }
    }
}
