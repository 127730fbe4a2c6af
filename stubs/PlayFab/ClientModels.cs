// Stand-in for the PlayFab client SDK's request and result classes (namespace PlayFab.ClientModels), with the
// fields the scripts set and read. The SDK's enums of this namespace are in src/PlayFab/ClientModels.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId;
        public string AndroidDeviceId;
        public bool CreateAccount;
    }

    public class LoginWithIOSDeviceIDRequest
    {
        public string TitleId;
        public string DeviceId;
        public bool CreateAccount;
    }

    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool CreateAccount;
    }

    /// <summary>
    /// Only the ticket and the player id; the SDK's login result also carries more, such as whether
    /// the account was newly created.
    /// </summary>
    public class LoginResult
    {
        public string SessionTicket;
        public string PlayFabId;
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
    }

    public class LinkFacebookAccountResult { }

    public class GetUserInventoryRequest { }

    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    /// <summary>
    /// Only the new balance; the SDK's result also gives the player id, the currency code and the
    /// change.
    /// </summary>
    public class ModifyUserVirtualCurrencyResult
    {
        public int Balance;
    }

    public class GetUserDataRequest { }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdateUserStatisticsRequest
    {
        public Dictionary<string, int> UserStatistics;
    }

    public class UpdateUserStatisticsResult { }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int MaxResultsCount;
    }

    public class GetLeaderboardAroundCurrentUserRequest
    {
        public string StatisticName;
        public int MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundCurrentUserResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position; // from 0
    }
}
