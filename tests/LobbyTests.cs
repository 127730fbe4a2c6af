/*
 * Three accounts, each made by a restart on a new device id, leave different numbers of quick
 * games. The Top 10 panel is then opened and must rank all three by coins and repeat the player's
 * own row. Each game costs a 100-coin stake from the 1000 each account starts with.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
    // Quick games left after the start: each costs the stake and saves the coins as the BC_COIN statistic.
    private static void LeaveGames(Harness game, int count)
    {
        for (int i = 0; i < count; i++)
        {
            game.StartGame();
            game.Run(0.5f);
            game.Type("onBackToLobbyButtonClicked");
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 5));
        }
    }

    [Fact]
    public void Top10RanksAccountsByCoinsWithThePlayersOwnRank()
    {
        using (Harness game = new Harness("device-A"))
        {
            game.GuestLogin();
            LeaveGames(game, 2);
            game.Restart("device-B");
            game.GuestLogin();
            // Kept because this guest's leaderboard name is built from the last four characters of
            // this id.
            string guest = AccountDataScript.PLAYFAB_ID;
            LeaveGames(game, 1);
            game.Restart("device-C");
            game.FacebookLogin("1001", "Ali Veli Can");
            LeaveGames(game, 3);

            game.Type("onTop10Openned");
            Assert.True(game.Active("PanelTop10"));
            // The labels are read only after a short run, so the panel has time to fill.
            game.Run(0.5f);
            // Device B left one game and keeps 900, ahead of device A with 800 (two games) and the
            // Facebook account with 700 (three games).
            Assert.Equal("1.Misafir_" + guest.Substring(guest.Length - 4), game.Label("LabelName1"));
            Assert.Equal(900.ToString("N0"), game.Label("LabelValue1"));
            Assert.StartsWith("2.Misafir_", game.Label("LabelName2"));
            Assert.Equal(800.ToString("N0"), game.Label("LabelValue2"));
            Assert.Equal("3.Ali C.", game.Label("LabelName3"));
            Assert.Equal(700.ToString("N0"), game.Label("LabelValue3"));
            // Only three accounts exist, so the fourth row shows a single space.
            Assert.Equal(" ", game.Label("LabelName4"));
            // The player's row repeats the Facebook account's rank and coins.
            Assert.Equal("3.Ali C.", game.Label("LabelNamePlayer"));
            Assert.Equal(700.ToString("N0"), game.Label("LabelValuePlayer"));
            game.Type("onTop10Closed");
            Assert.False(game.Active("PanelTop10"));
        }
    }
}
