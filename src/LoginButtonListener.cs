/*
 * Runs the login screen and takes the player through Facebook, Facebook linking or device-ID guest
 * login into PlayFab, then loads the lobby. On Start it restores the saved token, login type and
 * sound setting from PlayerPrefs and may begin a login on its own. The Facebook path is a chain of
 * callbacks: Facebook init, token received, profile picture, name and id, PlayFab
 * LoginWithFacebook, then onLoginResult; linking first calls LinkFacebookAccount and then joins
 * the same chain. AccountDataScript.TRYING_LOGIN_TYPE records the attempt in progress and is
 * copied into LOGIN_TYPE only when PlayFab login succeeds. Showing the login buttons and showing
 * the loading animation always switch together through setVisibleLoginButtons.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;


using SimpleJSON;

public class LoginButtonListener : MonoBehaviour {

	public static LoginButtonListener instance;
	public UILabel LabelStatus;
	public GameObject ButtonFacebook;
	public GameObject ButtonGuest;

	public GameObject LoadingSpriteObject;
	public UISprite LoadingSprite;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		PlayFabData.LoadData ();
		PlayFabSettings.TitleId = AccountDataScript.PLAYFAB_TITLE_ID;
	
		ButtonFacebook = GameObject.Find ("ButtonFacebookLogin");
		ButtonGuest= GameObject.Find ("ButtonGuestLogin");
		
		LoadingSpriteObject= GameObject.Find ("LoadingSprite");
		// The sprite object is looked up before it is deactivated, because GameObject.Find only
		// returns active objects.
		LoadingSprite = LoadingSpriteObject.GetComponent<UISprite>();
		NGUITools.SetActive(LoadingSpriteObject,false);
	
		if(LabelStatus!=null)
		{
			LabelStatus.text = " ";
		}
		onLoginScreenOpenned ();
		AccountDataScript.ConnectToPhotonNetwork ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (Application.platform == RuntimePlatform.Android) 
		{
			// On Android the Escape key is the back button, which quits the app from this screen.
			if (Input.GetKeyUp(KeyCode.Escape)) 
			{
				Application.Quit(); 
			}
		}
		
		// Set every frame so the device screen does not go to sleep while on this screen.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
	}

	public void onLoginScreenOpenned()
	{

		AccountDataScript.FBOOK_ACCESS_TOKEN =  PlayerPrefs.GetString("FBOOK_ACCESS_TOKEN");
		AccountDataScript.LOGIN_TYPE =  PlayerPrefs.GetInt("LOGIN_TYPE");
		// GetInt returns 0 for a missing key, so 0 is treated as a first run: sound is turned on
		// and 1 is saved. A saved 1 also means on, and any other value means off.
		int gameSoundInt =  PlayerPrefs.GetInt("isGameSound");
		if(gameSoundInt==0)
		{
			AccountDataScript.isGameSound = true;
			PlayerPrefs.SetInt("isGameSound",1);
		}
		else if(gameSoundInt==1)
		{
			AccountDataScript.isGameSound = true;
		}
		else 
		{
			AccountDataScript.isGameSound = false;
		}

		// A link request from the lobby is checked before the saved login type, so it takes
		// priority over an automatic Facebook or guest login.
		if(AccountDataScript.TRYING_LOGIN_TYPE == AccountDataScript.LINKING_WITH_FACEBOOK)
		{
			LinkWithFacebook();
		}
		else if(AccountDataScript.LOGIN_TYPE == AccountDataScript.LOGIN_FACEBOOK)
		{
			onFacebookLoginClicked();
		}
		else if(AccountDataScript.LOGIN_TYPE == AccountDataScript.LOGIN_GUEST)
		{
			onGuestLoginClicked();
		}
		else if(AccountDataScript.LOGIN_TYPE == AccountDataScript.ASK_FOR_LOGIN_TYPE)
		{
			Debug.Log ("Ask for login type");	
		}
		else 
		{
			//User is not login before, just wait for button actions
		}			
		
		if(!AccountDataScript.isListenersAdded)
		{
			AccountDataScript.LoadInterstitial ();
		}
		
		TrackSceneScript.instance.googleAnalytics.LogScreen ("Login Screen");
	}	

	public void FacebookListeners()
	{
		// The handlers are subscribed before initFacebook is called so the login callbacks reach
		// this object.
		FacebookMainCallback.loginFailedEvent += onFacebookLoginFailed;
		FacebookMainCallback.loginSuccessEvent += onFacebookLoginSuccess;

		FacebookMainCallback.getMyProfilePictureSuccessEvent += getMyProfilePictureSuccess;
		FacebookMainCallback.getMyNameAndIdSuccessEvent += getMyNameAndIdSuccess;
	}

	public void onFacebookLoginClicked()
	{
		LabelStatus.text = "Lütfen Bekleyiniz...";
		AccountDataScript.TRYING_LOGIN_TYPE = AccountDataScript.LOGIN_FACEBOOK;
		setVisibleLoginButtons(false);
		FacebookListeners ();
		FacebookMainWrapper.instance.initFacebook ();		
	}

	/// <summary>
	/// TRYING_LOGIN_TYPE is left as LINKING_WITH_FACEBOOK from the lobby, so the success handler
	/// takes the linking branch.
	/// </summary>
	public void LinkWithFacebook()
	{
		LabelStatus.text = "Lütfen Bekleyiniz...";
		setVisibleLoginButtons(false);
		FacebookListeners ();
		FacebookMainWrapper.instance.initFacebook ();		
	}

	public void onFacebookLoginSuccess(string response)	
	{
		Debug.Log ("Facebook token received!");
		var jsonFbook = JSON.Parse(response);
	
		// The response is parsed as JSON and only its "access_token" field is kept; it is also
		// saved in PlayerPrefs for later sessions.
		AccountDataScript.FBOOK_ACCESS_TOKEN = jsonFbook["access_token"];

		PlayerPrefs.SetString ("FBOOK_ACCESS_TOKEN",AccountDataScript.FBOOK_ACCESS_TOKEN);

		onFacebookLoginSucessCheckLoginType ();

	}
	public void onFacebookLoginSucessCheckLoginType()
	{	
		if(AccountDataScript.TRYING_LOGIN_TYPE == AccountDataScript.LOGIN_FACEBOOK)
		{
			Debug.Log ("Facebook Login Success,trying to login PlayFab");
			FacebookMainWrapper.instance.getMyProfilePicture ();

			
		}
		else if(AccountDataScript.TRYING_LOGIN_TYPE == AccountDataScript.LINKING_WITH_FACEBOOK)
		{
			Debug.Log ("Facebook login success, link to playfab account");
			
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest{
				AccessToken = AccountDataScript.FBOOK_ACCESS_TOKEN 
			}, onLinkWithFacebookResult, OnPlayFabError);
		}
	}

	public void onLinkWithFacebookResult(LinkFacebookAccountResult result)	
	{
		// Switching the attempt to LOGIN_FACEBOOK after a link makes onLoginResult save Facebook
		// as the login type once the rest of the chain finishes.
		AccountDataScript.TRYING_LOGIN_TYPE = AccountDataScript.LOGIN_FACEBOOK;
		FacebookMainWrapper.instance.getMyProfilePicture ();
	}	

	public void onFacebookLoginFailed(string response)
	{
		LabelStatus.text = "Facebook'a bağlanılamadı...";
		// A Facebook failure saves LOGIN_NOT_EXIST and shows the buttons again so the player can
		// choose.
		AccountDataScript.LOGIN_TYPE =AccountDataScript.LOGIN_NOT_EXIST;
		PlayerPrefs.SetInt ("LOGIN_TYPE",AccountDataScript.LOGIN_NOT_EXIST);
		setVisibleLoginButtons(true);
	}
	
	private void getMyProfilePictureSuccess(string url) 
	{
		AccountDataScript.FBOOK_PROFILE_PIC_URL = url;
		FacebookMainWrapper.instance.getMyNameAndId ();
	}
	
	private void getMyNameAndIdSuccess(string id, string name) 
	{
		AccountDataScript.FBOOK_ID = id;
		AccountDataScript.FBOOK_NAME = name;
		loginPlayFabWithFacebook ();

	}

	//=================================================
	//PlayFab Facebook Login
	public void loginPlayFabWithFacebook()
	{		
		// CreateAccount true lets PlayFab create a new account when the token is not yet tied to
		// one.
		PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest 
		{
			TitleId = AccountDataScript.PLAYFAB_TITLE_ID,
			AccessToken = AccountDataScript.FBOOK_ACCESS_TOKEN,
			CreateAccount = true
		}, onLoginResult, OnPlayFabError);
	}	
	
	//=================================================
	//PlayFab Guest Login
	public void onGuestLoginClicked()
	{
		LabelStatus.text = "Lütfen Bekleyiniz...";
		AccountDataScript.TRYING_LOGIN_TYPE = AccountDataScript.LOGIN_GUEST;
		setVisibleLoginButtons(false);
		
		// iPhone uses the iOS device-ID login; every other platform uses the Android device-ID
		// call.
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest 
			{
				TitleId = AccountDataScript.PLAYFAB_TITLE_ID,
				DeviceId = SystemInfo.deviceUniqueIdentifier,
				CreateAccount = true
			}, onLoginResult, OnPlayFabError );
		}
		else
		{
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest 
			{
				TitleId = AccountDataScript.PLAYFAB_TITLE_ID,
				AndroidDeviceId  = SystemInfo.deviceUniqueIdentifier,
				CreateAccount = true
			}, onLoginResult, OnPlayFabError );
		}
	}

	//=================================================
	//PlayFab Login Result
	private void onLoginResult(LoginResult result) 
	{
		// This is the only place where the attempted login type becomes the saved one.
		AccountDataScript.LOGIN_TYPE = AccountDataScript.TRYING_LOGIN_TYPE;
				
		PlayerPrefs.SetInt ("LOGIN_TYPE",AccountDataScript.LOGIN_TYPE);				
		
		AccountDataScript.PLAYFAB_SESSION_TICKET = result.SessionTicket;
		AccountDataScript.PLAYFAB_ID = result.PlayFabId;
		
		AccountDataScript.ResetStats ();
		AccountDataScript.CalculateLevelXpTarget();
		// When isLoginBlocked is set, the player stays on the login screen even after a successful
		// login.
		if(!AccountDataScript.isLoginBlocked)
		{
			Application.LoadLevel ("LobbyScreen");
		}
		
	}
	
	//=================================================
	//Error Listener
	private void OnPlayFabError(PlayFabError error) 
	{
		// The error code is matched by its name. The two link conflicts leave the saved login type
		// as it is. Any other error saves LOGIN_NOT_EXIST and shows the server message, or a
		// connection hint when that message is null.
		if(error.Error.ToString().Equals("AccountAlreadyLinked"))
		{
			Debug.Log ("Facebook Account is already linked!");
			LabelStatus.text = "Giriş Başarısız! Bu Facebook hesabı başka bir cihaz ile bağlı. Facebook Girişi butonuyla o Facebook hesabına bağlanabilirsiniz ama bu cihazda daha önceden kazandığınız puanlar eklenmeyecektir.";
			setVisibleLoginButtons(true);
		}
		else if(error.Error.ToString().Equals("LinkedAccountAlreadyClaimed"))
		{
			Debug.Log ("The Account is linked with other Facebook account!");
			LabelStatus.text = "Giriş Başarısız! Bu cihaz başka bir Facebook hesabı ile bağlı. Facebook Giriş butonuyla bağlanmak istediğiniz hesabı tekrar seçmelisiniz.";
			setVisibleLoginButtons(true);
		}
		else
		{
			setVisibleLoginButtons(true);
			AccountDataScript.LOGIN_TYPE =AccountDataScript.LOGIN_NOT_EXIST;
			PlayerPrefs.SetInt ("LOGIN_TYPE",AccountDataScript.LOGIN_NOT_EXIST);
			if(error.ErrorMessage!=null)
			{
				LabelStatus.text = error.ErrorMessage.ToString();
			}
			else
			{
				LabelStatus.text = "Lütfen internet bağlantınızı kontrol ediniz.";
			}
		} 
			
	}

	private void setVisibleLoginButtons(bool login_value)
	{
		NGUITools.SetActive(ButtonFacebook, login_value);
		NGUITools.SetActive(ButtonGuest, login_value);
		
		if(login_value )
		{
			StopLoadingTimer();
		}
		else
		{
			StartLoadingTimer();
		}
		
	}
	
	private void StartLoadingTimer()
	{
		NGUITools.SetActive(LoadingSpriteObject, true);								
		// Starts the loading animation, calling LoadingTimerTick every 0.2 s, with 1000 given to
		// vp_Timer as the repeat count.
		vp_Timer.In (0.2f, LoadingTimerTick, 1000);
	}
	
	private void LoadingTimerTick()
	{

		// The frame counter cycles from 1 to 8: after 8 it steps to 9 and is reset to 1, so the
		// sprite becomes "l1". It lives on GameLogicManager, so the frame index is kept between
		// runs of the animation.
		GameLogicManager.LoadingTimerCount++;
		
		if(GameLogicManager.LoadingTimerCount>8)
		{
			GameLogicManager.LoadingTimerCount=1;
		}
		
		LoadingSprite.spriteName = "l"+GameLogicManager.LoadingTimerCount;
					
	}
	
	private void StopLoadingTimer()
	{
		NGUITools.SetActive(LoadingSpriteObject, false);								
		// Hides the loader and cancels timers through vp_Timer.CancelAll, which ends the
		// LoadingTimerTick calls.
		vp_Timer.CancelAll();
	}
	
	public void LoginTest()
	{
		
	}

}
