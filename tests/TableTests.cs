/*
 * Plays whole tables through the Harness. It covers the quick-game setup with bots and a full
 * 13-trick game checked against the rules, scoring and saved statistics. It also covers refusal of
 * an illegal card, a remote player joining and leaving, turn timeout, and handling of the back
 * key, pause and sound setting. Finished() serves as the end-of-game condition for game.Play, and
 * Owner and DimmedCard search the shared card arrays after play has changed them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TableTests
{
    /// <summary>
    /// The timer label shows the countdown to a new game only after a game has been scored.
    /// </summary>
    private static bool Finished()
    {
        return GameLogicManager.LabelTimer.text.Contains("saniye içinde yeni oyun");
    }

    [Fact]
    public void QuickGameFillsEmptySeatsWithBotsTakesTheStakeAndDeals()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            string name = game.Label("LabelUsername");
            game.StartGame();
            // Every empty seat gets a bot, named in seat order.
            Assert.Equal(new[] { "Bilgisayar1", "Bilgisayar2", "Bilgisayar3" }, new[] { game.Label("LabelName1"), game.Label("LabelName2"), game.Label("LabelName3") });
            Assert.Contains("HUD: -100 Çip", game.Printed);
            // Seat 0's label shows the name and the coins left after the 100-coin stake is taken
            // from 1000.
            Assert.Equal(name + "\n" + 900.ToString("N0"), game.Label("LabelName0"));
            // Thirteen active card objects means seat 0's hand has been dealt.
            Assert.Equal(13, Engine.LiveObjects().FindAll(go => go.name.StartsWith("Card") && go.activeInHierarchy).Count);
            Assert.True(game.Active("ContainerIhaleNumbers"));
            // The saved balance reaches 900 only after a short run.
            game.Run(0.5f);
            Assert.Equal(900, AccountDataScript.BC_COIN);
        }
    }

    [Fact]
    public void WholeGameWithThreeBotsIsPlayedByTheRulesScoredAndSaved()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            // The hands are copied before play so that owners and held suits can still be looked
            // up after playerCards changes during the game.
            int[,] hands = (int[,])GameLogicManager.playerCards.Clone();
            Assert.True(game.Play(Finished, 200, 13));
            Assert.Contains("HUD: Koz Maça", game.Printed);

            // Every card is played once, by its holder, in seat order, following the led suit when held.
            HashSet<int> played = new HashSet<int>();
            int tricks = 0;
            for (int trick = 1; trick <= 13; trick++)
            {
                int leader = Owner(hands, GameLogicManager.BufferdCardsOnDeskID[trick, 1]);
                // Integer division by 13 gives a card's suit block; for example, card 42 is in
                // block 3.
                int led = GameLogicManager.BufferdCardsOnDeskID[trick, 1] / 13;
                for (int slot = 1; slot <= 4; slot++)
                {
                    int card = GameLogicManager.BufferdCardsOnDeskID[trick, slot];
                    int seat = Owner(hands, card);
                    // Slot k belongs to the seat k - 1 places after the leader. With leader 3,
                    // slot 2 is seat (3 + 1) % 4 = 0.
                    Assert.Equal((leader + slot - 1) % 4, seat);
                    // Add returns false for a card already seen, so a card played twice fails
                    // here.
                    Assert.True(played.Add(card));
                    bool holdsLed = false;
                    for (int i = 0; i <= 12; i++)
                    {
                        // Only cards not yet played count as still held in the led suit. The
                        // current card is already in the set, and matching the led suit passes on
                        // its own.
                        holdsLed |= hands[seat, i] / 13 == led && !played.Contains(hands[seat, i]);
                    }
                    Assert.True(card / 13 == led || !holdsLed, "card " + card + " does not follow suit");
                }
            }
            foreach (int points in GameLogicManager.playersTempPoints)
            {
                tricks += points;
            }
            Assert.Equal(13, tricks);

            // The expected total treats seat 0 as the holder of the 13 bid: taking all tricks
            // scores +13, anything less -13.
            int mine = GameLogicManager.playersTempPoints[0] >= 13 ? 13 : -13;
            Assert.Equal(mine, GameLogicManager.playersTotalPoints[0]);
            // The "+0" format adds a plus sign to positive totals, so 13 shows as "+13"; -13 needs
            // no sign format.
            Assert.Equal(mine.ToString(mine > 0 ? "+0" : "0"), game.Label("LabelFinish0"));
            bool won = game.Active("WinCircle0");
            Assert.NotEqual(won, game.Active("LostCircle0"));
            Assert.Contains("10 saniye içinde yeni oyun başlayacaktır...", game.Printed);

            game.Run(1);
            int coins = AccountDataScript.BC_COIN;
            int xp = AccountDataScript.XP;
            // A win is worth twice the total with at least 1, so 13 gives 26 XP; a loss gives 1.
            Assert.Equal(won ? 2 * System.Math.Max(mine, 1) : 1, xp);
            game.Restart();
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 5));
            // After a restart, the saved coins, counts and XP must all be loaded back unchanged.
            Assert.Equal(coins.ToString("N0"), game.Label("LabelCoin"));
            Assert.Equal(1, AccountDataScript.NUM_PLAYED);
            Assert.Equal(won ? 1 : 0, AccountDataScript.NUM_WIN);
            Assert.Equal(xp, AccountDataScript.XP);
            Assert.Equal(0, Engine.Errors);
        }
    }

    private static int Owner(int[,] hands, int card)
    {
        for (int seat = 0; seat <= 3; seat++)
        {
            for (int i = 0; i <= 12; i++)
            {
                if (hands[seat, i] == card)
                {
                    return seat;
                }
            }
        }
        // A card held by no seat gives -1.
        return -1;
    }

    /// <summary>
    /// Finds a card in seat 0's hand drawn in the disable color, which marks it as unplayable, or
    /// -1 when none is.
    /// </summary>
    private static int DimmedCard()
    {
        for (int i = 0; i <= 12; i++)
        {
            int card = GameLogicManager.playerCards[0, i];
            if (card != -1 && GameLogicManager.CardSpriteObjects[card].color == GameLogicManager.cardDisableColor)
            {
                return card;
            }
        }
        return -1;
    }

    [Fact]
    public void IllegalCardIsRefusedAndFlashes()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            // Play continues until it is seat 0's turn while at least one of its cards is dimmed.
            Assert.True(game.Play(() => GameLogicManager.canThrow && DimmedCard() != -1, 200, 13));
            int card = DimmedCard();
            game.Type("Card" + card);
            // Clicking the dimmed card must leave the turn open and keep the card off the desk.
            Assert.True(GameLogicManager.canThrow);
            Assert.Equal(-1, System.Array.IndexOf(GameLogicManager.cardsOnDeskID, card));
            // The card's alpha drops during the flash and is back to 1 half a second later.
            game.Run(0.15f);
            Assert.True(GameLogicManager.CardSpriteObjects[card].alpha < 1);
            game.Run(0.5f);
            Assert.Equal(1f, GameLogicManager.CardSpriteObjects[card].alpha);
        }
    }

    [Fact]
    public void RemotePlayerIsSeatedAndOneWhoLeavesMidGameIsReplacedByABot()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.Type("onPlayQuickClicked");
            game.Run(1);
            // The typed join command gives a name, a coin count and a level; that player takes
            // seat 1.
            game.Type("join Ayse 5000 7");
            game.Run(1);
            Assert.Equal("Ayse\n" + 5000.ToString("N0"), game.Label("LabelName1"));
            Assert.Equal("7", game.Label("LabelLevel1"));
            Assert.True(game.RunUntil(() => PhotonInGameScript.instance.isGameStarted, 20));
            Assert.True(game.Play(() => GameLogicManager.ihaleCount == 1, 5, 5));
            // A long idle run after the first bid leaves the bid count at 1.
            game.Run(25);
            Assert.Equal(1, GameLogicManager.ihaleCount);
            // When the remote player leaves, a bot takes seat 1 and the game can still be played
            // to the end.
            game.Type("leave Ayse");
            game.Run(0.5f);
            Assert.Equal("Bilgisayar1", game.Label("LabelName1"));
            Assert.True(game.Play(Finished, 200, 5));
        }
    }

    [Fact]
    public void TurnTimeoutSendsTheIdlePlayerToTheLobbyAndCountsTheGameUnfinished()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            // No move is typed after the start, so within the limit the idle player is sent back
            // to the lobby.
            Assert.True(game.RunUntil(() => Application.loadedLevelName == "LobbyScreen", 25));
            game.Run(1);
            game.Restart();
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 5));
            // After a restart, that game must be counted as both played and unfinished.
            Assert.Equal(1, AccountDataScript.NUM_UNFINISHED);
            Assert.Equal(1, AccountDataScript.NUM_PLAYED);
        }
    }

    [Fact]
    public void BackKeyQuitsAtLoginClosesTop10ThenQuitsInLobbyAndLeavesTheTableBeforeTheStart()
    {
        using (Harness game = new Harness())
        {
            // On the login screen, the back key asks to quit.
            game.Type("back");
            game.Run(0.1f);
            Assert.True(Engine.QuitRequested);
            Engine.QuitRequested = false;

            game.GuestLogin();
            game.Type("onPlayQuickClicked");
            game.Run(2);
            // At the table before the game starts, back returns to the lobby without counting a
            // game as played or quitting.
            game.Type("back");
            Assert.True(game.RunUntil(() => game.Active("PanelLobbyObjects"), 3));
            Assert.Equal(0, AccountDataScript.NUM_PLAYED);
            Assert.False(Engine.QuitRequested);

            game.Type("onTop10Openned");
            game.Run(0.5f);
            // In the lobby, the first back closes the open Top 10 panel, and only the next one
            // asks to quit.
            game.Type("back");
            game.Run(0.1f);
            Assert.False(game.Active("PanelTop10"));
            Assert.False(Engine.QuitRequested);
            game.Type("back");
            game.Run(0.1f);
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void SoundSettingIsSavedAndPauseQuitsAtTheTable()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.Type("onPlayQuickClicked");
            game.Run(1);
            game.Type("onSettingsButtonClicked");
            Assert.True(game.Active("ContainerSettings"));
            // Turning sound off shows the off sprite and saves 2 under the isGameSound key.
            game.Type("ChangeSoundState");
            Assert.Equal("sound_off", ((UIButton)game.Object("ButtonSound").GetComponent(typeof(UIButton))).normalSprite);
            Assert.Equal(2, PlayerPrefs.GetInt("isGameSound"));
            // Pausing at the table asks to quit.
            game.Type("pause");
            Assert.True(Engine.QuitRequested);
            game.Restart();
            game.Run(0.5f);
            // After a restart, the saved setting loads with sound off.
            Assert.False(AccountDataScript.isGameSound);
        }
    }
}
