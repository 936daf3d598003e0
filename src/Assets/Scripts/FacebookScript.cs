/*
 * Initialises the SDK, logs in if needed, then posts the score field to the feed.
 */
using Facebook;
using UnityEngine;

public class FacebookScript : MonoBehaviour
{
    public int score;

    public void InitializeFB()
    {
        FacebookSdk.Init();
        if (!FacebookSdk.IsLoggedIn)
        {
            FacebookSdk.LogIn();
        }
        FacebookSdk.PostToFeed("I scored " + score + " in Jumping Man!");
    }
}
