using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;

[RequireComponent(typeof(PhotonView))]
public class PhotonInGameScript : Photon.MonoBehaviour {

	public static PhotonInGameScript instance;
	public bool isGameStarted;//baska kimse giremiyor
	public bool isBecameMaster;

	public int PlayerSeatNumber = -1;
	/// <summary>
	/// Row is the local player's seat, column is the on-screen position, and the value is the seat
	/// shown there, so SeatPlanMap[p,i] = (p+i)%4. For example, a player in seat 2 sees seats
	/// 2,3,0,1 at positions 0..3.
	/// </summary>
	public int[,] SeatPlanMap = {
		{0,1,2,3}, //sırasıyla SEATɊın karşılığı
		{1,2,3,0}, 
		{2,3,0,1}, 
		{3,0,1,2}};
	/// <summary>
	/// Inverse of SeatPlanMap: [p,s] gives the on-screen position of seat s for a player in seat p,
	/// that is (s-p+4)%4. For example, a player in seat 1 sees seat 0 at position 3.
	/// </summary>
	public int[,] RelativeSeatPlanMap = {
		{0,1,2,3}, //sırasıyla SEATɊın karşılığı
		{3,0,1,2}, 
		{2,3,0,1}, 
		{1,2,3,0}};

	public bool isNewGameRequestSent;

	public bool isNewPlayersWaiting = true;//beni bekleyenler var mı?
	public bool isFirstTimeWaiting = true;

	public bool isCardProcessing;//islemleri pencereli yaptigim icin uzun uzun sonuc geliyor, 
	                             //uzakta olan oyuncularda iletim hizi farklı olunca kartlar karışıyor
	                             //bu yüzden karttan kart ic ice baslarsa queue leme yapıyorum
	public Queue<ReceivedCard> cardQueue;

	public UILabel[] NameLabels;
	public UILabel[] LabelLevel;
	public GameObject[] StarSprites;
	public GameObject ButtonLeaveRoom;
	public GameObject ContainerSettings;
	public UIButton ButtonSound;

	public void Awake() {
		instance = this;

		isFirstTimeWaiting = true;
		isCardProcessing = false;
		cardQueue = new Queue<ReceivedCard>();

		// Bidding starts with seat 3 in the first game.
		GameLogicManager.ihaleOrderPlayer = 3;//Seat 3 icin ihale sırası ilkinde
		PlayerSeatNumber = -1;


		// Returns before any UI or network setup, so nothing below runs without a connection.
		if (!PhotonNetwork.connected) {//telefon kapanip acilinca geliyor buraya
			Debug.Log("Not connected to network");
			Application.LoadLevel ("LobbyScreen");
			return;
		}

		for(int i = 0; i <= 3; i++){
			LabelLevel[i].text = " ";
			NGUITools.SetActive(StarSprites[i], false);
		}
		NGUITools.SetActive (ButtonLeaveRoom, false);

		ContainerSettings = GameObject.Find ("ContainerSettings");
		ButtonSound = GameObject.Find("ButtonSound").GetComponent<UIButton>();
		setSoundButtonSprite();
		NGUITools.SetActive (ContainerSettings, false);
		// Re-enables dispatch of incoming messages so RPCs received during the scene load get
		// delivered.
		PhotonNetwork.isMessageQueueRunning = true;
		isGameStarted = false;
		isNewPlayersWaiting = true;
		isNewGameRequestSent = false;

		// The master places itself directly and does not go through SetPlayerSeatNumber or the
		// onSeatUpdated RPC.
		if(PhotonNetwork.isMasterClient){//ilk acilan ekran master client
			Debug.Log("You are master");

			int seatNumber = findEmptySeat();

			//odaya yeni yerlestirilecek olan seat_id parametre ile gidiyor
			//odayadakiler hep aynı isi yapiyor
			//karsılastırma olursa hata verir
			//SyncRoomProp

			string seatStr = "SEAT" + seatNumber;
			string displayName = PhotonNetwork.player.customProperties["DisplayName"].ToString();
			Hashtable customProperties = new Hashtable();
			customProperties.Add(seatStr, PhotonNetwork.playerName);
			customProperties.Add(seatStr + "_DISPLAY_NAME", displayName);
			customProperties.Add(seatStr + "_BC_COIN", PhotonNetwork.player.customProperties["BC_COIN"].ToString());
			customProperties.Add(seatStr + "_LEVEL", PhotonNetwork.player.customProperties["LEVEL"].ToString());
			PhotonNetwork.room.SetCustomProperties(customProperties);

			//kendim rpc ile çalıstırmiyorum bunu onun yerine seat kısmını dogru sekilde dolduruyorum
			PlayerSeatNumber = seatNumber;
			
			NameLabels[RelativeSeatPlanMap[PlayerSeatNumber,0]].text = displayName + "\n" + 
				int.Parse(PhotonNetwork.player.customProperties["BC_COIN"].ToString()).ToString ("N0");
			SetLevel(RelativeSeatPlanMap[PlayerSeatNumber,0], 
				PhotonNetwork.player.customProperties["LEVEL"].ToString());
			
		}
		
		TrackSceneScript.instance.googleAnalytics.LogScreen ("Game Screen - ihaleli");

	}

