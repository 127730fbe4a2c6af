/// <summary>
/// Holds one card's player, card ID, turn count and hand number, all set once by the constructor.
/// </summary>
public class ReceivedCard
{
    public int player;
    public int cardID;
    public int _turnCount;
    public int _numOfhand;
    public ReceivedCard(int r_player, int r_cardID, int r_turnCount, int r_numOfhand)
    {
        player = r_player;
        cardID = r_cardID;
        _turnCount = r_turnCount;
        _numOfhand = r_numOfhand;
    }
}
