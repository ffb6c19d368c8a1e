/*
 * Plain data holder for one wall post. Every field starts as an empty string rather than null, so
 * string comparisons on an unset field do not throw.
 */
using Facebook;

namespace FacebookGrowler
{
    internal class FacebookWallPost
    {
        public string id = "";
        public string post_from_name = "";
        public string post_from_id = "";
        public string picture = "";
        public string link = "";
        public string source = "";
        public string title = "";
        public string message = "";
        public string postName = "";
        public string postTitle = "";
        public string caption = "";
        public string description = "";
        public string icon = "";
        public string type = "";
    }
}
