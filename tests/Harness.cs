using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example joins it: a fresh start (every static as at process start, the PlayFab
// backend's accounts read back from its file, new on a new Harness), the scene table, frames of engine time,
// typed commands; what the host prints is kept for the test to read.
public class Harness : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private readonly string folder = Path.Combine(Path.GetTempPath(), "cardgame-tests-" + Guid.NewGuid().ToString("N"));

    public Harness(string deviceId = "device-1", string versionFile = null)
    {
        Restart(deviceId, versionFile);
        Run(0.5f);
    }

    // A new run of the program on a phone (no frame run yet): its PlayerPrefs stay, and so do the PlayFab
    // accounts, kept in the backend's file.
    public void Restart(string deviceId = "device-1", string versionFile = null)
    {
        foreach (Assembly assembly in new[] { typeof(AccountDataScript).Assembly, typeof(Scenes).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                ResetStatics(type);
            }
        }
        typeof(UnityEngine.Random).GetField("generator", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(7));
        Directory.CreateDirectory(folder);
        Console.SetOut(Output);
        PlayerPrefs.FilePath = Path.Combine(folder, deviceId + ".json");
        PlayFab.PlayFabBackend.FilePath = Path.Combine(folder, "playfab-backend.json");
        SystemInfo.deviceUniqueIdentifier = deviceId;
        Scenes.Start();
        if (versionFile != null)
        {
            File.WriteAllText(Path.Combine(folder, "version.json"), versionFile);
            AccountDataScript.APP_VERSION_CONTROL_URL = new Uri(Path.Combine(folder, "version.json")).AbsoluteUri;
        }
    }

    public void GuestLogin()
    {
        Run(0.2f);
        Type("onGuestLoginClicked");
        Assert.True(RunUntil(() => Active("PanelLobbyObjects") && Label("LabelLevel") != " ", 5));
    }

    public void FacebookLogin(string id, string name)
    {
        FacebookMainWrapper.UserId = id;
        FacebookMainWrapper.UserName = name;
        Run(0.2f);
        Type("onFacebookLoginClicked");
        Assert.True(RunUntil(() => Active("PanelLobbyObjects") && Label("LabelLevel") != " ", 5));
    }

    // Quick game from the lobby, then the 15 s wait until bots fill the empty seats and the game starts.
    public void StartGame()
    {
        Type("onPlayQuickClicked");
        Assert.True(RunUntil(() => Application.loadedLevelName == "IhaleliGameScreen" && PhotonInGameScript.instance.isGameStarted, 20));
    }

    // Plays as a user does until the condition holds: the bid given (or a pass when it is too low), the
    // first trump button, and a card the table shows as legal whenever it is this player's turn.
    public bool Play(Func<bool> until, float seconds, int bid)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (until())
            {
                return true;
            }
            if (Active("ContainerIhaleNumbers"))
            {
                Type(bid > GameLogicManager.tempMaxIhale ? "IhaleNumber" + bid : "IhaleNumber14");
            }
            else if (Active("ContainerKozScreen"))
            {
                Type("KozButton1");
            }
            else if (GameLogicManager.canThrow)
            {
                for (int i = 0; i <= 12; i++)
                {
                    int card = GameLogicManager.playerCards[GameLogicManager.PlayerSeatNumber, i];
                    if (card != -1 && GameLogicManager.CardSpriteObjects[card].color != GameLogicManager.cardDisableColor)
                    {
                        Type("Card" + card);
                        break;
                    }
                }
            }
            Engine.Step(0.05f);
        }
        return until();
    }

    private static void ResetStatics(Type type)
    {
        if (type.IsGenericTypeDefinition || type.IsEnum || type.IsDefined(typeof(CompilerGeneratedAttribute), false))
        {
            return;
        }
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        if (type.TypeInitializer != null)
        {
            // ConstructorInfo.Invoke does not run a type initializer a second time; a call through its
            // function pointer does.
            unsafe
            {
                ((delegate* managed<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }
    }

    public void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Engine.Step(0.05f);
        }
    }

    // Steps frames until the condition holds; false when it did not within the time.
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (condition())
            {
                return true;
            }
            Engine.Step(0.05f);
        }
        return condition();
    }

    public void Type(string line)
    {
        Commands.Run(line);
    }

    public GameObject Object(string name)
    {
        return Engine.LiveObjects().Find(go => go.name == name);
    }

    public bool Active(string name)
    {
        GameObject go = Object(name);
        return go != null && go.activeInHierarchy;
    }

    public string Label(string name)
    {
        GameObject go = Object(name);
        return go == null ? null : ((UILabel)go.GetComponent(typeof(UILabel))).text;
    }

    public string Printed
    {
        get { return Output.ToString(); }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
