/*
 * Holds the notification names shared by the fetch classes and Growler.RegisterGrowl. Each string
 * is both the registered Growl type name and its display name.
 */
namespace FacebookGrowler
{
    static class FacebookNotificationType
    {
        public const string FACEBOOK_MESSAGE = "Facebook Message";
        public const string WALL_POST = "Facebook Wall Post";
        public const string NEWS_FEED = "Facebook News Feed Posting";
        public const string APP_UPDATE = "Application Update";
        public const string FACEBOOK_NOTIFICATIONS = "Facebook Notifications";
        public const string FRIEND_REQUEST = "Friend Request";
        public const string POKES = "Facebook Pokes";
    }
}
