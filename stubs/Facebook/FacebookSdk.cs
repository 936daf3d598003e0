// Stands in for the Facebook SDK, a sign-in service that is not rebuilt: it answers at once,
// keeps the log-in and each post to the feed, and logs them. Nothing reaches Facebook.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public static class FacebookSdk
    {
        public static bool IsInitialized, IsLoggedIn;
        public static readonly List<string> Posts = new List<string>();

        public static void Init() { IsInitialized = true; Debug.Log("Facebook: initialised"); }
        public static void LogIn()
        {
            IsLoggedIn = IsInitialized;
            Debug.Log(IsLoggedIn ? "Facebook: logged in" : "Facebook: not initialised, log-in refused");
        }

        public static void PostToFeed(string message)
        {
            if (!IsLoggedIn) { Debug.Log("Facebook: not logged in, nothing posted"); return; }
            Posts.Add(message);
            Debug.Log("Facebook: posted to the feed: " + message);
        }
    }
}

// Controls.cs imports this namespace of the SDK and calls nothing in it
namespace Facebook.MiniJSON { }
