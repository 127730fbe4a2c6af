// Stand-in for the Facebook sign-in plugin (FacebookMainWrapper and FacebookMainCallback). A sign-in service is
// not rebuilt here: this plain stand-in signs in the user set on it (UserId / UserName, by default from the
// environment variables FACEBOOK_USER_ID / FACEBOOK_USER_NAME), issues access tokens that the PlayFab
// stand-in maps back to that user, and answers on a later frame. With no user set, login fails.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FacebookMainWrapper
{
    public static FacebookMainWrapper instance = new FacebookMainWrapper();

    // Host API: the Facebook user who signs in (no id: nobody, and login fails). Without a name the id is used.
    public static string UserId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
    public static string UserName = Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME");

    private static string signedInId = null;
    private static string signedInName = null;
    private static Dictionary<string, string> userOfToken = new Dictionary<string, string>();

    // Host API, used by the PlayFab stand-in: the user id a token was issued to, or null for an unknown token.
    public static string UserIdOfToken(string accessToken)
    {
        string id;
        if (accessToken != null && userOfToken.TryGetValue(accessToken, out id))
        {
            return id;
        }
        return null;
    }

    public void initFacebook()
    {
        if (string.IsNullOrEmpty(UserId))
        {
            Engine.Post(() => FacebookMainCallback.RaiseLoginFailed("Facebook login failed: no user signed in"));
            return;
        }
        signedInId = UserId;
        signedInName = string.IsNullOrEmpty(UserName) ? UserId : UserName;
        string token = "FB" + Guid.NewGuid().ToString("N");
        userOfToken[token] = signedInId;
        Engine.Post(() => FacebookMainCallback.RaiseLoginSuccess("{\"access_token\":\"" + token + "\"}"));
    }

    public void getMyProfilePicture()
    {
        if (signedInId == null)
        {
            Debug.Log("Facebook: not signed in, no profile picture");
            return;
        }
        // Every user's picture is the same blank placeholder, shipped beside the program.
        string url = new Uri(Path.Combine(AppContext.BaseDirectory, "profile-picture.png")).AbsoluteUri;
        Engine.Post(() => FacebookMainCallback.RaiseGetMyProfilePictureSuccess(url));
    }

    public void getMyNameAndId()
    {
        if (signedInId == null)
        {
            Debug.Log("Facebook: not signed in, no name and id");
            return;
        }
        string id = signedInId;
        string name = signedInName;
        Engine.Post(() => FacebookMainCallback.RaiseGetMyNameAndIdSuccess(id, name));
    }

    public void FBDisconnect()
    {
        signedInId = null;
        signedInName = null;
    }
}

public static class FacebookMainCallback
{
    public static event Action<string> loginSuccessEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<string> getMyProfilePictureSuccessEvent;
    public static event Action<string, string> getMyNameAndIdSuccessEvent;

    internal static void RaiseLoginSuccess(string response) { loginSuccessEvent?.Invoke(response); }
    internal static void RaiseLoginFailed(string message) { loginFailedEvent?.Invoke(message); }
    internal static void RaiseGetMyProfilePictureSuccess(string url) { getMyProfilePictureSuccessEvent?.Invoke(url); }
    internal static void RaiseGetMyNameAndIdSuccess(string id, string name) { getMyNameAndIdSuccessEvent?.Invoke(id, name); }
}
