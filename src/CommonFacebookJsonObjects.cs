/*
 * Fetches one Graph list with the session's access token and turns each entry of its "data" array
 * into a CommonFacebookJsonObject, stored in FbObjectDict under its id. GetObjects first calls
 * FacebookSession.Connected, which makes its own /me request and raises the connection-text event,
 * so each fetch makes two requests. An OAuth failure opens the login dialog and any other
 * exception is only logged; in both cases the dictionary keeps every entry added before the
 * failure.
 */
using System;
using System.Collections.Generic;
using Facebook;

namespace FacebookGrowler
{
    /// <summary>
    /// Reads a Graph list such as /me/home or /me/feed into CommonFacebookJsonObject items keyed
    /// by their id.
    /// </summary>
    class CommonFacebookJsonObjects
    {
        /// <summary>
        /// Stays empty, never null, when the fetch fails or there is no connection.
        /// </summary>
        public Dictionary<string, CommonFacebookJsonObject> FbObjectDict = new Dictionary<string, CommonFacebookJsonObject>();

        public void GetObjects(string graphAddress)
        {
            if (FacebookSession.Connected())
            {
                FacebookClient session = new FacebookClient(FacebookSession._accessToken);
                try
                {
                    // A reply without "data" makes the indexer throw KeyNotFoundException, which
                    // the general catch below logs.
                    JsonObject result = (JsonObject)session.Get(graphAddress);
                    foreach (JsonObject item in (JsonArray)result["data"])
                    {
                        CommonFacebookJsonObject fbObject = new CommonFacebookJsonObject();
                        fbObject.id = Field(item, "id");
                        // An entry without "from" gets an empty object, so its sender name and id
                        // both become "".
                        JsonObject from = item.ContainsKey("from") ? (JsonObject)item["from"] : new JsonObject();
                        fbObject.post_from_name = Field(from, "name");
                        fbObject.post_from_id = Field(from, "id");
                        fbObject.picture = Field(item, "picture");
                        fbObject.link = Field(item, "link");
                        fbObject.source = Field(item, "source");
                        fbObject.title = Field(item, "title");
                        fbObject.message = Field(item, "message");
                        fbObject.postName = Field(item, "name");
                        fbObject.caption = Field(item, "caption");
                        fbObject.description = Field(item, "description");
                        fbObject.icon = Field(item, "icon");
                        fbObject.type = Field(item, "type");
                        // Uses the indexer rather than Add, so a repeated id replaces the earlier
                        // entry instead of throwing, and an entry without an id is stored under
                        // "".
                        FbObjectDict[fbObject.id] = fbObject;
                    }
                }
                catch (FacebookOAuthException foe)
                {
                    //login required exception.
                    FacebookSession.Login();
                    // Login shows a modal dialog, so this line is logged only after that dialog
                    // closes.
                    FacebookGrowler.Logging.Log("FacebookOAuthException: Showing Login Dialog. The error message was '" + foe.Message + "'.");
                }
                catch (Exception e)
                {
                    FacebookGrowler.Logging.Log("Exception. There was a general exception while getting " + graphAddress + ". The error message was '" + e.Message + "'.");
                }
            }
            else
            {
                FacebookGrowler.Logging.Log("Not logged in when retrieving " + graphAddress + ".");
            }
        }

        /// <summary>
        /// A field the item lacks gives "", as the constructor of CommonFacebookJsonObject sets.
        /// </summary>
        private static string Field(JsonObject item, string key)
        {
            // Any value that is not a string is turned into text by ToString; a nested object or
            // array gives its JSON text through the overrides in JsonObject and JsonArray.
            return item.ContainsKey(key) && item[key] != null ? item[key].ToString() : "";
        }
    }
}