	void Start () {
		isBecameMaster = false;
	}

	void Update () {
		
		//telefonda geri tusuna basilinca ve game baslamadiysa lobiye
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
			// The Android back key only leaves the room before a game starts.
			if(!isGameStarted){
				onBackToLobbyButtonClicked();
			}
			
		}

		// Set every frame so the screen never dims during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}



	//yeni bir client katıldiginda (sadece master) odanın property'sine ilgili seat'e yerlestiriyorum
	//sonrasında, bütün clientlarda seat'e göre gorsel yerlestirme onSeatUpdated() fonksiyonunda yapiliyor
	//yani katilana gönderilen rpc sonrasi bütün clientlarda bu fonksiyon ateşleniyor
	[RPC]
	public void onSeatUpdated(int seatNumber, string player_name, string player_display_name, int BC_COIN, int LEVEL, PhotonMessageInfo mi){
		//her seat icin gidip bilgilerini bak ve label'a bas
		/*
		 * seatNumber degiskeni odaya yeni giren kisinin seat'ini gosterir
		 * player_name player nickname
		 * BC_COIN miktari
		 * LEVEL 
		 */

		//seatleri dizilis icin gerekli bilgileri player'a bu fonksiyon icinde gonder

		if(player_name.Equals(PhotonNetwork.playerName)){//odaya eklenecek olanım bu player ise bunu yaparım

			PlayerSeatNumber = seatNumber;
			
			//SyncRoomProp

			Hashtable customProperties = new Hashtable();
			customProperties.Add(seatNumber, player_name);
			PhotonNetwork.room.SetCustomProperties(customProperties);

			for(int i = 0; i <= 3; i++){
				
				int seat = SeatPlanMap[PlayerSeatNumber, i];
				string seatStr = "SEAT" + seat;
				
				if(PhotonNetwork.room.customProperties[seatStr] != null){ //oyunda array check
					
					string space = PhotonNetwork.room.customProperties[seatStr+"_DISPLAY_NAME"].ToString() + "\n" + 
						int.Parse(PhotonNetwork.room.customProperties[seatStr+"_BC_COIN"].ToString()).ToString ("N0");

					string displayName = PhotonNetwork.room.customProperties[seatStr+"_DISPLAY_NAME"].ToString();
					if(displayName == null || displayName.Equals("-1")){
						if(isNewPlayersWaiting){
							NameLabels[i].text = "Bekleniyor...";
						} else {
							NameLabels[i].text = "Bilgisayar" + seat;
						}
						SetLevel(i,"0");
					} else {
						NameLabels[i].text = space;
						string level = PhotonNetwork.room.customProperties[seatStr+"_LEVEL"].ToString();
						SetLevel(i, level);
					}
					
				} else {
					Debug.Log(isNewPlayersWaiting + "-isNewPlayersWaiting");
					if(isNewPlayersWaiting){
						NameLabels[i].text = "Bekleniyor...";
					} else {
						NameLabels[i].text = "Bilgisayar" + seat;
					}
					
					SetLevel(i,"0");
				}
			}

			// The entering player's own label is written from the RPC arguments after the loop, so
			// it replaces whatever the loop put at that position.
			NameLabels[RelativeSeatPlanMap[PlayerSeatNumber,seatNumber]].text = 
				player_display_name + "\n" + BC_COIN.ToString ("N0");

			SetLevel(RelativeSeatPlanMap[PlayerSeatNumber,seatNumber], LEVEL.ToString());

		} else if(PlayerSeatNumber > -1) {//odaya eklenecek olanım degilsem 

			Debug.Log("PLAYER NAME " + player_name);

			// Placeholder seats are announced with LEVEL 0, so only the name is shown, without a
			// coin line, and SetLevel hides the stars.
			if(LEVEL == 0){//level 0 ise bot olmali zaten, baska bir yerde bu binary atama devam ediyor
				NameLabels[RelativeSeatPlanMap[PlayerSeatNumber,seatNumber]].text = player_display_name;
			} else {
				NameLabels[RelativeSeatPlanMap[PlayerSeatNumber,seatNumber]].text = 
					player_display_name + "\n" + BC_COIN.ToString ("N0");
			}

			SetLevel(RelativeSeatPlanMap[PlayerSeatNumber,seatNumber], LEVEL.ToString());

			// On the master, every seat change for another player, including a leaver turned into
			// a bot, re-checks whether a bot now has to act.
			if(PhotonNetwork.isMasterClient){

				ResumeTheGame();
			}

		}

	}


