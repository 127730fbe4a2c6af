/*
 * Shows the signed-in player's coin, level, name and picture in the lobby, taking every value from
 * static fields on AccountDataScript. Start fills the coin and level labels, asks
 * PhotonLobbyScript to refresh its bar, starts the inventory and stats loads only if they have not
 * finished yet, and removes the banner ad. setNameAndPicture builds the display name from the
 * login type, stores it back on AccountDataScript and publishes it as a Photon player property.
 * The two Facebook button handlers set login state, disconnect from Photon and return to the
 * LoginScreen scene.
 */
using UnityEngine;
using System.Collections;

public class LobbyDataLoaderScript : MonoBehaviour {

	public static LobbyDataLoaderScript instance;
	public UILabel LabelUsername;
	public GameObject TextureProfilePicture;
	public UILabel LabelCoin;
	public UILabel LabelLevel;

	void Awake()
	{
		// Set in Awake so that other scripts can reach the lobby's loader before any Start runs.
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// -9999 and -1 act as "not loaded yet" values, and the label shows a blank space instead
		// of the number; for example 12500 is shown as "12,500" under a culture that uses commas.
		if(AccountDataScript.BC_COIN!=-9999)
		{
			LabelCoin.text =  AccountDataScript.BC_COIN.ToString("N0");
		}
		else
		{
			LabelCoin.text = " ";
		}
		if(AccountDataScript.LEVEL!=-1)
		{
			LabelLevel.text =  AccountDataScript.LEVEL.ToString();
		}
		else
		{
			LabelLevel.text = " ";
		}		
		
		PhotonLobbyScript.instance.UpdateBarValue();

		if(!AccountDataScript.isCoinLoaded)
		{
			AccountDataScript.LoadPlayerInventory ();
		}
		
		if(!AccountDataScript.isStatsLoaded)
		{
			AccountDataScript.LoadPlayerData();
		}
	
		MoPubAndroid.destroyBanner();
	}

	void test()
	{
		AccountDataScript.XP +=10;
		AccountDataScript.FindUserLevel ();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void setNameAndPicture()
	{
		GameObject ButtonLinkFacebook = GameObject.Find ("ButtonLinkFacebook");
		GameObject ButtonLogoutFacebook = GameObject.Find ("ButtonLogoutFacebook");
		
		// The guest name ends with the last four characters of the PlayFab id, so "ABCD1234" gives
		// "Misafir_1234".
		string DisplayName ="Misafir_"+GetLast(AccountDataScript.PLAYFAB_ID,4);
		
		if(AccountDataScript.LOGIN_TYPE == AccountDataScript.LOGIN_FACEBOOK)
		{
			NGUITools.SetActive(ButtonLinkFacebook,false);
			NGUITools.SetActive(ButtonLogoutFacebook,true);
			
			string[] names = AccountDataScript.FBOOK_NAME.Split(' ');
			// The Facebook name is shortened to its first word plus the initial of its last word:
			// "Ada Mary Lovelace" becomes "Ada L.", and a one-word name "Ada" becomes "Ada A.".
			DisplayName = names[0]+" "+ names[names.Length-1].Substring(0,1).ToString()+".";			
			// Runs as a coroutine so the lobby keeps updating while the picture downloads.
			StartCoroutine(LoadProfileImageTexture(AccountDataScript.FBOOK_PROFILE_PIC_URL));
		}
		else
		{
			NGUITools.SetActive(ButtonLinkFacebook,true);
			NGUITools.SetActive(ButtonLogoutFacebook,false);
			LabelUsername.text = "Misafir";
		}
		AccountDataScript.LABEL_DISPLAY_NAME=DisplayName;
		LabelUsername.text = DisplayName;

		// Other Photon clients see the name through this custom property.
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
		props.Add("DisplayName",DisplayName);
		PhotonNetwork.player.SetCustomProperties(props);
	}

	IEnumerator LoadProfileImageTexture(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		TextureProfilePicture.GetComponent<UITexture>().mainTexture = www.texture;
	}

	public void onLinkWithFacebookClicked()
	{
		Debug.Log ("LinkWithFacebook button clicked!");
		// LoginButtonListener.onLoginScreenOpenned checks this value first, so the login screen
		// goes straight into LinkWithFacebook.
		AccountDataScript.TRYING_LOGIN_TYPE =AccountDataScript.LINKING_WITH_FACEBOOK;
		PhotonNetwork.Disconnect();
		Application.LoadLevel ("LoginScreen");
	}
	public void onLinkWithFacebookLogoutClicked()
	{
		FacebookMainWrapper.instance.FBDisconnect ();
		// Saving ASK_FOR_LOGIN_TYPE makes the next login screen only log and wait for a button
		// instead of logging in on its own.
		AccountDataScript.LOGIN_TYPE = AccountDataScript.ASK_FOR_LOGIN_TYPE;
		PlayerPrefs.SetInt ("LOGIN_TYPE",AccountDataScript.LOGIN_TYPE);
		PhotonNetwork.Disconnect();
		Application.LoadLevel ("LoginScreen");
	}

	public string  GetLast(string source, int tail_length)
	{
		// A tail length equal to or longer than the string returns it whole, so "AB" with 4 gives
		// "AB".
		if(tail_length >= source.Length)
			return source;
		return source.Substring(source.Length - tail_length);
	}
}
