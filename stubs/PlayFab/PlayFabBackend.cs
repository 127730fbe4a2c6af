// Stand-in for the PlayFab backend: the title's server side, which is not rebuilt here. This plain in-process
// stand-in does the real work with what it is given: player accounts live in memory for the run, found by
// device id or by the Facebook user behind an access token (asked of the Facebook stand-in), with the title's
// virtual currency "BC", user data, statistics, display names and leaderboards.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabBackend
    {
        // Host API: the "BC" a new account is given.
        public static int InitialDeposit = 1000;

        internal class Failure : Exception
        {
            public PlayFabErrorCode Code;

            public Failure(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        private class Account
        {
            public string PlayFabId;
            public string FacebookId;
            public string DisplayName;
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private static List<Account> accounts = new List<Account>(); // in creation order
        private static Dictionary<string, Account> accountOfLogin = new Dictionary<string, Account>(); // "Android:id", "IOS:id", "Facebook:id"
        private static Dictionary<string, Account> accountOfSession = new Dictionary<string, Account>();

        internal static LoginResult LoginWithDevice(string platform, string deviceId, bool createAccount)
        {
            return Login(platform + ":" + deviceId, createAccount, null);
        }

        internal static LoginResult LoginWithFacebook(string accessToken, bool createAccount)
        {
            string facebookId = FacebookUser(accessToken);
            return Login("Facebook:" + facebookId, createAccount, facebookId);
        }

        internal static LinkFacebookAccountResult LinkFacebookAccount(string ticket, LinkFacebookAccountRequest request)
        {
            Account account = Caller(ticket);
            string facebookId = FacebookUser(request.AccessToken);
            Account owner;
            if (accountOfLogin.TryGetValue("Facebook:" + facebookId, out owner) && owner != account)
            {
                throw new Failure(PlayFabErrorCode.AccountAlreadyLinked, "This Facebook user is already linked to another player");
            }
            if (account.FacebookId != null && account.FacebookId != facebookId)
            {
                throw new Failure(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This player is already linked to another Facebook user");
            }
            account.FacebookId = facebookId;
            accountOfLogin["Facebook:" + facebookId] = account;
            return new LinkFacebookAccountResult();
        }

        internal static GetUserInventoryResult GetUserInventory(string ticket)
        {
            return new GetUserInventoryResult { VirtualCurrency = new Dictionary<string, int>(Caller(ticket).VirtualCurrency) };
        }

        // As PlayFab documents for SubtractUserVirtualCurrency, a balance may go below zero.
        internal static ModifyUserVirtualCurrencyResult ModifyVirtualCurrency(string ticket, string currency, int change)
        {
            Account account = Caller(ticket);
            int balance;
            account.VirtualCurrency.TryGetValue(currency, out balance);
            account.VirtualCurrency[currency] = balance + change;
            return new ModifyUserVirtualCurrencyResult { Balance = account.VirtualCurrency[currency] };
        }

        internal static GetUserDataResult GetUserData(string ticket)
        {
            var data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, string> pair in Caller(ticket).Data)
            {
                data[pair.Key] = new UserDataRecord { Value = pair.Value };
            }
            return new GetUserDataResult { Data = data };
        }

        // The given keys are merged into the player's data.
        internal static UpdateUserDataResult UpdateUserData(string ticket, UpdateUserDataRequest request)
        {
            Account account = Caller(ticket);
            if (request.Data != null)
            {
                foreach (KeyValuePair<string, string> pair in request.Data)
                {
                    account.Data[pair.Key] = pair.Value;
                }
            }
            return new UpdateUserDataResult();
        }

        internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(string ticket, UpdateUserTitleDisplayNameRequest request)
        {
            Account account = Caller(ticket);
            account.DisplayName = request.DisplayName;
            return new UpdateUserTitleDisplayNameResult { DisplayName = account.DisplayName };
        }

        internal static UpdateUserStatisticsResult UpdateUserStatistics(string ticket, UpdateUserStatisticsRequest request)
        {
            Account account = Caller(ticket);
            if (request.UserStatistics != null)
            {
                foreach (KeyValuePair<string, int> pair in request.UserStatistics)
                {
                    account.Statistics[pair.Key] = pair.Value;
                }
            }
            return new UpdateUserStatisticsResult();
        }

        // All players holding the statistic, highest first (ties in account creation order), at most maxResults
        // of them: from the top, or centred on the caller (nobody when the caller holds no value of it).
        internal static List<PlayerLeaderboardEntry> GetLeaderboard(string ticket, string statistic, int maxResults, bool aroundCaller)
        {
            Account caller = Caller(ticket);
            List<Account> ranked = accounts.Where(a => a.Statistics.ContainsKey(statistic))
                .OrderByDescending(a => a.Statistics[statistic]).ToList();
            int start = 0;
            if (aroundCaller)
            {
                int position = ranked.IndexOf(caller);
                if (position < 0)
                {
                    return new List<PlayerLeaderboardEntry>();
                }
                start = Math.Max(0, Math.Min(position - maxResults / 2, ranked.Count - maxResults));
            }
            var entries = new List<PlayerLeaderboardEntry>();
            for (int i = start; i < ranked.Count && i < start + maxResults; i++)
            {
                entries.Add(new PlayerLeaderboardEntry
                {
                    PlayFabId = ranked[i].PlayFabId,
                    DisplayName = ranked[i].DisplayName,
                    StatValue = ranked[i].Statistics[statistic],
                    Position = i
                });
            }
            return entries;
        }

        private static LoginResult Login(string login, bool createAccount, string facebookId)
        {
            Account account;
            if (!accountOfLogin.TryGetValue(login, out account))
            {
                if (!createAccount)
                {
                    throw new Failure(PlayFabErrorCode.AccountNotFound, "No player account for this login");
                }
                account = new Account { PlayFabId = NewPlayFabId(), FacebookId = facebookId };
                account.VirtualCurrency["BC"] = InitialDeposit;
                accounts.Add(account);
                accountOfLogin[login] = account;
            }
            string ticket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            accountOfSession[ticket] = account;
            return new LoginResult { SessionTicket = ticket, PlayFabId = account.PlayFabId };
        }

        private static Account Caller(string ticket)
        {
            Account account;
            if (ticket == null || !accountOfSession.TryGetValue(ticket, out account))
            {
                throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            }
            return account;
        }

        private static string FacebookUser(string accessToken)
        {
            string facebookId = FacebookMainWrapper.UserIdOfToken(accessToken);
            if (facebookId == null)
            {
                throw new Failure(PlayFabErrorCode.InvalidFacebookToken, "The Facebook access token is not valid");
            }
            return facebookId;
        }

        private static string NewPlayFabId()
        {
            string id;
            do
            {
                id = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            } while (accounts.Any(a => a.PlayFabId == id));
            return id;
        }
    }
}