	[RPC]
	public void startNewGame(int[] cards, int _start_coin, int _ihale_order_player, PhotonMessageInfo mi) {

		// Duplicate start RPCs are ignored once a game is running.
		if(isGameStarted){
			return;
		}

		// A client that never got a seat joined after seating was done and is sent back to the
		// lobby.
		if(PlayerSeatNumber == -1){//odaya daha sonra giriyorsa lobiye gotur
			onBackToLobbyButtonClicked();
			return;
		}

		NGUITools.SetActive (ButtonLeaveRoom, false);

		isNewPlayersWaiting = false;//artik yeni oyuncu bekleyenler sonraki oyunu bekleyecekler
		isGameStarted = true;

		// cards must hold at least 52 entries; exactly indices 0..51 are copied.
		for (int i = 0; i <= 51; i++) 
		{
			GameLogicManager.cardDesk [i] = cards [i];
		}
		GameLogicManager.GAME_START_COIN = _start_coin;

		GameLogicManager.startNewGame (_ihale_order_player);
	}


	[RPC]
	public void PlayerSayIhaleReceived(int playerID, int ihaleNumber, PhotonMessageInfo mi) {

		if(isGameStarted){
			if(PlayerSeatNumber == -1){
				onBackToLobbyButtonClicked();
				return;
			}
			
			GameLogicManager.onIhaleSayReceived (playerID, ihaleNumber);
		}

	}

	[RPC]
	public void PlayerKozReceived(int playerID, int koz, PhotonMessageInfo mi) {

		if(isGameStarted){
			if(PlayerSeatNumber == -1){
				onBackToLobbyButtonClicked();
				return;
			}
			
			GameLogicManager.onKozReceived (playerID, koz);
		}

	}
	
	[RPC]
	public void PlayerCardReceived(int playerID, int cardID, int turnCount, int numOfhand, PhotonMessageInfo mi) {

		if(isGameStarted){
			
			if(PlayerSeatNumber == -1){
				onBackToLobbyButtonClicked();
				return;
			}

			ReceivedCard receivedCard = new ReceivedCard(playerID,cardID,turnCount,numOfhand);
			
			// While a card is being handled, later cards are queued in arrival order instead of
			// starting a second handling on top of the first.
			if(!isCardProcessing){
				
				isCardProcessing = true;
				GameLogicManager.onCardReceived(receivedCard);
				
			} else {
				
				Debug.Log ("Card is processing");
				cardQueue.Enqueue(receivedCard);
				
			}
			
		}

	}
	
