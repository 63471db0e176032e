// Stand-in for the Twity social-network client library, with only the members EventHandler calls.
// The client talks to an in-process stand-in of the social network's service (SocialService below):
// nothing is sent over the network. Each call takes one frame, like a web round trip.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Twity
{
    /// <summary>The app's keys and the tokens the service has handed out.</summary>
    public static class Oauth
    {
        /// <summary>The app's consumer (API) key.</summary>
        public static string consumerKey;
        /// <summary>The app's consumer (API) secret.</summary>
        public static string consumerSecret;
        /// <summary>The user's access token.</summary>
        public static string accessToken;
        /// <summary>The user's access token secret.</summary>
        public static string accessTokenSecret;
        /// <summary>The address where the user authorises the app; set by Client.GenerateRequestToken.</summary>
        public static string authorizeURL;

        internal static string bearerToken;
        internal static string requestToken;
    }

    /// <summary>Calls to the service, as coroutines that wait one frame and then run their callback.</summary>
    public static class Client
    {
        /// <summary>The signed-in user's screen name; set by GenerateAccessToken.</summary>
        public static string screenName;

        /// <summary>Gets an app bearer token from the consumer key and secret.</summary>
        public static IEnumerator GetOauth2BearerToken(Action<bool> callback)
        {
            yield return null;
            Oauth.bearerToken = SocialService.IssueBearerToken(Oauth.consumerKey, Oauth.consumerSecret);
            callback(Oauth.bearerToken != null);
        }

        /// <summary>Gets a request token and sets Oauth.authorizeURL; needs the bearer token.</summary>
        public static IEnumerator GenerateRequestToken(Action<bool> callback, string callbackUrl)
        {
            yield return null;
            Oauth.requestToken = SocialService.IssueRequestToken(Oauth.bearerToken);
            if (Oauth.requestToken != null)
                Oauth.authorizeURL = SocialService.AuthorizeAddress + Oauth.requestToken;
            callback(Oauth.requestToken != null);
        }

        /// <summary>Trades the request token and the user's PIN for the access token and screen name.</summary>
        public static IEnumerator GenerateAccessToken(string pin, Action<bool> callback)
        {
            yield return null;
            bool ok = SocialService.IssueAccessToken(Oauth.consumerKey, Oauth.requestToken, pin,
                out string token, out string secret, out string name);
            if (ok)
                (Oauth.requestToken, Oauth.accessToken, Oauth.accessTokenSecret, screenName) =
                    (null, token, secret, name);
            callback(ok);
        }

        /// <summary>Calls an API as the signed-in user; the callback gets success and the JSON answer.</summary>
        public static IEnumerator Post(string api, Dictionary<string, string> parameters, Action<bool, string> callback)
        {
            yield return null;
            bool ok = SocialService.Post(Oauth.consumerKey, Oauth.accessToken, Oauth.accessTokenSecret,
                api, parameters, out string response);
            callback(ok, response);
        }
    }

    /// <summary>
    /// In-process stand-in of the social network's service. Bearer and request tokens and media live in
    /// memory; access tokens follow a fixed recipe from the consumer key, so a saved one still works later.
    /// </summary>
    internal static class SocialService
    {
        internal const string AuthorizeAddress = "https://social.example/oauth/authorize?oauth_token=";
        const string ScreenName = "birdlover";

        static readonly HashSet<string> s_bearerTokens = new HashSet<string>();
        static readonly HashSet<string> s_requestTokens = new HashSet<string>();
        static readonly HashSet<long> s_media = new HashSet<long>();
        static long s_nextId = 1000;

        /// <summary>A bearer token for the app, or null without a consumer key and secret.</summary>
        internal static string IssueBearerToken(string key, string secret)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(secret))
                return null;
            string token = Derive("bearer", key + "&" + secret);
            s_bearerTokens.Add(token);
            return token;
        }

        /// <summary>A new request token, or null without a bearer token this service issued.</summary>
        internal static string IssueRequestToken(string bearer)
        {
            if (bearer == null || !s_bearerTokens.Contains(bearer))
                return null;
            string token = Derive("request", bearer + "&" + s_nextId++);
            s_requestTokens.Add(token);
            return token;
        }

        /// <summary>Trades a request token (once) and a non-empty PIN for the user's access token.</summary>
        internal static bool IssueAccessToken(string key, string requestToken, string pin,
            out string token, out string secret, out string screenName)
        {
            bool ok = requestToken != null && !string.IsNullOrEmpty(pin) && s_requestTokens.Remove(requestToken);
            token = ok ? AccessToken(key) : null;
            secret = ok ? AccessSecret(key) : null;
            screenName = ok ? ScreenName : null;
            return ok;
        }

        /// <summary>Runs an API call for a valid access token; the answer is JSON either way.</summary>
        internal static bool Post(string key, string token, string secret, string api,
            Dictionary<string, string> parameters, out string response)
        {
            if (string.IsNullOrEmpty(key) || token != AccessToken(key) || secret != AccessSecret(key))
                return Fail("Invalid or expired token.", out response);
            switch (api)
            {
                case "media/upload": return UploadMedia(parameters, out response);
                case "statuses/update": return UpdateStatus(parameters, out response);
                default: return Fail("Sorry, that page does not exist.", out response);
            }
        }

        static bool UploadMedia(Dictionary<string, string> parameters, out string response)
        {
            string text = parameters.GetValueOrDefault("media_data", string.Empty);
            if (!Convert.TryFromBase64String(text, new byte[text.Length], out int length) || length == 0)
                return Fail("media_data must be non-empty base64.", out response);
            long id = s_nextId++;
            s_media.Add(id);
            response = JsonSerializer.Serialize(new { media_id = id, media_id_string = id.ToString() });
            return true;
        }

        static bool UpdateStatus(Dictionary<string, string> parameters, out string response)
        {
            string status = parameters.GetValueOrDefault("status");
            if (string.IsNullOrEmpty(status))
                return Fail("Missing status.", out response);
            string idList = parameters.GetValueOrDefault("media_ids", string.Empty);
            foreach (string part in idList.Split(','))
            {
                if (!long.TryParse(part.Trim(), out long mediaId) || !s_media.Contains(mediaId))
                    return Fail("Unknown media_ids: " + idList, out response);
            }
            long id = s_nextId++;
            response = JsonSerializer.Serialize(new
            {
                created_at = DateTime.UtcNow.ToString("R"),
                id,
                id_str = id.ToString(),
                text = status,
                user = new { screen_name = ScreenName },
            });
            return true;
        }

        static bool Fail(string message, out string response)
        {
            response = JsonSerializer.Serialize(new { errors = new[] { new { message } } });
            return false;
        }

        static string AccessToken(string key) => "1-" + Derive("access", key);
        static string AccessSecret(string key) => Derive("secret", key);

        static string Derive(string purpose, string input)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(purpose + ":" + input));
            return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
        }
    }
}

namespace Twity.DataModels
{
    /// <summary>The answer to media/upload (fields named as in the JSON).</summary>
    [Serializable]
    public class UploadMedia
    {
        public long media_id;
        public string media_id_string;
    }
}

namespace Twity.DataModels.Core
{
    /// <summary>A posted status, as statuses/update answers it (fields named as in the JSON).</summary>
    [Serializable]
    public class Tweet
    {
        public string created_at;
        public long id;
        public string id_str;
        public string text;
        public TweetUser user;
    }

    /// <summary>The poster of a tweet.</summary>
    [Serializable]
    public class TweetUser
    {
        public string screen_name;
    }
}

namespace Twity.Helpers
{
    /// <summary>JSON helpers for readers that cannot take a top-level array.</summary>
    public static class JsonHelper
    {
        /// <summary>Wraps a JSON array as {"items": [...]}; any other text comes back unchanged.</summary>
        public static string ArrayToObject(string json)
        {
            if (string.IsNullOrWhiteSpace(json) || json.TrimStart()[0] != '[')
                return json;
            try
            {
                return new JsonObject { ["items"] = JsonNode.Parse(json) }.ToJsonString();
            }
            catch (JsonException)
            {
                return json;
            }
        }
    }
}
