/*
 * Calls GameLogicManager and GameHelperScript statics directly to check card validity, trick
 * winners, tracking of the highest card left in a suit, bidding turns and hand scoring. The
 * helpers write the shared static arrays (seat 0's hand, the desk, a buffered trick) just before
 * each call, so every assertion depends on the state set right above it.
 */
using UnityEngine;
using Xunit;

// The rules the table rests on, driven on a table whose game has started (seat 0 is this player).
public class RuleTests
{
    /// <summary>
    /// Builds a card number from suit 1 to 4 and rank 0 to 12, so each suit fills a block of 13.
    /// For example C(1, 2) is 2 and C(4, 3) is 3*13+3 = 42. A higher rank beats a lower one in the
    /// trick test below.
    /// </summary>
    private static int C(int suit, int rank)
    {
        return (suit - 1) * 13 + rank;
    }

    /// <summary>
    /// Fills seat 0's 13 hand slots; slots past the given cards get -1, the empty marker.
    /// </summary>
    private static void Hand(params int[] cards)
    {
        for (int i = 0; i <= 12; i++)
        {
            GameLogicManager.playerCards[0, i] = i < cards.Length ? cards[i] : -1;
        }
    }

    /// <summary>
    /// Desk slots start at index 1 and turnCount is the number of cards already played, so Desk()
    /// with no cards means seat 0 leads.
    /// </summary>
    private static void Desk(params int[] cards)
    {
        GameLogicManager.turnCount = cards.Length;
        for (int i = 0; i < cards.Length; i++)
        {
            GameLogicManager.cardsOnDeskID[i + 1] = cards[i];
        }
    }

    /// <summary>
    /// Asks whether seat 0 may play the card, given the current hand, desk and trump suit.
    /// </summary>
    private static bool Valid(int card)
    {
        return GameHelperScript.isCardValid(card, 0);
    }

    [Fact]
    public void CardMustFollowSuitBeatTrumpAndNotLeadTrumpBeforeItIsBroken()
    {
        using (new Harness())
        {
            GameLogicManager.koz = 4;
            Desk();
            // Leading, suit 4 is trump: a trump may not be led while another suit is held. With
            // only trumps in hand, leading one is allowed and marks trump as broken.
            Hand(C(4, 3), C(1, 2));
            Assert.False(Valid(C(4, 3)));
            Assert.True(Valid(C(1, 2)));
            Hand(C(4, 3), C(4, 5));
            Assert.True(Valid(C(4, 3)));
            Assert.True(GameLogicManager.isKozAtildi);

            Desk(C(1, 5));
            // Following suit 1 led with rank 5: the off-suit card is refused, and rank 3 is
            // refused while rank 10 can beat the led card.
            Hand(C(1, 3), C(1, 10), C(2, 0));
            Assert.False(Valid(C(2, 0)));
            Assert.False(Valid(C(1, 3)));
            Assert.True(Valid(C(1, 10)));
            // When no held card of the led suit can beat it, a lower one is allowed.
            Hand(C(1, 3), C(1, 4));
            Assert.True(Valid(C(1, 3)));
            // Once a trump is on the desk, a lower card of the led suit is allowed even though
            // rank 10 could beat rank 5.
            Desk(C(1, 5), C(4, 0));
            Hand(C(1, 3), C(1, 10));
            Assert.True(Valid(C(1, 3)));

            Desk(C(1, 5));
            // Out of the led suit: a trump must be played if held, rather than the off-suit card.
            Hand(C(4, 1), C(2, 0));
            Assert.False(Valid(C(2, 0)));
            Assert.True(Valid(C(4, 1)));
            // A trump already on the desk must be overtrumped when possible: rank 12 beats rank 6,
            // rank 1 does not.
            Desk(C(1, 5), C(4, 6));
            Hand(C(4, 1), C(4, 12), C(2, 0));
            Assert.False(Valid(C(4, 1)));
            Assert.True(Valid(C(4, 12)));
            Desk(C(1, 5));
            // Holding neither the led suit nor trump, any card may be played.
            Hand(C(2, 0), C(3, 7));
            Assert.True(Valid(C(2, 0)));
            // When trump is led, a held trump must follow rather than an off-suit card.
            Desk(C(4, 5));
            Hand(C(4, 1), C(2, 0));
            Assert.False(Valid(C(2, 0)));
        }
    }