	[RPC]
	public void PlayerSendLobbyCommandReceived(string playerID) {


		// Only the named player reacts, and only if it is still their turn and their timer has run
		// out.
		if(playerID.Equals(PhotonNetwork.playerName)){
			
			if(GameLogicManager.isIhale){
				
				// The bidding turn is (ihaleOrderPlayer + ihaleCount) % 4. For example, order
				// player 3 with count 2 gives 5, so seat 1. The >3 check then %=4 equals a plain
				// %4 for non-negative sums.
				int playerSayingIhale = GameLogicManager.ihaleOrderPlayer + GameLogicManager.ihaleCount;
				if(playerSayingIhale>3){
					playerSayingIhale %= 4;
				}
				
				if(playerSayingIhale == PlayerSeatNumber 
				  && GameLogicManager.TimerCount <= 0){//şu anki koz secmesi gerek olan oyuncu ben miyim?
					
					onBackToLobbyButtonClicked();
					
				} 
				
			} else if(GameLogicManager.isKoz){
				
				if(GameLogicManager.tempMaxPlayer == PlayerSeatNumber 
					   && GameLogicManager.TimerCount <= 0){//şu anki koz secmesi gerek olan oyuncu ben miyim?
					
					onBackToLobbyButtonClicked();
				}
				
			} else {//Kart atilmasi
				
				if(isGameStarted){
					if(GameLogicManager.isCardThrowingScreen){
						
						int playerSayingIhale = GameLogicManager.turnCount + GameLogicManager.firstThrowPlayer;
						if(playerSayingIhale>3){
							playerSayingIhale %= 4;
						}
						
						if(playerSayingIhale == PlayerSeatNumber
						   && GameLogicManager.TimerCount <= 0 && GameLogicManager.canThrow){//şu anki koz secmesi gerek olan oyuncu ben miyim?
							
							// The first expired turn in a scene gets an automatic card with a
							// shorter delay instead of a kick. Any later one sends the player to
							// the lobby, because the flag is only reset in Awake.
							if(isFirstTimeWaiting){
								isFirstTimeWaiting = false;
								GameLogicManager.canThrow = false;
								GameLogicManager.instance.StartCoroutine("throwBotCardLessDelay");
							} else {
								onBackToLobbyButtonClicked();
							}
						}
					}
				}
				
			}
			
			
		}
		
	}

	//------------------------------------------
	//server side
	//------------------------------------------

	public void sendPlayerIhale(int playerID, int ihaleNumber){
		photonView.RPC("PlayerSayIhaleReceived", PhotonTargets.AllViaServer, playerID, ihaleNumber);
	}
	
	public void sendPlayerKoz(int playerID, int koz){
		photonView.RPC("PlayerKozReceived", PhotonTargets.AllViaServer, playerID, koz);
	}
	
	public void sendPlayerCard(int playerID, int cardID, int turnCount, int numOfhand){
		photonView.RPC("PlayerCardReceived", PhotonTargets.AllViaServer, playerID, cardID, turnCount, numOfhand);
	}

	public void sendPlayerToLobby(int seatID){
		
		// The RPC carries the player name stored in the seat. A seat holding "-1" matches no
		// player.
		string str = PhotonNetwork.room.customProperties["SEAT"+seatID].ToString();
		photonView.RPC("PlayerSendLobbyCommandReceived", PhotonTargets.AllViaServer, str);
	}


	public void MasterCreateNewGame(){
		if(isGameStarted){
			return;
		}
		Debug.Log ("Master Start new game");
		// The deck is shuffled before the RPC so every client, the master included, receives the
		// same 52 cards.
		GameLogicManager.shuffleCards ();

		photonView.RPC("startNewGame", PhotonTargets.All, 
		               GameLogicManager.cardDesk, GameLogicManager.GAME_START_COIN, GameLogicManager.ihaleOrderPlayer);

		//odasındaki kullanıcılara baslangıc(ihaleden onceki) masrafi yansitmak icin
		//bot olanlar icin ayarlamam gerekiyor
		//bunu master yapiyor
		
		Hashtable customProperties = new Hashtable();
		for(int i = 0; i <= 3; i++){
			
			if(PhotonNetwork.room.customProperties["SEAT"+i] == null){
				PhotonNetwork.room.customProperties["SEAT"+i] = "-1";
			} else if(!PhotonNetwork.room.customProperties["SEAT"+i].ToString().Equals ("-1")) {
				
				string propertyStr = "SEAT"+i+"_BC_COIN";
				int bcCoinCount = 0;
				// If parsing fails, the count stays 0 and the seat is written as minus the start
				// coin. For example, 1000 coins with a start coin of 100 gives "900".
				int.TryParse(PhotonNetwork.room.customProperties[propertyStr].ToString(), out bcCoinCount);
				bcCoinCount -= GameLogicManager.GAME_START_COIN;
				customProperties.Add(propertyStr, bcCoinCount.ToString());
				
			}
			
		}
		PhotonNetwork.room.SetCustomProperties(customProperties);

		TrackSceneScript.instance.googleAnalytics.LogEvent(new EventHitBuilder()
				                                  .SetEventCategory("GameEventCategory")
				                                  .SetEventAction("Game Started"));
	}

