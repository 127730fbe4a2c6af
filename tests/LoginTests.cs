/*
 * Tests login from the version check through guest and Facebook login, the saved login type,
 * linking a guest account with Facebook, and logout. Each test builds a fresh Harness and drives
 * it by typing handler names and running time. It then reads the scene name, labels, static
 * account fields, PlayerPrefs and the printed log. FacebookMainWrapper.UserId and UserName choose
 * which Facebook user the next start, login or link sees.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void VersionAboveThisBuildBlocksLoginAndTheUpdateButtonOpensTheStore()
    {
        // Only the Android entry is raised, and the test expects it to block this build and load
        // UpdateAppScreen.
        using (Harness game = new Harness(versionFile: "{\"iOSMinVersion\":1,\"AndroidMinVersion\":3,\"WindowsPhoneMinVersion\":1}"))
        {
            Assert.True(game.RunUntil(() => Application.loadedLevelName == "UpdateAppScreen", 2));
            Assert.True(AccountDataScript.isLoginBlocked);
            game.Type("onUpdateButtonClicked");
            // The store link is checked through the printed log line that Application.OpenURL
            // leaves.
            Assert.Contains("Application.OpenURL: " + AccountDataScript.ANDROID_APP_LINK, game.Printed);
        }
    }

    [Fact]
    public void MalformedVersionFileLeavesLoginOpen()
    {
        // The JSON is cut off, so parsing fails, the error is printed, and the check does not
        // block login.
        using (Harness game = new Harness(versionFile: "{ AndroidMinVersion: "))
        {
            Assert.Contains("File error!", game.Printed);
            game.GuestLogin();
            Assert.False(AccountDataScript.isLoginBlocked);
        }
    }

    [Fact]
    public void GuestLoginShowsNameCoinsAndLevelInTheLobbyAndSavesTheLoginType()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            Assert.Equal("LobbyScreen", Application.loadedLevelName);
            string id = AccountDataScript.PLAYFAB_ID;
            // A new guest account shows the fixed prefix plus the last four characters of its id,
            // 1000 coins and level 1.
            Assert.Equal("Misafir_" + id.Substring(id.Length - 4), game.Label("LabelUsername"));
            Assert.Equal(1000.ToString("N0"), game.Label("LabelCoin"));
            Assert.Equal("1", game.Label("LabelLevel"));
            // This saved type is what logs in by itself at the next start, as a later test shows.
            Assert.Equal(AccountDataScript.LOGIN_GUEST, PlayerPrefs.GetInt("LOGIN_TYPE"));
            Assert.Equal(0, Engine.Errors);
        }
    }

    [Fact]
    public void FacebookLoginShowsShortNameAndSetsTheDisplayNameOnce()
    {
        using (Harness game = new Harness())
        {
            // The name "Ali Veli Can" is shown as the first word plus the initial of the last
            // word.
            game.FacebookLogin("1001", "Ali Veli Can");
            Assert.Equal("Ali C.", game.Label("LabelUsername"));
            Assert.True(game.Active("ButtonLogoutFacebook"));
            // The short run gives the profile picture time to load before its texture is checked.
            game.Run(0.1f);
            Assert.NotNull(((UITexture)game.Object("TextureProfilePicture").GetComponent(typeof(UITexture))).mainTexture);
            game.Restart();
            FacebookMainWrapper.UserId = "1001";
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 5));
            // After the automatic login on restart, the log must hold exactly one display-name
            // update matching the pattern, so the name set on the first login is not sent again.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Printed, "Update display nameAli C_[0-9]{14}\n"));
        }
    }

    [Fact]
    public void FacebookLoginWithoutAUserFailsAndBringsTheButtonsBack()
    {
        using (Harness game = new Harness())
        {
            // No UserId is set, so the login has no user to find; the guest button is hidden while
            // it tries.
            game.Type("onFacebookLoginClicked");
            Assert.False(game.Active("ButtonGuestLogin"));
            game.Run(1);
            Assert.Equal("Facebook'a bağlanılamadı...", game.Label("LabelStatus"));
            Assert.True(game.Active("ButtonFacebookLogin") && game.Active("ButtonGuestLogin"));
            Assert.Equal("LoginScreen", Application.loadedLevelName);
        }
    }

    [Fact]
    public void SavedLoginTypeLogsInByItselfAtTheNextStart()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            string id = AccountDataScript.PLAYFAB_ID;
            // No login is typed after the restart; the saved guest type alone must reach the lobby
            // with the same account id.
            game.Restart();
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 5));
            Assert.Equal(id, AccountDataScript.PLAYFAB_ID);
        }
    }

    [Fact]
    public void LinkingAGuestWithFacebookKeepsTheAccountAndCoins()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            string id = AccountDataScript.PLAYFAB_ID;
            FacebookMainWrapper.UserId = "2002";
            FacebookMainWrapper.UserName = "Ayse Kaya";
            // The link must keep the guest's id and its 1000 coins, show the linked short name and
            // save the Facebook login type.
            game.Type("onLinkWithFacebookClicked");
            Assert.True(game.RunUntil(() => game.Label("LabelUsername") == "Ayse K." && game.Active("PanelLobbyObjects"), 5));
            Assert.Equal(id, AccountDataScript.PLAYFAB_ID);
            Assert.Equal(1000.ToString("N0"), game.Label("LabelCoin"));
            Assert.Equal(AccountDataScript.LOGIN_FACEBOOK, PlayerPrefs.GetInt("LOGIN_TYPE"));
        }
    }

    [Fact]
    public void LinkConflictsShowTheirMessages()
    {
        using (Harness game = new Harness())
        {
            game.FacebookLogin("3003", "Can Demir");
            game.Type("onLinkWithFacebookLogoutClicked");
            game.Run(1);
            game.GuestLogin();
            game.Type("onLinkWithFacebookClicked");
            // User 3003 already owns an account from the earlier Facebook login. A guest on the
            // same device who tries to link that user gets the "bound to another device" message,
            // and the login buttons come back.
            Assert.True(game.RunUntil(() => game.Label("LabelStatus") != null && game.Label("LabelStatus").Contains("Bu Facebook hesabı başka bir cihaz ile bağlı"), 5));
            Assert.True(game.Active("ButtonGuestLogin"));

            game.Restart("device-2");
            game.FacebookLogin("4004", "Ece Tan");
            // Device 2 is already tied to user 4004, so linking a different user, 5005, gets the
            // other conflict message.
            FacebookMainWrapper.UserId = "5005";
            game.Type("onLinkWithFacebookClicked");
            Assert.True(game.RunUntil(() => game.Label("LabelStatus") != null && game.Label("LabelStatus").Contains("Bu cihaz başka bir Facebook hesabı ile bağlı"), 5));
        }
    }

    [Fact]
    public void FacebookLogoutReturnsToLoginAndTheNextStartAsks()
    {
        using (Harness game = new Harness())
        {
            game.FacebookLogin("1001", "Ali Veli Can");
            game.Type("onLinkWithFacebookLogoutClicked");
            game.Run(1);
            Assert.Equal("LoginScreen", Application.loadedLevelName);
            // Logout saves ASK_FOR_LOGIN_TYPE. Even with a Facebook user present, the next start
            // stays on the login screen and prints that it is asking.
            Assert.Equal(AccountDataScript.ASK_FOR_LOGIN_TYPE, PlayerPrefs.GetInt("LOGIN_TYPE"));
            game.Restart();
            FacebookMainWrapper.UserId = "1001";
            game.Run(3);
            Assert.Equal("LoginScreen", Application.loadedLevelName);
            Assert.Contains("Ask for login type", game.Printed);
        }
    }
}
