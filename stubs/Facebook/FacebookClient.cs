// Stand-in for the Facebook C# SDK (namespace Facebook), which NuGet does not serve: only the members
// that FacebookGrowler calls, reading the Graph API over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;

namespace Facebook
{
    /// <summary>
    /// Sends Graph API and FQL requests with an access token and turns the JSON replies into
    /// JsonObject, JsonArray and plain values.
    /// </summary>
    public class FacebookClient
    {
        private readonly string accessToken;

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        /// <summary>
        /// The Graph address is read on every request, so FACEBOOK_GRAPH_URL can point it elsewhere.
        /// </summary>
        private static string GraphAddress()
        {
            string address = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL");
            if (String.IsNullOrEmpty(address))
                address = "https://graph.facebook.com/";
            return address.TrimEnd('/') + "/";
        }

        public object Get(string path)
        {
            string url = GraphAddress() + path.TrimStart('/');
            url += (url.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(accessToken ?? "");
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    return Parse(client.DownloadString(url));
                }
            }
            catch (WebException wex)
            {
                // An OAuth error reply becomes a FacebookOAuthException; other failures stay WebExceptions.
                if (wex.Response == null)
                    throw;
                string body = new StreamReader(wex.Response.GetResponseStream()).ReadToEnd();
                JsonObject reply = null;
                try
                {
                    reply = Parse(body) as JsonObject;
                }
                catch (ArgumentException)
                {
                }
                JsonObject error = reply != null && reply.ContainsKey("error") ? reply["error"] as JsonObject : null;
                if (error != null && "OAuthException".Equals(error["type"]))
                    throw new FacebookOAuthException((string)error["message"]);
                throw;
            }
        }

        /// <summary>
        /// Runs an FQL query and returns the reply's "data" array.
        /// </summary>
        public object Query(string fql)
        {
            return ((JsonObject)Get("fql?q=" + Uri.EscapeDataString(fql)))["data"];
        }

        private static object Parse(string json)
        {
            return ToJson(new JavaScriptSerializer().DeserializeObject(json));
        }

        private static object ToJson(object value)
        {
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
            {
                JsonObject obj = new JsonObject();
                foreach (KeyValuePair<string, object> pair in dictionary)
                    obj[pair.Key] = ToJson(pair.Value);
                return obj;
            }
            object[] array = value as object[];
            if (array != null)
            {
                JsonArray list = new JsonArray();
                foreach (object item in array)
                    list.Add(ToJson(item));
                return list;
            }
            return value;
        }
    }

    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return new JavaScriptSerializer().Serialize(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return new JavaScriptSerializer().Serialize(this);
        }
    }

    public class FacebookOAuthException : Exception
    {
        public FacebookOAuthException(string message)
            : base(message)
        {
        }
    }

    public static class DateTimeConvertor
    {
        /// <summary>
        /// The UTC time that many seconds after 1970-01-01.
        /// </summary>
        public static DateTime FromUnixTime(string seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToDouble(seconds, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