	public int findEmptySeat(){
		//odanin propertysine bakarak ilk bos seat'i bul
		for(int i = 0 ; i <= 3 ; i++){
			string str = "SEAT" + i;

			if(PhotonNetwork.room.customProperties[str] == null 
			   || PhotonNetwork.room.customProperties[str].Equals ("-1")){
				return i;
			}
		}
		Debug.Log ("findEmptySeat error");
		// Returns 4 when all four seats are taken. 4 is outside the 0..3 range that the seat maps
		// and label arrays accept.
		return 4;
	}

	//telefonu kapatip geri gelenler icin durumu duzeltiyorum ama bu fonksiyon her userdan geliyor!! bunu goz onunde bulundur
	public void ResumeTheGame(){//odadaki masterclient kenisi , onun disindakiler bunu cagirmayacak tus alarak
		
		isBecameMaster = false;

		// A master without a seat seats itself through the same path used for joining players.
		if(PlayerSeatNumber == -1){//oyun sonunda olabiliyor cünkü onGameFinished de isMasterClient e bakip -1 yapiyorum oyun bitmis olarak
			OnPhotonPlayerConnected(PhotonNetwork.player);
		}
		
		
		
		// Between games, once waiting for new players has ended, the master deals the next game.
		if(!isGameStarted && !isNewPlayersWaiting){//oyun bitiminde
			
			MasterCreateNewGame();

		} else if(isGameStarted && GameLogicManager.isIhale){//ihale asamasındayız
		
			int playerSayingIhale = GameLogicManager.ihaleOrderPlayer + GameLogicManager.ihaleCount;
			if(playerSayingIhale>3){
				playerSayingIhale %= 4;
			}
			
			string pl = ((string)
			             PhotonNetwork.room.customProperties["SEAT"+playerSayingIhale]);
			
			// In this phase, an empty seat ("-1") on turn means this client, as master, must make
			// the bot's move.
			if(pl.Equals("-1")){//goren olsa o disa cikan tip ihaleyi soyleyecek olan benim runtime da isMasterClient oldum
				GameLogicManager.botNextPlayer = playerSayingIhale;
				GameLogicManager.instance.StartCoroutine ("sayBotIhale");
			}
			
		} else if(isGameStarted && GameLogicManager.isKoz){//koz secme asamasındayız
			
			string pl = ((string)
			             PhotonNetwork.room.customProperties["SEAT"+GameLogicManager.tempMaxPlayer]);
			
			if(pl.Equals("-1")){
				
				//odaya her giriste tekrar koz soylıyor olmali
				GameLogicManager.findBotKoz();
				
			}
			
		} else if(isGameStarted && GameLogicManager.isCardThrowingScreen){

			int playerSayingIhale = GameLogicManager.turnCount + GameLogicManager.firstThrowPlayer;
			if(playerSayingIhale>3){
				playerSayingIhale %= 4;
			}

			string pl = ((string)PhotonNetwork.room.customProperties["SEAT"+playerSayingIhale]);

			if(pl.Equals ("-1")){
				GameLogicManager.NextPlayerMove();
			}

		}
		
	}
	