    /// <summary>
    /// Writes four cards into buffered trick row 1, selects that row through HandWillBeSlided and
    /// returns the winning seat. Slot 1 belongs to firstThrowPlayer and each later slot to the next
    /// seat in turn.
    /// </summary>
    private static int Trick(params int[] cards)
    {
        GameLogicManager.HandWillBeSlided = 1;
        for (int i = 0; i < 4; i++)
        {
            GameLogicManager.BufferdCardsOnDeskID[1, i + 1] = cards[i];
        }
        return GameLogicManager.whoWillPlayNext();
    }

    [Fact]
    public void TrickGoesToTheHighestTrumpElseTheHighestCardOfTheLedSuit()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            GameLogicManager.koz = 4;
            // Seat 0 is the declarer with a bid of 5, trick counts start at zero, and seat 2 leads
            // the first trick.
            GameLogicManager.tempMaxPlayer = 0;
            GameLogicManager.tempMaxIhale = 5;
            GameLogicManager.playersTempPoints = new int[4];
            GameLogicManager.firstThrowPlayer = 2;
            // Slot 3 is seat (2 + 2) % 4 = 0, whose trump beats two higher cards of the led suit.
            // The winner then becomes the next leader, and the declarer's label shows tricks and
            // bid as "1:5".
            Assert.Equal(0, Trick(C(1, 5), C(1, 12), C(4, 0), C(2, 12)));
            Assert.Equal(0, GameLogicManager.firstThrowPlayer);
            Assert.Equal("1:5", game.Label("LabelStatus0"));
            // Led by seat 0, seat 1's rank 12 of the led suit wins over the off-suit rank 12. A
            // non-declarer's label shows only its trick count.
            Assert.Equal(1, Trick(C(1, 5), C(1, 12), C(2, 12), C(1, 11)));
            Assert.Equal("1", game.Label("LabelStatus1"));
            // Led by seat 1, the highest trump, rank 9 in slot 3, goes to seat 3.
            Assert.Equal(3, Trick(C(1, 5), C(4, 3), C(4, 9), C(4, 1)));
            // Led by seat 3, trump rank 11 in slot 3 beats trump ranks 9 and 2, so seat 1 wins.
            Assert.Equal(1, Trick(C(4, 2), C(1, 12), C(4, 11), C(4, 9)));
        }
    }

    [Fact]
    public void HighestCardLeftInASuitIsFoundPastPlayedSlots()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            // Empties every hand and then gives suit 1's two top cards to seats 0 and 1, with -1
            // in all other slots.
            for (int seat = 0; seat <= 3; seat++)
            {
                for (int i = 0; i <= 12; i++)
                {
                    GameLogicManager.playerCards[seat, i] = -1;
                }
            }
            GameLogicManager.playerCards[0, 0] = C(1, 12);
            GameLogicManager.playerCards[1, 1] = C(1, 11);
            GameLogicManager.maxCards[1] = 12;
            // When seat 0 plays card 12, the highest card left in suit 1 must be found at seat 1,
            // past the emptied slots, giving 11.
            GameLogicManager.onCardReceived(new ReceivedCard(0, C(1, 12), 1, 1));
            Assert.Equal(11, GameLogicManager.maxCards[1]);
        }
    }

    /// <summary>
    /// Feeds a bid into the game as if it had been received from that seat.
    /// </summary>
    private static void Say(int seat, int bid)
    {
        GameLogicManager.onIhaleSayReceived(seat, bid);
    }

    [Fact]
    public void BiddingGoesRoundWhileRaisedEndsWhenAllPassAndAt13()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            for (int seat = 1; seat <= 3; seat++)
            {
                // Marks seats 1 to 3 as taken in the room properties before any bids arrive.
                PhotonNetwork.room.customProperties["SEAT" + seat] = "player" + seat;
            }
            // This first bid comes from seat 3 and is not counted; the round then runs from seat
            // 0.
            Say(3, 9);
            Assert.Equal(0, GameLogicManager.ihaleCount);
            Say(0, 5);
            // A bid of 14 is a pass, labelled "PAS". In this round seat 0 bids 5, seat 2 raises to
            // 6, and seats 1 and 3 pass.
            Say(1, 14);
            Say(2, 6);
            Say(3, 14);
            Assert.True(GameLogicManager.isIhale);
            // Because the round raised the bid, bidding stays open. The number buttons disable 6
            // and below and leave 7 enabled.
            Assert.Equal(0, GameLogicManager.ihaleCount);
            Assert.Equal("PAS", game.Label("LabelStatus1"));
            Assert.True(game.Active("ContainerIhaleNumbers"));
            Assert.False(((UIButton)game.Object("IhaleNumber6").GetComponent(typeof(UIButton))).isEnabled);
            Assert.True(((UIButton)game.Object("IhaleNumber7").GetComponent(typeof(UIButton))).isEnabled);
            Say(0, 14);
            Say(1, 14);
            Say(2, 14);
            // Seat 2's label keeps its standing bid of 6 after it passes in the second round.
            Assert.Equal("6 (PAS)", game.Label("LabelStatus2"));
            Say(3, 14);
            // A full round of passes ends bidding and starts trump choice. The highest bidder,
            // seat 2, leads, and its label becomes tricks:bid.
            Assert.False(GameLogicManager.isIhale);
            Assert.True(GameLogicManager.isKoz);
            Assert.Equal(2, GameLogicManager.firstThrowPlayer);
            Assert.Equal("0:6", game.Label("LabelStatus2"));

            GameLogicManager.startIhaleScreen(true);
            // On a fresh bidding screen, a bid of 13 ends bidding at once with that seat as
            // declarer.
            Say(1, 13);
            Assert.False(GameLogicManager.isIhale);
            Assert.Equal(1, GameLogicManager.tempMaxPlayer);
            Assert.Equal(13, GameLogicManager.tempMaxIhale);
        }
    }

    /// <summary>
    /// Sets up the last hand of a game: the declarer, bid and per-seat trick counts, zeroed totals,
    /// and played-game and hand counters that mark this as the final hand. It fills trick 13's
    /// buffer with cards 1 to 4 and then scores it.
    /// </summary>
    private static void FinishHand(int declarer, int bid, params int[] tricks)
    {
        GameLogicManager.tempMaxPlayer = declarer;
        GameLogicManager.tempMaxIhale = bid;
        GameLogicManager.playersTempPoints = tricks;
        GameLogicManager.playersTotalPoints = new int[4];
        GameLogicManager.numOfhand = 14;
        GameLogicManager.numOfPlayedGame = GameLogicManager.finishNum;
        GameLogicManager.HandWillBeSlided = 13;
        for (int i = 1; i <= 4; i++)
        {
            GameLogicManager.BufferdCardsOnDeskID[13, i] = i;
        }
        GameLogicManager.finishHand();
    }

    [Fact]
    public void HandScoresTricksForTheMadeBidAndDefendersAndTheBidAgainstTheOthers()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            // Declarer seat 0 bid 6 but took 5 and scores -6. Seats 1 and 2 took four tricks each
            // and score +4, and seat 3 took none and scores -6. Seat 0 lost, so it gets only 1 XP
            // point and no chip reward.
            FinishHand(0, 6, 5, 4, 4, 0);
            Assert.Equal(new[] { -6, 4, 4, -6 }, GameLogicManager.playersTotalPoints);
            Assert.Equal(new[] { "-6", "+4", "+4", "-6" }, new[] { game.Label("LabelFinish0"), game.Label("LabelFinish1"), game.Label("LabelFinish2"), game.Label("LabelFinish3") });
            Assert.True(game.Active("LostCircle0") && game.Active("WinCircle1") && game.Active("WinCircle2") && game.Active("LostCircle3"));
            Assert.Contains("HUD: +1 Puan", game.Printed);
            Assert.DoesNotContain("HUD: +200 Çip", game.Printed);
            Assert.Equal(1, AccountDataScript.NUM_PLAYED);
            Assert.Equal(0, AccountDataScript.NUM_WIN);
        }
    }

    [Fact]
    public void RewardOfFourStakesIsSplitAmongTiedWinners()
    {
        using (Harness game = new Harness())
        {
            game.GuestLogin();
            game.StartGame();
            game.Run(0.5f);
            // Seats 0 and 1 tie on 6, the top score. The four stakes of 100 are split between
            // them, 200 each, so seat 0's 900 after the stake becomes 1100.
            FinishHand(0, 6, 6, 6, 1, 0);
            Assert.Equal(new[] { 6, 6, 1, -6 }, GameLogicManager.playersTotalPoints);
            Assert.Contains("HUD: +200 Çip", game.Printed);
            Assert.Equal(900 + 200, AccountDataScript.BC_COIN);
            // XP and the win count are saved only after a further run. A winning 6 gives 2 * 6 =
            // 12 points.
            game.Run(1);
            Assert.Contains("HUD: +12 Puan", game.Printed);
            Assert.Equal(1, AccountDataScript.NUM_WIN);
            Assert.Equal(12, AccountDataScript.XP);
        }
    }
}
