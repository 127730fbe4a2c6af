// Stand-in for the PlayFab client SDK (callback style): settings, errors and PlayFabClientAPI. Each call is
// handled by the in-process backend stand-in (PlayFabBackend.cs) when it is made, and its answer, result or
// error, reaches the callback on a later frame through Engine.Post, as an HTTP answer would.
using System;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId = null;
    }

    public static class PlayFabData
    {
        // The SDK loads its saved settings here; this stand-in has none to load.
        public static void LoadData()
        {
        }
    }

    public enum PlayFabErrorCode
    {
        AccountNotFound,
        NotAuthenticated,
        InvalidFacebookToken,
        AccountAlreadyLinked,
        LinkedAccountAlreadyClaimed
    }

    /// <summary>
    /// Only the code and the message; the SDK's error also carries the HTTP status and error
    /// details.
    /// </summary>
    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        // The ticket of the last login answered; the backend knows which account it stands for.
        private static string sessionTicket = null;

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            // Neither request.TitleId nor PlayFabSettings.TitleId is read, so a login succeeds
            // with no title set; the SDK refuses a login call without a title id.
            Login(() => PlayFabBackend.LoginWithDevice("Android", request.AndroidDeviceId, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            Login(() => PlayFabBackend.LoginWithDevice("IOS", request.DeviceId, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            Login(() => PlayFabBackend.LoginWithFacebook(request.AccessToken, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.LinkFacebookAccount(sessionTicket, request), resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.GetUserInventory(sessionTicket), resultCallback, errorCallback);
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.ModifyVirtualCurrency(sessionTicket, request.VirtualCurrency, request.Amount), resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.ModifyVirtualCurrency(sessionTicket, request.VirtualCurrency, -request.Amount), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.GetUserData(sessionTicket), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.UpdateUserData(sessionTicket, request), resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.UpdateUserTitleDisplayName(sessionTicket, request), resultCallback, errorCallback);
        }

        public static void UpdateUserStatistics(UpdateUserStatisticsRequest request, Action<UpdateUserStatisticsResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => PlayFabBackend.UpdateUserStatistics(sessionTicket, request), resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => new GetLeaderboardResult
            {
                Leaderboard = PlayFabBackend.GetLeaderboard(sessionTicket, request.StatisticName, request.MaxResultsCount, false)
            }, resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, Action<GetLeaderboardAroundCurrentUserResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(() => new GetLeaderboardAroundCurrentUserResult
            {
                Leaderboard = PlayFabBackend.GetLeaderboard(sessionTicket, request.StatisticName, request.MaxResultsCount, true)
            }, resultCallback, errorCallback);
        }

        // The client takes the new session when the login answer arrives, before the game's callback runs.
        private static void Login(Func<LoginResult> work, Action<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            Send(work, result =>
            {
                sessionTicket = result.SessionTicket;
                resultCallback?.Invoke(result);
            }, errorCallback);
        }

        // The backend does the work now; the answer is delivered on a later frame, in the order of the calls.
        private static void Send<TResult>(Func<TResult> work, Action<TResult> resultCallback, ErrorCallback errorCallback)
        {
            TResult result = default(TResult);
            PlayFabError error = null;
            try
            {
                result = work();
            }
            catch (PlayFabBackend.Failure failure)
            {
                error = new PlayFabError { Error = failure.Code, ErrorMessage = failure.Message };
            }
            Engine.Post(() =>
            {
                if (error != null)
                {
                    errorCallback?.Invoke(error);
                }
                else
                {
                    resultCallback?.Invoke(result);
                }
            });
        }
    }
}