	//EN ÖNEMLİ FONKSIYON BU
	public void SetPlayerSeatNumber(PhotonPlayer player){
		
		bool isPlayerFound = false;
		for(int i = 0; i <= 3 ; i++){
			string seatKey = "SEAT"+i;
			if(PhotonNetwork.room.customProperties[seatKey] != null 
			   && PhotonNetwork.room.customProperties[seatKey].Equals(player.name)){
				isPlayerFound = true;
				break;
			}
		}
		
		// A player already sitting in a seat (for example after a reconnect) keeps it and gets no
		// new seat or onSeatUpdated broadcast.
		if(isPlayerFound){//eger var olan oyuncunun logla donmesi durumunda burada dursun
			return;
		}

		//boş koltuk bulunur , seat_id bulunur
		int seatValue = findEmptySeat ();


		//odaya yeni yerlestirilecek olan seat_id parametre ile gidiyor
		//odayadakiler hep aynı isi yapiyor
		//karsılastırma olursa hata verir
		//SyncRoomProp

		string seatStr = "SEAT" + seatValue;
		Hashtable customProperties = new Hashtable();
		customProperties.Add(seatStr, player.name);
		customProperties.Add(seatStr + "_DISPLAY_NAME", player.customProperties["DisplayName"]);
		customProperties.Add(seatStr + "_BC_COIN", player.customProperties["BC_COIN"].ToString());
		customProperties.Add(seatStr + "_LEVEL", player.customProperties["LEVEL"].ToString());
		PhotonNetwork.room.SetCustomProperties(customProperties);
		//gidecek player bilgileri
		photonView.RPC("onSeatUpdated", PhotonTargets.All, seatValue, player.name, player.customProperties["DisplayName"], player.customProperties["BC_COIN"], player.customProperties["LEVEL"]);

	}
	
	public void UnsetPlayerSeatNumber(PhotonPlayer player){

		for(int i = 0; i <= 3 ; i++){
			string seatStr = "SEAT"+i;
			if(PhotonNetwork.room.customProperties[seatStr] != null 
				&& PhotonNetwork.room.customProperties[seatStr].Equals(player.name)){


				Hashtable customProperties = new Hashtable();
				// All four keys are reset to "-1" so findEmptySeat can reuse the seat and labels
				// treat it as empty.
				customProperties.Add(seatStr, "-1");
				customProperties.Add(seatStr + "_DISPLAY_NAME", "-1");
				customProperties.Add(seatStr + "_BC_COIN", "-1");
				customProperties.Add(seatStr + "_LEVEL", "-1");
				PhotonNetwork.room.SetCustomProperties(customProperties);

				if(isNewPlayersWaiting){
					// The placeholder name doubles as player_name, so no client takes this
					// broadcast as its own seat assignment.
					photonView.RPC("onSeatUpdated", PhotonTargets.All, i, "Bekleniyor...", "Bekleniyor...", 0, 0);
				} else {
					photonView.RPC("onSeatUpdated", PhotonTargets.All, i, "Bilgisayar" + i, "Bilgisayar" + i, 0, 0);
				}

				// Only the first seat holding this name is cleared.
				break;
			}
		}


	}

	public void showSeats(){

		Debug.Log("Seats");
		for(int i = 0 ; i <= 3 ; i++){
			Debug.Log("SEAT" + i + " : " + PhotonNetwork.room.customProperties["SEAT"+i]);
		}
	}

	public void onBackToLobbyButtonClicked(){//lobiye geldiysen oyun odasından = odadan cıktın

		// A loss is recorded only when leaving mid-game from an actual seat.
		if(isGameStarted && PlayerSeatNumber != -1){
			AccountDataScript.SavePlayerState(0,false,true,0);//lose
		}

		PhotonNetwork.LeaveRoom();
		Application.LoadLevel ("LobbyScreen");
	}

	public void OnMasterClientSwitched(PhotonPlayer player) {
		Debug.Log("OnMasterClientSwitched: " + player);
		// Only the new master marks itself; ResumeTheGame clears the flag.
		if(player.name.Equals(PhotonNetwork.playerName)){
			Debug.Log("You're master ");
			isBecameMaster = true;
		}
	}

	public void OnLeftRoom() {
		Debug.Log("OnLeftRoom (local)");
	}

	public void OnDisconnectedFromPhoton() {
		Debug.Log("OnDisconnectedFromPhoton");
		Application.LoadLevel ("LobbyScreen");
	}

	public void OnPhotonInstantiate(PhotonMessageInfo info) {
		Debug.Log("OnPhotonInstantiate " + info.sender);    // you could use this info to store this or react
	}

