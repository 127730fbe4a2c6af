/// <summary>
/// Drives the lobby scene. It checks for a login session, connects to Photon or reuses a live
/// connection, and reveals the lobby controls once account coins and stats have loaded, with a
/// one-time interstitial ad shown first. Quick play joins a random room and falls back to creating
/// one. A failed direct join sets a flag so that the next lobby join creates a room instead. Photon
/// calls the On… methods back, and a successful join loads the game scene. A looping sprite
/// animation covers the wait, and a top-10 panel shows the coin leaderboard.
/// </summary>
public class PhotonLobbyScript : UnityEngine.MonoBehaviour
{
    public UILabel LabelServerInfo;
    public UILabel LabelStatus;
    public bool isServerInfoUpdate = true;
    private bool connectFailed;
    public bool isPanelWaiting;
    public UnityEngine.GameObject PanelLobbyObjects;
    public UnityEngine.GameObject levelBarObject;
    public EnergyBar levelBar;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened lobby.
    /// </summary>
    public static PhotonLobbyScript instance;
    public UnityEngine.GameObject LoadingSpriteObject;
    public UISprite LoadingSprite;
    /// <summary>
    /// Indexed 1 to 10 by rank so a rank number can be used directly; slot 0 of both arrays is
    /// never filled.
    /// </summary>
    public UILabel[] LeaderboardNames = new UILabel[11];
    public UILabel[] LeaderboardValues = new UILabel[11];
    public UnityEngine.GameObject AdBackgroundSprite;
    public bool isShowInsterstitialCalled;
    public UnityEngine.GameObject PanelTop10;
    public UILabel LeaderboardPlayerName;
    public UILabel LeaderboardPlayerValue;
    /// <summary>
    /// Set by OnPhotonJoinRoomFailed. The next OnJoinedLobby then creates a room instead of showing
    /// the lobby, and clears the flag.
    /// </summary>
    public bool isForceToCreateNewRoom;
    public void Awake()
    {
        instance = this;
        // Without a session ticket nothing else runs: the scene switches to the login screen
        // before any Photon call is made.
        if (AccountDataScript.PLAYFAB_SESSION_TICKET == null)
        {
            UnityEngine.Debug.Log("Not login to server");
            UnityEngine.Application.LoadLevel("LoginScreen");
            return;
        }
        // A live connection is treated as already being in the lobby, so OnJoinedLobby is run
        // directly. Otherwise a connect is started, unless one is already under way.
        if (PhotonNetwork.connected)
        {
            OnJoinedLobby();
        }
        else if (!PhotonNetwork.connecting)
        {
            AccountDataScript.ConnectToPhotonNetwork();
        }
        PhotonNetwork.playerName = AccountDataScript.PLAYFAB_ID;
        isServerInfoUpdate = true;
        isShowInsterstitialCalled = false;
    }
    private void Start()
    {
        LabelStatus.text = "Lütfen Bekleyiniz...";
        LobbyDataLoaderScript.instance.setNameAndPicture();
        // GameObject.Find only returns active objects, so each object is looked up before it is
        // hidden. PanelTop10 stays active until its labels are found below.
        PanelLobbyObjects = UnityEngine.GameObject.Find("PanelLobbyObjects");
        NGUITools.SetActive(PanelLobbyObjects, false);
        levelBarObject = UnityEngine.GameObject.Find("filled progress bar");
        NGUITools.SetActive(levelBarObject, false);
        levelBar = levelBarObject.GetComponent<EnergyBar>();
        LoadingSpriteObject = UnityEngine.GameObject.Find("LoadingSprite");
        LoadingSprite = LoadingSpriteObject.GetComponent<UISprite>();
        // Shows the current frame before StartLoadingTimer advances it.
        LoadingSprite.spriteName = "l" + GameLogicManager.LoadingTimerCount;
        NGUITools.SetActive(LoadingSpriteObject, true);
        StartLoadingTimer();
        PanelTop10 = UnityEngine.GameObject.Find("PanelTop10");
        NGUITools.SetActive(AdBackgroundSprite, false);
        for (int i = 1; i <= 10; i++)
        {
            LeaderboardNames[i] = UnityEngine.GameObject.Find("LabelName" + i).GetComponent<UILabel>();
            LeaderboardValues[i] = UnityEngine.GameObject.Find("LabelValue" + i).GetComponent<UILabel>();
        }
        LeaderboardPlayerName = UnityEngine.GameObject.Find("LabelNamePlayer").GetComponent<UILabel>();
        LeaderboardPlayerValue = UnityEngine.GameObject.Find("LabelValuePlayer").GetComponent<UILabel>();
        NGUITools.SetActive(PanelTop10, false);
        TrackSceneScript.instance.googleAnalytics.LogScreen("Lobby Screen");
    }
    private void Update()
    {
        // The Android back key closes a shown Chartboost ad first, then an open top-10 panel, and
        // only quits when neither is showing.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
        {
            if (AccountDataScript.isChartboostShown)
            {
                MoPubAndroid.HideChartboostAd();
            }
            else if (NGUITools.GetActive(PanelTop10))
            {
                onTop10Closed();
            }
            else
            {
                UnityEngine.Application.Quit();
            }
        }
        // Reapplied every frame, so the screen never sleeps while the lobby is up.
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
    }
    private void OnDestroy()
    {
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        // Reconnects only on resume (pauseStatus false) and only when the client is neither
        // connected nor connecting, so a second connect is never started.
        if (!pauseStatus && !PhotonNetwork.connected && !PhotonNetwork.connecting)
        {
            PhotonNetwork.ConnectUsingSettings(AccountDataScript.APP_VERSION);
        }
    }
    public void onPlayQuickClicked()
    {
        // Clicks are ignored until the client is connected and ready. The outcome comes back
        // through OnJoinedRoom or OnPhotonRandomJoinFailed.
        if (PhotonNetwork.connectedAndReady)
        {
            UnityEngine.Debug.Log("Quick Game button clicked");
            LabelStatus.text = "Oyun Ekranı Yükleniyor...";
            NGUITools.SetActive(PanelLobbyObjects, false);
            NGUITools.SetActive(levelBarObject, false);
            PhotonNetwork.JoinRandomRoom();
        }
    }
    public void OnConnectedToPhoton()
    {
        UnityEngine.Debug.Log("OnConnectedToPhoton");
    }
    public void OnJoinedLobby()
    {
        UnityEngine.Debug.Log("OnJoinedLobby");
        // On the normal path, refresh the counts and show the lobby. If coins or stats are still
        // loading, it only sets isPanelWaiting and leaves the controls hidden.
        if (!isForceToCreateNewRoom)
        {
            if (isServerInfoUpdate)
            {
                LabelServerInfo.text = PhotonNetwork.countOfPlayers + " Çevrimiçi Oyuncu / " + PhotonNetwork.countOfRooms + " Oyun";
            }
            if (AccountDataScript.isCoinLoaded && AccountDataScript.isStatsLoaded)
            {
                ShowPanel();
            }
            else
            {
                isPanelWaiting = true;
            }
        }
        else
        {
            // This is the forced path after a failed direct join. The flag is cleared first so
            // that later lobby joins take the normal path again.
            isForceToCreateNewRoom = false;
            if (PhotonNetwork.connected)
            {
                UnityEngine.Debug.Log("Create new room");
                PhotonNetwork.CreateRoom(null, true, true, 4);
            }
        }
    }
    public void OnReceivedRoomListUpdate()
    {
        UnityEngine.Debug.Log("OnReceivedRoomListUpdate");
        if (isServerInfoUpdate)
        {
            LabelServerInfo.text = PhotonNetwork.countOfPlayers + " Çevrimiçi Oyuncu / " + PhotonNetwork.countOfRooms + " Oyun";
        }
    }
    public void OnJoinedRoom()
    {
        UnityEngine.Debug.Log("OnJoinedRoom");
        // Message dispatch is paused before the scene change, so the lobby handles no network
        // event while it unloads. Nothing here turns it back on.
        PhotonNetwork.isMessageQueueRunning = false;
        UnityEngine.Application.LoadLevel("IhaleliGameScreen");
    }
    public void OnPhotonCreateRoomFailed()
    {
        UnityEngine.Debug.Log("OnPhotonCreateRoomFailed got called. This can happen if the room exists (even if not visible). Try another room name.");
    }
    public void OnPhotonJoinRoomFailed()
    {
        UnityEngine.Debug.Log("OnPhotonJoinRoomFailed got called. This can happen if the room is not existing or full or closed.");
        // Freezes the server-info label, shows a retry message and arms isForceToCreateNewRoom.
        // The room is then created on the next OnJoinedLobby. Only Awake sets isServerInfoUpdate
        // back to true.
        isServerInfoUpdate = false;
        LabelStatus.text = "Girmeye çalıştığınız masa kapandı, tekrar bağlanılıyor.";
        isForceToCreateNewRoom = true;
    }
    public void OnPhotonRandomJoinFailed()
    {
        UnityEngine.Debug.Log("OnPhotonRandomJoinFailed got called. Happens if no room is available (or all full or invisible or closed). JoinrRandom filter-options can limit available rooms.");
        // With no room to join, the client creates its own, using the same arguments as the forced
        // path in OnJoinedLobby.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.CreateRoom(null, true, true, 4);
        }
    }
    public void OnCreatedRoom()
    {
        UnityEngine.Debug.Log("OnCreatedRoom");
    }
    public void OnDisconnectedFromPhoton()
    {
        UnityEngine.Debug.Log("Disconnected from Photon.");
        // Any disconnect sends the player back to the login scene.
        UnityEngine.Application.LoadLevel("LoginScreen");
    }
    public void OnFailedToConnectToPhoton(object parameters)
    {
        connectFailed = true;
        UnityEngine.Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters + " ServerAddress: " + PhotonNetwork.networkingPeer.ServerAddress);
    }
    public void OnPhotonMaxCccuReached()
    {
        LabelServerInfo.text = "TEŞEKKÜRLER! Sizi şimdi sunucumuza bağlayamıyoruz. Maksimum kullanıcı sayısına ulaştık, lütfen daha sonra tekrar deneyiniz.";
    }
    public void ShowPanel()
    {
        UnityEngine.Debug.Log("Show panel");
        isPanelWaiting = false;
        // isShowInsterstitialCalled allows one ad attempt per lobby instance. The static
        // AccountDataScript.isInterstitialDisplayed allows one display across scenes. Every branch
        // ends with the buttons shown.
        if (!isShowInsterstitialCalled)
        {
            isShowInsterstitialCalled = true;
            if (!AccountDataScript.isInterstitialDisplayed)
            {
                NGUITools.SetActive(AdBackgroundSprite, true);
                // The ad backdrop goes up first. Half a second later the flag is set, the ad is
                // requested and the buttons are revealed.
                vp_Timer.In(0.5f, () =>
                {
                    AccountDataScript.isInterstitialDisplayed = true;
                    MoPubAndroid.showInterstitalAd();
                    SetActiveLobbyButtons();
                });
            }
            else
            {
                SetActiveLobbyButtons();
            }
        }
        else
        {
            SetActiveLobbyButtons();
        }
    }
    public void SetActiveLobbyButtons()
    {
        // Ends the waiting state: clears the status to a single space, hides the ad backdrop and
        // the loading animation, and shows the lobby panel and the level bar.
        LabelStatus.text = " ";
        NGUITools.SetActive(AdBackgroundSprite, false);
        StopLoadingTimer();
        NGUITools.SetActive(PanelLobbyObjects, true);
        NGUITools.SetActive(levelBarObject, true);
    }
    public void UpdateBarValue()
    {
        levelBar.ValueF = AccountDataScript.FindLevelBarVale();
    }
    private void StartLoadingTimer()
    {
        NGUITools.SetActive(LoadingSpriteObject, true);
        LoadingTimerTick();
        // Ticks once right away so the frame changes at once, then gives vp_Timer a 0.2 second
        // delay and a count of 1000 for the following ticks.
        vp_Timer.In(0.2f, LoadingTimerTick, 1000);
    }
    private void LoadingTimerTick()
    {
        GameLogicManager.LoadingTimerCount++;
        // Frames cycle from 1 to 8. For example, a count of 8 becomes 9, wraps to 1, and the
        // sprite becomes "l1".
        if (GameLogicManager.LoadingTimerCount > 8)
        {
            GameLogicManager.LoadingTimerCount = 1;
        }
        LoadingSprite.spriteName = "l" + GameLogicManager.LoadingTimerCount;
    }
    private void StopLoadingTimer()
    {
        NGUITools.SetActive(LoadingSpriteObject, false);
        // Stops through vp_Timer.CancelAll rather than through a handle kept for the tick timer.
        vp_Timer.CancelAll();
    }
    public void onTop10Openned()
    {
        // Works as a toggle: a click while the panel is open closes it.
        if (!NGUITools.GetActive(PanelTop10))
        {
            NGUITools.SetActive(PanelTop10, true);
            for (int i = 1; i <= 10; i++)
            {
                LeaderboardNames[i].text = " ";
                LeaderboardValues[i].text = " ";
            }
            // The player labels are looked up again now that the panel is active, because Find
            // skips inactive objects.
            LeaderboardPlayerName = UnityEngine.GameObject.Find("LabelNamePlayer").GetComponent<UILabel>();
            LeaderboardPlayerValue = UnityEngine.GameObject.Find("LabelValuePlayer").GetComponent<UILabel>();
            LeaderboardPlayerName.text = " ";
            LeaderboardPlayerValue.text = " ";
            // Row 1 shows a loading text until FillLeaderboard overwrites it. Both requests name
            // the BC_COIN statistic: the top 10, and 1 around the user.
            LeaderboardNames[1].text = "Yükleniyor...";
            AccountDataScript.GetLeaderboard("BC_COIN", 10);
            AccountDataScript.GetLeaderboardAroundUser("BC_COIN", 1);
        }
        else
        {
            onTop10Closed();
        }
    }
    public void onTop10Closed()
    {
        NGUITools.SetActive(PanelTop10, false);
    }
    /// <summary>
    /// Writes the entries in list order into rows 1 to 10 and skips any entry after the tenth. Rows
    /// past the end of the result keep whatever they held, which is a blank after onTop10Openned.
    /// </summary>
    public void FillLeaderboard(PlayFab.ClientModels.GetLeaderboardResult result)
    {
        int rank = 1;
        foreach (PlayFab.ClientModels.PlayerLeaderboardEntry entry in result.Leaderboard)
        {
            if (rank <= 10)
            {
                if (entry.DisplayName != null)
                {
                    string shortName = string.Empty;
                    // Drops the last underscore-separated part and joins the rest with no
                    // separator. At rank 2, "Ali_Veli_1234" becomes "2.AliVeli.", and a name with
                    // no underscore gives just "2..".
                    string[] parts = entry.DisplayName.Split('_');
                    for (int i = 0; i <= parts.Length - 2; i++)
                    {
                        shortName += parts[i];
                    }
                    shortName += ".";
                    LeaderboardNames[rank].text = rank + "." + shortName;
                }
                else
                {
                    // A null display name shows "Misafir_" followed by what GetLast returns for
                    // the PlayFab ID with 4.
                    LeaderboardNames[rank].text = rank + ".Misafir_" + LobbyDataLoaderScript.instance.GetLast(entry.PlayFabId, 4);
                }
                // N0 adds group separators and drops decimals according to the current culture.
                // For example, 1234567 shows as "1,234,567" under an English culture.
                LeaderboardValues[rank].text = entry.StatValue.ToString("N0");
                rank++;
            }
        }
    }
}
