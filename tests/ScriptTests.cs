/*
 * Checks small standalone scripts: the level thresholds and lobby level bar, SetRenderQueue's
 * per-renderer material, the Singleton's lifetime across a scene load, and TestScript's Facebook
 * login call.
 */
using UnityEngine;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void LevelTargetsLevelFromXpAndTheLobbyBar()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            // A level starts at its target XP. So 9 XP is level 1, 10 is level 2, 28 is level 3,
            // and any larger XP is capped at MAX_LEVEL.
            Assert.Equal(new[] { 0, 10, 28, 51 }, new[] { AccountDataScript.LevelXP_Target[1], AccountDataScript.LevelXP_Target[2], AccountDataScript.LevelXP_Target[3], AccountDataScript.LevelXP_Target[4] });
            Assert.Equal(1, AccountDataScript.getLevelFromXP(9));
            Assert.Equal(2, AccountDataScript.getLevelFromXP(10));
            Assert.Equal(3, AccountDataScript.getLevelFromXP(28));
            Assert.Equal(AccountDataScript.MAX_LEVEL, AccountDataScript.getLevelFromXP(int.MaxValue));
            // 19 XP is level 2, 9 of the 18 points between 10 and 28, so the bar reads 0.5.
            AccountDataScript.XP = 19;
            AccountDataScript.FindUserLevel();
            Assert.Equal("2", game.Label("LabelLevel"));
            Assert.Equal(0.5f, PhotonLobbyScript.instance.levelBar.ValueF, 3);
            // An out-of-range level yields an empty bar rather than an error.
            AccountDataScript.LEVEL = -1;
            Assert.Equal(0f, AccountDataScript.FindLevelBarVale());
        }
    }

    [Fact]
    public void SetRenderQueueGivesTheRendererItsOwnMaterialCopyAndFreesIt()
    {
        using (new Harness())
        {
            GameObject go = new GameObject("Particles");
            Renderer renderer = go.AddComponent<Renderer>();
            renderer.sharedMaterial = new Material(null);
            go.AddComponent<SetRenderQueue>();
            // One step lets SetRenderQueue run. The renderer's own material then has queue 3000
            // while the shared one keeps 2000, and destroying the object frees that copy.
            Engine.Step(0.05f);
            Material copy = renderer.material;
            Assert.Equal(3000, copy.renderQueue);
            Assert.Equal(2000, renderer.sharedMaterial.renderQueue);
            Object.Destroy(go);
            Assert.True(copy == null);
        }
    }

    [Fact]
    public void SingletonIsMadeOnFirstUseKeptAndMadeAgainAfterASceneLoad()
    {
        using (Harness game = new Harness())
        {
            // The instance is made on first use and returned again on later calls.
            Singleton first = Singleton.Instance;
            Assert.Same(first, Singleton.Instance);
            Assert.Equal("Singleton", first.name);
            first.DoSomeAwesomeStuff();
            Assert.Contains("I'm doing awesome stuff", game.Printed);
            // Loading a scene destroys the first instance; the next access makes a new one.
            Application.LoadLevel("LoginScreen");
            game.Run(0.1f);
            Assert.True(first == null);
            Assert.True(Singleton.Instance != null);
        }
    }

    [Fact]
    public void TestScriptStartsFacebookLogin()
    {
        using (Harness game = new Harness())
        {
            string response = null;
            // The success event fires with a JSON response starting with an access_token field
            // once TestScript's handler starts the login for the set user.
            FacebookMainCallback.loginSuccessEvent += r => response = r;
            FacebookMainWrapper.UserId = "1001";
            new GameObject("Test").AddComponent<TestScript>().onFacebookLoginClicked();
            game.Run(0.1f);
            Assert.StartsWith("{\"access_token\":", response);
        }
    }
}