	public void OnPhotonPlayerConnected(PhotonPlayer player) {
		//bir oyuncu odaya gelince
		Debug.Log("OnPhotonPlayerConnected: " + player);

		// Only the master assigns seats, and only while new players are still accepted.
		if(PhotonNetwork.isMasterClient && isNewPlayersWaiting){
			SetPlayerSeatNumber(player);
		}




		// A full room that is still waiting starts the 65-second countdown to the first game.
		if(PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers 
		   && isNewPlayersWaiting && !isGameStarted){
			GameLogicManager.LabelTimer.text = "Oyun başlatılıyor...";
			GameLogicManager.LoadingNewGameTimerCount = 65f;
		}
	}

	public void InGameScriptStartNewGame(){

		//timer bittiginde client tarafindan tetiklenen fonksiyon
		if(!isNewGameRequestSent){

			// From here on, clients without a seat are sent to the lobby when startNewGame
			// arrives.
			isNewPlayersWaiting = false;//artik bekleyenler direk lobiye attirilacak
			
			if(PhotonNetwork.isMasterClient){
				//turu bitirmeden acik odaya devam ediliyor olabilir, oyun basliyacak okna open=false
				PhotonNetwork.room.open = false;
				isNewGameRequestSent = true;
				MasterCreateNewGame();
				
			}
		}
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer player) {
		Debug.Log("OnPlayerDisconneced: " + player);    // seen in log
		if(PhotonNetwork.isMasterClient){
			Debug.Log("unset player");
			UnsetPlayerSeatNumber(player);
		}
		
	}

	public void OnFailedToConnectToPhoton(){
		
		Debug.Log("OnFailedToConnectToPhoton");
		Application.LoadLevel ("LobbyScreen");
	}

	public void SetLevel(int seat_id, string level){

		// "0" marks a bot or empty seat, so no level text and no stars.
		if(level.Equals("0")){//bot oldugunda
			LabelLevel[seat_id].text = " ";
			NGUITools.SetActive(StarSprites[seat_id], false);
		} else {
			LabelLevel[seat_id].text = level;
			NGUITools.SetActive(StarSprites[seat_id], true);
		}
	}



	/// <summary>
	/// i is an absolute seat. The label shows the stored coins plus coin without writing the sum
	/// back. For example, 900 plus 150 shows "1,050", with the separator depending on culture.
	/// </summary>
	public void UpdateLabels(int i, int coin){

		int pos = RelativeSeatPlanMap[PlayerSeatNumber, i];
		string propertyStr = "SEAT"+i;
		// Empty seats ("-1") keep their label unchanged.
		if(!PhotonNetwork.room.customProperties[propertyStr].Equals ("-1")){

			
			int bcCoinCount = 0;
			int.TryParse(PhotonNetwork.room.customProperties[propertyStr+"_BC_COIN"].ToString(), out bcCoinCount);
			bcCoinCount += coin;

			string space = PhotonNetwork.room.customProperties[propertyStr+"_DISPLAY_NAME"].ToString() + "\n" + 
				bcCoinCount.ToString ("N0");

			NameLabels[pos].text = space;
		}

	}

	public void onSettingsButtonClicked(){
		if(NGUITools.GetActive(ContainerSettings)){
			NGUITools.SetActive(ContainerSettings,false);
		} else {
			NGUITools.SetActive(ContainerSettings,true);
			setSoundButtonSprite();
		}
	}

	public void setSoundButtonSprite(){
		string currentSprite = ButtonSound.normalSprite;
		string SoundStr = string.Empty;
		if(AccountDataScript.isGameSound){
			SoundStr = "sound_on";
		} else {
			SoundStr = "sound_off";
		}
		
		if(!currentSprite.Equals(SoundStr)){
			ButtonSound.normalSprite = SoundStr;
		}
	}

	public void ChangeSoundState(){
		if(AccountDataScript.isGameSound){
			AccountDataScript.isGameSound = false;
			// 2 is used for off, so it is distinct from 0, which PlayerPrefs.GetInt returns for a
			// missing key.
			PlayerPrefs.SetInt("isGameSound", 2);
		} else {
			AccountDataScript.isGameSound = true;
			PlayerPrefs.SetInt("isGameSound", 1);
		}

		setSoundButtonSprite();
	}


}
