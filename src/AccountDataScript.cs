/*
 * Holds the signed-in player's account state in static fields and keeps it in step with PlayFab,
 * Photon and MoPub. LoadPlayerInventory and LoadPlayerData each fetch part of the profile. Their
 * callbacks fill BC_COIN or the counters and XP, set isCoinLoaded or isStatsLoaded, and both end
 * in CheckAllDatasIsLoaded, which publishes coins and level to Photon once both flags are true.
 * SavePlayerState applies a game result locally, then writes user data, currency and statistics.
 * Level math needs CalculateLevelXpTarget to run first, and every PlayFab call here reports
 * failure to OnPlayFabError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;
using System;

public class AccountDataScript : MonoBehaviour {

	public static AccountDataScript instance;

	public static int APP_VERSION_NUMBER = 2;
	public static string APP_VERSION = "2.0";
	public static string APP_VERSION_CONTROL_URL = "http://updates.example/Games/Versions/batak_hd_online.json";

	public static string ANDROID_APP_LINK = "https://play.google.com/store/apps/details?id=com.galnedor.batak.hd.online";
	public static string IOS_APP_LINK = "";
	public static string WINDOWS_PHONE_APP_LINK = "";

	public static string PLAYFAB_TITLE_ID = "YOUR_PLAYFAB_TITLE_ID";
	public static string FBOOK_ACCESS_TOKEN;

	public static string PLAYFAB_SESSION_TICKET;
	public static string PLAYFAB_ID;

	public static int LOGIN_NOT_EXIST = 0;
	public static int LOGIN_GUEST = 1;
	public static int LOGIN_FACEBOOK = 2;
	public static int LINKING_WITH_FACEBOOK = 3;
	public static int ASK_FOR_LOGIN_TYPE = 4;

	public static int LOGIN_TYPE;
	public static int TRYING_LOGIN_TYPE;


	public static string LABEL_DISPLAY_NAME;
	public static string FBOOK_ID;
	public static string FBOOK_NAME;
	public static string FBOOK_PROFILE_PIC_URL;

	public static string _interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public static string _login_interstitialAdUnitId = "YOUR_LOGIN_INTERSTITIAL_AD_UNIT_ID";
	public static string _bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";

	public static bool isLobbyFirstCall = false;
	public static bool isInterstitialLoading = false;
	public static bool isInterstitialDisplayed = true;
	public static bool isBannerLoaded = false;
	public static bool isLoginBlocked = false;
	public static bool isChartboostShown = false;
	public static bool isListenersAdded = false;

	/// <summary>
	/// Starts at -9999, and ResetStats puts it back there; SavePlayerState sends any negative total
	/// as 0 in statistics.
	/// </summary>
	public static int BC_COIN = -9999;
	public static bool isStatsLoaded = false;
	public static bool isCoinLoaded = false;

	public static int NUM_PLAYED = 0;
	public static int NUM_WIN = 0;
	public static int NUM_UNFINISHED = 0;
	public static int XP = 0;

	/// <summary>
	/// Stays -1 until FindUserLevel first runs; FindLevelBarVale returns 0 for it, and the level-up
	/// text is not shown when leaving it.
	/// </summary>
	public static int LEVEL = -1;
	public static bool isLevelXpCreated = false;
	public static int MAX_LEVEL = 100;
	/// <summary>
	/// Holds, for each level from 1 to MAX_LEVEL, the XP at which that level starts; index 0 stays
	/// 0, and the length is fixed at static init, so later MAX_LEVEL changes do not resize it.
	/// </summary>
	public static int[] LevelXP_Target = new int[MAX_LEVEL+1];

	public static bool isGameSound = true;

	void Awake() {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}


	/// <summary>
	/// Clearing isInterstitialDisplayed stops LoadInterstitial from requesting another ad until the
	/// flag is true again; a failed load sets it back to true so the next call retries.
	/// </summary>
	public static void onInterstitialLoadedEvent() {
		isInterstitialLoading = false;
		isInterstitialDisplayed = false;
		Debug.Log("onAdLoadedEvent");
	}

	public static void onInterstitialFailedEvent() {
		isInterstitialLoading = false;
		isInterstitialDisplayed = true;
		Debug.Log("onInterstitialFailedEvent");
	}

	public static void onAdLoadedEvent() {
		isBannerLoaded = true;
		MoPubAndroid.hideBanner(true);
		Debug.Log("mopub banner loaded");
	}

	public static void onAdClickedEvent() {
		Debug.Log("mopub ad clicked");
	}

	public static void onChartboostShownEvent() {
		Debug.Log("Chartboost shown");
		isChartboostShown = true;
	}

	public static void onChartboostHideEvent() {
		Debug.Log("Chartboost hide");
		isChartboostShown = false;
	}



	/// <summary>
	/// Only the first call subscribes the handlers and requests the login ad unit; later calls
	/// request the regular unit. A request is made only when none is in flight and the last loaded
	/// ad is marked displayed, and isListenersAdded is set after the request so this call can still
	/// tell it is the first.
	/// </summary>
	public static void LoadInterstitial() {
		if (!isListenersAdded) {
			MoPubAndroidManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
			MoPubAndroidManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
			MoPubAndroidManager.onAdLoadedEvent += onAdLoadedEvent;
			MoPubAndroidManager.onAdClickedEvent += onAdClickedEvent;
			MoPubAndroidManager.onChartboostShownEvent += onChartboostShownEvent;
			MoPubAndroidManager.onChartboostHideEvent += onChartboostHideEvent;
		}
		if (!isInterstitialLoading && isInterstitialDisplayed) {
			isInterstitialLoading = true;
			if (!isListenersAdded) {
				MoPubAndroid.requestInterstitalAd (_login_interstitialAdUnitId);
			} else {
				MoPubAndroid.requestInterstitalAd (_interstitialAdUnitId);
			}
		}
		isListenersAdded = true;
	}

	public static void ResetStats () {
		BC_COIN = -9999;
		isCoinLoaded = false;
		isStatsLoaded = false;
		NUM_PLAYED = 0;
		NUM_WIN = 0;
		NUM_UNFINISHED = 0;
		XP = 0;
		LEVEL = -1;
	}

	/// <summary>
	/// Fraction of the way from this level's threshold to the next. With LEVEL 3 (threshold 28,
	/// next 51) and XP 30 it gives 1 - 21/23 ≈ 0.087; at MAX_LEVEL there is no next entry, so the
	/// bar is full.
	/// </summary>
	public static float FindLevelBarVale () {
		if (LEVEL == -1) {
			return 0.0f;
		}
		if (LEVEL == MAX_LEVEL) {
			return 1.0f;
		}
		int levelRange = LevelXP_Target [LEVEL + 1] - LevelXP_Target [LEVEL];
		int remainingXp = LevelXP_Target [LEVEL + 1] - XP;
		float remainingRatio = (float)remainingXp / (float)levelRange;
		return 1.0f - remainingRatio;
	}

	/// <summary>
	/// Recomputes LEVEL from XP; the labels change only when it differs, and the level-up text
	/// shows only for a rise from level 1 or above, so the first load from -1 stays silent. The
	/// lobby bar is refreshed on every call.
	/// </summary>
	public static void FindUserLevel () {
		int newLevel = getLevelFromXP (XP);
		if (LEVEL != newLevel) {
			if (LEVEL >= 1 && LEVEL < newLevel) {
				Debug.Log ("LEVEL UP!");
				GameLogicManager.LevelUpHudText ();
			}
			LEVEL = newLevel;
			if (LobbyDataLoaderScript.instance != null && LobbyDataLoaderScript.instance.LabelLevel != null) {
				LobbyDataLoaderScript.instance.LabelLevel.text = LEVEL.ToString ();
			}
			if (PhotonInGameScript.instance != null && PhotonInGameScript.instance.LabelLevel[0] != null) {
				PhotonInGameScript.instance.LabelLevel[0].text = LEVEL.ToString();
			}
		}
		PhotonLobbyScript.instance.UpdateBarValue ();
	}

	/// <summary>
	/// Scans thresholds from the top down and returns the level whose band holds _xp. With the
	/// built table, XP 30 lies between 28 and 51 and gives 3, XP 10 gives 2, and 9850 or more gives
	/// 100; while the table is still all zeros, any positive XP gives MAX_LEVEL.
	/// </summary>
	public static int getLevelFromXP (int _xp) {
		if (_xp <= 0) {
			return 1;
		}
		if (LevelXP_Target [MAX_LEVEL] <= _xp) {
			return MAX_LEVEL;
		}
		for (int i = MAX_LEVEL; i >= 2; i--) {
			if (LevelXP_Target [i] > _xp && LevelXP_Target [i - 1] <= _xp) {
				return (i - 1);
			}
		} 
		return 1;
	}

	/// <summary>
	/// Entry i+1 gets getNextLevelXP(i), so levels 1 to 5 start at 0, 10, 28, 51 and 80 XP; the
	/// table is filled only once.
	/// </summary>
	public static void CalculateLevelXpTarget () {
		if (!isLevelXpCreated) {
			for (int i = 0; i < MAX_LEVEL; i++) {
				LevelXP_Target [i + 1] = getNextLevelXP (i);
			}
			isLevelXpCreated = true;
		}
	}

	/// <summary>
	/// 10 × level^1.5, truncated: level 2 gives 28.28 → 28, and level 99 gives 9850.
	/// </summary>
	public static int getNextLevelXP (int _level) {
		float diff = 1.5f;
		float factor = 1.0f;
		float levelPower = factor * _level;
		levelPower = Mathf.Pow (levelPower, diff);
		float scale = 10.0f;
		float result = levelPower * scale;
		return (int)result;
	}



	public static void LoadPlayerInventory() {
		isCoinLoaded = false;
		var inventoryRequest = new GetUserInventoryRequest ();
		PlayFabClientAPI.GetUserInventory(inventoryRequest, onGetUserInventoryCallback, OnPlayFabError);
	}

	public static void onGetUserInventoryCallback(GetUserInventoryResult result) {
		int coin = result.VirtualCurrency["BC"];
		BC_COIN = coin;
		if (LobbyDataLoaderScript.instance != null && LobbyDataLoaderScript.instance.LabelCoin != null) {
			LobbyDataLoaderScript.instance.LabelCoin.text = coin.ToString("N0");
		}
		// Set before the check so that, if stats arrived first, this callback is the one that
		// publishes to Photon.
		isCoinLoaded = true;
		CheckAllDatasIsLoaded ();
	}





	public static void LoadPlayerData()
	{
		isStatsLoaded = false;
		var request = new GetUserDataRequest();
		PlayFabClientAPI.GetUserData(request, LoadPlayerDataCallback, OnPlayFabError);
	}

	public static void LoadPlayerDataCallback(GetUserDataResult result)
	{
		Debug.Log("Player data loaded.");
		// Only keys that are present are copied, so missing ones keep their current values;
		// int.Parse throws on a stored value that is not an integer.
		if (result.Data.ContainsKey("NUM_PLAYED")) {
			NUM_PLAYED = int.Parse (result.Data ["NUM_PLAYED"].Value);
		}
		if (result.Data.ContainsKey("NUM_WIN")) {
			NUM_WIN = int.Parse (result.Data ["NUM_WIN"].Value);
		}
		if (result.Data.ContainsKey("NUM_UNFINISHED")) {
			NUM_UNFINISHED = int.Parse (result.Data ["NUM_UNFINISHED"].Value);
		}
		if (result.Data.ContainsKey("XP")) {
			XP = int.Parse (result.Data ["XP"].Value);
		}
		// With no DISPLAY_NAME stored and LOGIN_TYPE equal to LOGIN_FACEBOOK, a name is built from
		// LABEL_DISPLAY_NAME minus its last character, an underscore and two random numbers from
		// 1000000 to 9999998. An 8-character label gives 7 + 1 + 14 = 22 characters, and anything
		// over 25 is cut. UpdateDisplayNameCallback then stores DISPLAY_NAME, so later loads skip
		// this.
		if(!result.Data.ContainsKey("DISPLAY_NAME")) {
			if (LOGIN_TYPE == LOGIN_FACEBOOK) {
				var request = new UpdateUserTitleDisplayNameRequest();
				request.DisplayName = LABEL_DISPLAY_NAME.Substring(0, LABEL_DISPLAY_NAME.Length - 1) + "_" + UnityEngine.Random.Range(1000000, 9999999) + UnityEngine.Random.Range (1000000, 9999999);

				if (request.DisplayName.Length > 25) {
					request.DisplayName = request.DisplayName.Substring(0, 25);
				}
				PlayFabClientAPI.UpdateUserTitleDisplayName(request, UpdateDisplayNameCallback, OnPlayFabError);

				Debug.Log ("Update display name" + request.DisplayName); 
			}
		}
		FindUserLevel ();
		isStatsLoaded = true;
		CheckAllDatasIsLoaded ();
	}

	public static void UpdateDisplayNameCallback(UpdateUserTitleDisplayNameResult r) {
		Debug.Log ("Title display updated");

		var request = new UpdateUserDataRequest {
			Data = new Dictionary<string,string>{
				{ "DISPLAY_NAME", r.DisplayName.ToString() }
			}
		};
		PlayFabClientAPI.UpdateUserData (request, PlayerDataSaved, OnPlayFabError);
	}



	/// <summary>
	/// _coin and _xp are deltas added to the totals. Every call past the guard counts one game
	/// played, plus a win or an unfinished game; isWin takes precedence when both flags are set.
	/// </summary>
	public static void SavePlayerState(int _coin, bool isWin, bool isUnfinished, int _xp)
	{
		if (! isStatsLoaded) { //veriler gelmeden kaydedemezsin!!
			return;
		}
		Debug.Log("Saving player data...");
		BC_COIN += _coin;
		if (isWin) {
			NUM_WIN ++;
			NUM_PLAYED ++;
		} else if (isUnfinished) {
			NUM_UNFINISHED ++;
			NUM_PLAYED ++;
		} else if (! isWin && ! isUnfinished) {
			NUM_PLAYED ++;
		}
		XP += _xp;
		FindUserLevel ();

		var request = new UpdateUserDataRequest {
			Data = new Dictionary<string,string>{
				{ "NUM_PLAYED", NUM_PLAYED.ToString() },
				{ "NUM_WIN", NUM_WIN.ToString() },
				{ "NUM_UNFINISHED", NUM_UNFINISHED.ToString() },
				{ "XP", XP.ToString() }
			}
		};
		PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
		// updatePhoton is false because this method publishes at its end. Only the delta is sent,
		// and VirtualCurrencyUpdated later replaces BC_COIN with the server balance.
		SaveCoinState (_coin, false);
		Dictionary<string, int> stats = new Dictionary<string, int>();
		int _lastCoin = BC_COIN;
		if (_lastCoin < 0) {
			_lastCoin = 0;
		}
		stats.Add("BC_COIN", _lastCoin);
		stats.Add("XP", XP);
		StoreStats(stats);

		UpdatePhotonCustomProperties ();
	}

	/// <summary>
	/// The sign picks the call: -50 subtracts 50, 50 adds 50, and 0 sends no request.
	/// </summary>
	public static void SaveCoinState(int _coin, bool updatePhoton)
	{
		if (_coin > 0) {
			var request = new AddUserVirtualCurrencyRequest {
				VirtualCurrency = "BC",
				Amount = _coin
			};
			PlayFabClientAPI.AddUserVirtualCurrency (request, VirtualCurrencyUpdated, OnPlayFabError);
		} else if (_coin < 0) {
			var request = new SubtractUserVirtualCurrencyRequest {
				VirtualCurrency = "BC",
				Amount = _coin * -1
			};
			PlayFabClientAPI.SubtractUserVirtualCurrency (request, VirtualCurrencyUpdated, OnPlayFabError);
		}
		if (updatePhoton) {
			UpdatePhotonCustomProperties ();
		}
	}

	public static void StoreStats(Dictionary<string, int> stats)
	{
		var request = new UpdateUserStatisticsRequest {
			UserStatistics = stats
		};
		PlayFabClientAPI.UpdateUserStatistics(request, StatsUpdated, OnPlayFabError);
	}

	/// <summary>
	/// A server balance that differs replaces BC_COIN and is pushed to Photon; the label shows the
	/// balance either way.
	/// </summary>
	public static void VirtualCurrencyUpdated(ModifyUserVirtualCurrencyResult result) {
		Debug.Log("Virtual Currency updated");
		if (BC_COIN != result.Balance) {
			BC_COIN = result.Balance;
			UpdatePhotonCustomProperties ();
		}
		if (LobbyDataLoaderScript.instance != null && LobbyDataLoaderScript.instance.LabelCoin != null) {
			LobbyDataLoaderScript.instance.LabelCoin.text = result.Balance.ToString("N0");
		}
	}

	public static void StatsUpdated(UpdateUserStatisticsResult result) {
		Debug.Log("Stats updated");
	}

	public static void PlayerDataSaved(UpdateUserDataResult result)
	{
		Debug.Log("PLayer Data saved.");
	}

	/// <summary>
	/// Any failure from any PlayFab call in this class loads LoginScreen.
	/// </summary>
	public static void OnPlayFabError(PlayFabError error) {
		Debug.Log ("Got an error: " + error.ErrorMessage);
		Application.LoadLevel ("LoginScreen");
	}




	public static void UpdatePhotonCustomProperties () {
		ExitGames.Client.Photon.Hashtable setPlayerCustomProperties = new ExitGames.Client.Photon.Hashtable();
		setPlayerCustomProperties.Add("BC_COIN", BC_COIN);
		setPlayerCustomProperties.Add("LEVEL", LEVEL);
		PhotonNetwork.player.SetCustomProperties(setPlayerCustomProperties);
	}

	/// <summary>
	/// Both load callbacks call this, so whichever finishes second publishes; the waiting-panel
	/// check runs on every call, even with only one half loaded.
	/// </summary>
	public static void CheckAllDatasIsLoaded() {
		if (isStatsLoaded && isCoinLoaded) {
			UpdatePhotonCustomProperties ();
		}
		if (PhotonLobbyScript.instance.isPanelWaiting) {
			PhotonLobbyScript.instance.ShowPanel ();
		}
	}

	/////////////////leaderboard start

	public static void GetLeaderboard (string leaderboard_name, int max_count) {
		GetLeaderboardRequest request = new GetLeaderboardRequest {
			MaxResultsCount = max_count,
			StatisticName = leaderboard_name
		};
		PlayFabClientAPI.GetLeaderboard(request, onLeaderboardReceived, OnPlayFabError);
	}

	public static void onLeaderboardReceived(GetLeaderboardResult result) {
		if (PhotonLobbyScript.instance != null) {
			PhotonLobbyScript.instance.FillLeaderboard (result);
		}
	}

	public static void GetLeaderboardAroundUser (string leaderboard_name, int max_count) {
		GetLeaderboardAroundCurrentUserRequest request = new GetLeaderboardAroundCurrentUserRequest {
			MaxResultsCount = max_count,
			StatisticName = leaderboard_name
		};
		PlayFabClientAPI.GetLeaderboardAroundCurrentUser(request, onLeaderboardArroundUserReceived, OnPlayFabError);
	}

	/// <summary>
	/// Positions are zero-based, so the user's row shows position + 1; only the entry whose
	/// PlayFabId equals PLAYFAB_ID is written.
	/// </summary>
	public static void onLeaderboardArroundUserReceived(GetLeaderboardAroundCurrentUserResult result) {
		foreach (PlayerLeaderboardEntry entry in result.Leaderboard) {
			if (PhotonLobbyScript.instance != null) {
				if (entry.PlayFabId.Equals (PLAYFAB_ID)) {
					int rank = entry.Position + 1;
					PhotonLobbyScript.instance.LeaderboardPlayerName.text = rank.ToString()+"."+LABEL_DISPLAY_NAME;
					PhotonLobbyScript.instance.LeaderboardPlayerValue.text = entry.StatValue.ToString("N0");
				}
			}
		}
	}


	/// <summary>
	/// Connects only from a fresh peer that is not already connected or connecting; APP_VERSION is
	/// the game version given to Photon.
	/// </summary>
	public static void ConnectToPhotonNetwork () {
		if(! PhotonNetwork.connected && ! PhotonNetwork.connecting) {
			PhotonNetwork.automaticallySyncScene = false;
			if(PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated) {
				PhotonNetwork.ConnectUsingSettings(APP_VERSION);
			}
		}
	}

}
