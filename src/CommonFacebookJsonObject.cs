/*
 * Holds the fields of one Facebook post, read or written by code elsewhere. The constructor sets
 * every one of the fourteen fields to an empty string, so a new instance has no null fields until
 * a caller assigns one.
 */
namespace FacebookGrowler
{
    class CommonFacebookJsonObject
    {
        public string id;
        public string post_from_name;
        public string post_from_id;
        public string picture;
        public string link;
        public string source;
        public string title;
        public string message;
        public string postName;
        public string postTitle;
        public string caption;
        public string description;
        public string icon;
        public string type;

        public CommonFacebookJsonObject()
        {
            id = "";
            post_from_name = "";
            post_from_id = "";
            picture = "";
            link = "";
            message = "";
            source = "";
            title = "";
            postName = "";
            postTitle = "";
            caption = "";
            icon = "";
            description = "";
            type = "";
        }
    }
}
