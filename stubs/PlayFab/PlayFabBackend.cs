// Stand-in for the PlayFab backend: the title's server side, which is not rebuilt here. This plain in-process
// stand-in does the real work with what it is given: player accounts, kept in a JSON file from one start to
// the next, found by device id or by the Facebook user behind an access token (asked of the Facebook
// stand-in), with the title's virtual currency "BC", user data, statistics, display names and leaderboards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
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
            public List<string> Logins = new List<string>(); // "Android:id", "IOS:id", "Facebook:id"
            public string FacebookId;
            public string DisplayName;
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        private static readonly JsonSerializerOptions fileFormat = new JsonSerializerOptions { IncludeFields = true };
        private static string path = Environment.GetEnvironmentVariable("PLAYFAB_BACKEND_FILE") ?? "playfab-backend.json";
        private static List<Account> accounts = null; // in creation order; read from the file at first use
        private static Dictionary<string, Account> accountOfLogin;
        private static Dictionary<string, Account> accountOfSession = new Dictionary<string, Account>();

        // Host API: the file the accounts are kept in (from PLAYFAB_BACKEND_FILE when set); read again when
        // changed; its session tickets end.
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                accounts = null;
                accountOfSession.Clear();
            }
        }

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
            if (Logins().TryGetValue("Facebook:" + facebookId, out owner) && owner != account)
            {
                throw new Failure(PlayFabErrorCode.AccountAlreadyLinked, "This Facebook user is already linked to another player");
            }
            if (account.FacebookId != null && account.FacebookId != facebookId)
            {
                throw new Failure(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This player is already linked to another Facebook user");
            }
            account.FacebookId = facebookId;
            if (!account.Logins.Contains("Facebook:" + facebookId))
            {
                account.Logins.Add("Facebook:" + facebookId);
            }
            accountOfLogin["Facebook:" + facebookId] = account;
            Save();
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
            // Any currency code is accepted and starts at zero; PlayFab answers with an error for
            // a code the title has not defined.
            account.VirtualCurrency.TryGetValue(currency, out balance);
            account.VirtualCurrency[currency] = balance + change;
            Save();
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
            Save();
            return new UpdateUserDataResult();
        }

        internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(string ticket, UpdateUserTitleDisplayNameRequest request)
        {
            Account account = Caller(ticket);
            // Any name is stored, null and names other players already hold included; PlayFab
            // requires 3 to 25 characters and a name unique within the title.
            account.DisplayName = request.DisplayName;
            Save();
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
            Save();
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
            // maxResults is used as given, with no upper cap; PlayFab returns at most 100 entries
            // per call.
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
            if (!Logins().TryGetValue(login, out account))
            {
                if (!createAccount)
                {
                    throw new Failure(PlayFabErrorCode.AccountNotFound, "No player account for this login");
                }
                account = new Account { PlayFabId = NewPlayFabId(), FacebookId = facebookId };
                account.VirtualCurrency["BC"] = InitialDeposit;
                account.Logins.Add(login);
                accounts.Add(account);
                accountOfLogin[login] = account;
                Save();
            }
            string ticket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            // Tickets here never expire and stay valid until FilePath is set; PlayFab's session
            // tickets end after 24 hours.
            accountOfSession[ticket] = account;
            return new LoginResult { SessionTicket = ticket, PlayFabId = account.PlayFabId };
        }

        // The accounts by login, read from the file at first use. Session tickets are not kept in it: each start
        // logs in again.
        private static Dictionary<string, Account> Logins()
        {
            if (accounts == null)
            {
                accounts = File.Exists(path)
                    ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(path), fileFormat)
                    : new List<Account>();
                accountOfLogin = new Dictionary<string, Account>();
                foreach (Account account in accounts)
                {
                    foreach (string login in account.Logins)
                    {
                        accountOfLogin[login] = account;
                    }
                }
            }
            return accountOfLogin;
        }

        private static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(accounts, fileFormat));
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
