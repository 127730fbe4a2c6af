// The scene table: which scripts each scene holds, each on its own object, with the inspector fields the
// scene fills. Scene files are not written; objects the scripts look up by name and the scene does not
// make here are blank placeholders of the engine stand-in.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
    // Registers the scenes, points the version check at this machine and loads the first scene.
    public static void Start()
    {
        // Every scene name has a builder here, and Application.LoadLevel further down loads only
        // "LoginScreen" by name.
        Engine.Scenes["LoginScreen"] = LoginScreen;
        Engine.Scenes["LobbyScreen"] = LobbyScreen;
        Engine.Scenes["IhaleliGameScreen"] = IhaleliGameScreen;
        Engine.Scenes["UpdateAppScreen"] = UpdateAppScreen;
        AccountDataScript.APP_VERSION_CONTROL_URL = Environment.GetEnvironmentVariable("APP_VERSION_CONTROL_URL")
            ?? new Uri(Path.Combine(AppContext.BaseDirectory, "version.json")).AbsoluteUri;
        Application.LoadLevel("LoginScreen");
    }

    private static void LoginScreen()
    {
        Script<AccountDataScript>(null);
        Script<AppUpdateScript>(null);
        // The analytics component goes on TrackSceneScript's own object, and the field is filled
        // while that object is still inactive.
        Script<TrackSceneScript>(s => s.googleAnalytics = s.gameObject.AddComponent<GoogleAnalyticsV3>());
        // The status label is its own root object, with no parent, named LabelStatus.
        Script<LoginButtonListener>(s => s.LabelStatus = Label("LabelStatus", null));
    }

    private static void LobbyScreen()
    {
        // The top-10 panel's children are made for lookup by name and assigned to no field: rows
        // LabelName1/LabelValue1 through LabelName10/LabelValue10, then the player's own row.
        GameObject top10 = Make("PanelTop10", null);
        for (int i = 1; i <= 10; i++)
        {
            Label("LabelName" + i, top10);
            Label("LabelValue" + i, top10);
        }
        Label("LabelNamePlayer", top10);
        Label("LabelValuePlayer", top10);
        Script<PhotonLobbyScript>(s =>
        {
            s.LabelServerInfo = Label("LabelServerInfo", null);
            s.LabelStatus = Label("LabelStatus", null);
            s.AdBackgroundSprite = Make("AdBackgroundSprite", null);
        });
        Script<LobbyDataLoaderScript>(s =>
        {
            s.LabelUsername = Label("LabelUsername", null);
            s.TextureProfilePicture = Make("TextureProfilePicture", null);
            // The profile picture object gets a UITexture so it has a texture slot.
            s.TextureProfilePicture.AddComponent<UITexture>();
            s.LabelCoin = Label("LabelCoin", null);
            s.LabelLevel = Label("LabelLevel", null);
        });
    }

    private static void IhaleliGameScreen()
    {
        GameObject settings = Make("ContainerSettings", null);
        // The sound button starts with the "sound_on" sprite.
        Make("ButtonSound", settings).AddComponent<UIButton>().normalSprite = "sound_on";
        GameObject bids = Make("ContainerIhaleNumbers", null);
        // Bid buttons run from IhaleNumber5 to IhaleNumber14, ten in all, each with a button and a
        // sprite.
        for (int i = 5; i <= 14; i++)
        {
            GameObject bid = Make("IhaleNumber" + i, bids);
            bid.AddComponent<UIButton>();
            bid.AddComponent<UISprite>();
        }
        GameObject trumps = Make("ContainerKozScreen", null);
        for (int i = 1; i <= 4; i++)
        {
            Make("KozButton" + i, trumps);
        }
        Script<PhotonInGameScript>(s =>
        {
            s.NameLabels = new UILabel[4];
            s.LabelLevel = new UILabel[4];
            s.StarSprites = new GameObject[4];
            // Seats 0 to 3 fill the four-slot arrays, so seat 2 gets LabelName2, LabelLevel2 and
            // Star2.
            for (int i = 0; i <= 3; i++)
            {
                s.NameLabels[i] = Label("LabelName" + i, null);
                s.LabelLevel[i] = Label("LabelLevel" + i, null);
                s.StarSprites[i] = Make("Star" + i, null);
            }
            s.ButtonLeaveRoom = Make("ButtonLeaveRoom", null);
        });
        Script<GameLogicManager>(null);
        Script<ExitGameScript>(null);
    }

    private static void UpdateAppScreen()
    {
        Script<UpdateButtonScript>(null);
    }

    // As a scene load does: the object is built inactive, the fields are filled, then Awake runs.
    private static void Script<T>(Action<T> fill) where T : Component
    {
        // The object takes the script's type name, so PhotonLobbyScript sits on an object called
        // "PhotonLobbyScript".
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T script = go.AddComponent<T>();
        // A null fill leaves every inspector field at its default.
        if (fill != null)
        {
            fill(script);
        }
        go.SetActive(true);
    }

    private static GameObject Make(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Parenting goes through the transforms; with a null parent the object stays at the
            // root.
            go.transform.parent = parent.transform;
        }
        return go;
    }

    private static UILabel Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<UILabel>();
    }
}
