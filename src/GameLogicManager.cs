/*
 * Runs one table of a four-seat card game over Photon: it deals, runs the ihale round and the koz
 * choice, plays thirteen tricks per hand and then scores. All state lives in static fields shared
 * with PhotonInGameScript, which passes network events into onIhaleSayReceived, onKozReceived and
 * onCardReceived. These handlers update state and UI, then prompt the next seat: they enable
 * buttons for the local player, or on the master client start a bot coroutine for seats marked
 * "-1". A hand runs startNewHand, startIhaleScreen, onIhaleSayReceived once per speaker,
 * finishIhaleScreen, onKozReceived, then NextPlayerMove and onCardReceived for each card, with
 * slideTheCards, whoWillPlayNext and finishHand closing each trick. A vp_Timer countdown runs on
 * every turn, and when it expires for a seat that is not "-1" that seat is passed to
 * sendPlayerToLobby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogicManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Static methods use it to start the coroutines (sayBotIhale, slideTheCards,
    /// throwBotCard) and to reach instance fields.
    /// </summary>
    public static GameLogicManager instance;
    
    #region public vars

    /// <summary>
    /// Start fills this with ids 0..51, and arrangeTheCards deals it in order. Across the file an
    /// id's suit index is id / 13 (0..3) and its rank is id % 13 (0..12).
    /// </summary>
    public static int[] cardDesk = new int[52];
    public static int[] playerIhaleDatas;

    /// <summary>
    /// Indexed [seat, slot], with 13 slots per seat, sorted in descending id order after the deal.
    /// A played slot becomes -1. For the local seat, slots 0-5 form the upper row and 6-12 the
    /// lower row.
    /// </summary>
    public static int[,] playerCards = new int[4,13];
	/// <summary>
	/// Tricks each seat has won in the current hand. whoWillPlayNext increments it and finishHand
	/// folds it into playersTotalPoints.
	/// </summary>
	public static int[] playersTempPoints = new int[4];
	public static int[] playersTotalPoints = new int[4];
	/// <summary>
	/// Per-seat sum computed during the deal: +1 for each card of rank 11 or 12 and +0.5 for each
	/// card of rank 10. sayBotIhale bids its integer part.
	/// </summary>
	public static double[] playerAlir = new double[4];
	public static int playerType =0;
	/// <summary>
	/// Seat that opens the current ihale round. startIhaleScreen(true) moves it one seat on before
	/// use, so a value of 3 makes seat 0 the opener.
	/// </summary>
	public static int ihaleOrderPlayer = 3;
	/// <summary>
	/// Highest bid so far. It is reset to 4 at the start of each round, and the buttons
	/// 5..tempMaxIhale are disabled, so only higher numbers can be chosen.
	/// </summary>
	public static int tempMaxIhale = 4;
	public static int tempMaxPlayer = 1;
	/// <summary>
	/// 0 until chosen, then 1..4, compared against id / 13 + 1, so koz 1 is suit index 0.
	/// </summary>
	public static int koz = 0;
	public static int numOfPlayedGame = 0;
	/// <summary>
	/// Seat that leads the current trick. The seat to act is (firstThrowPlayer + turnCount) % 4.
	/// </summary>
	public static int firstThrowPlayer = 0;
	public static bool isKozAtildi= false;

    /// <summary>
    /// Phase flags. TimerTick checks isIhale, then isKoz, then isCardThrowingScreen to decide whose
    /// time ran out. canThrow gates onCardClicked.
    /// </summary>
    public static bool isIhale = false;
    public static bool isKoz = false;
    public static bool isCardThrowingScreen = false;
    public static bool canThrow = false;

    /// <summary>
    /// Number of bids received in the current pass around the table. The expected speaker is
    /// (ihaleOrderPlayer + ihaleCount) % 4.
    /// </summary>
    public static int ihaleCount = 0;
	/// <summary>
	/// numOfhand is the trick number 1..13 and reaches 14 after the last trick. turnCount is the
	/// number of cards played in the current trick, 0..4.
	/// </summary>
	public static int numOfhand = 0;
	public static int turnCount = 0;
    /// <summary>
    /// Indexed by suit 1..4 (index 0 unused). It holds the highest rank of that suit still in any
    /// hand, starts at 12 each hand and becomes -1 once the suit is gone.
    /// </summary>
    public static int[] maxCards = new int[5];

	/// <summary>
	/// Absolute seat of this client, copied from PhotonInGameScript in startNewGame. It is the
	/// first index of RelativeSeatPlanMap.
	/// </summary>
	public static int PlayerSeatNumber = -1;

    /// <summary>
    /// Start shifts the first two entries left by the panel-width margin.
    /// </summary>
    public static int[] cardFirstPositions = new int[] {-79,-573,211,-707};
    public static int row1Xoffset = 90;
    public static int row2Xoffset = 75;
    public static int row2Yoffset = -120;

    /// <summary>
    /// Reference width that the layout numbers are written for. cardScaleX = _W /
    /// iphone5PanelWidth.
    /// </summary>
    public static int iphone5PanelWidth = 640;
    public static double cardScaleX = 1.0f;

    public static UIPanel uiPanel;

    

    /// <summary>
    /// Sampled half-ellipse the local hand is fanned along, built once in Start. The fields are
    /// static, so the null check keeps them from being rebuilt on a later Start.
    /// </summary>
    public static List<float> curve_points_x;
    public static List<float> curve_points_y;

    public static float _W = 0f;
    public static float _H = 0f;
    public static float _W2 = 0f;
    public static float _H2 = 0f;
    
    /// <summary>
    /// Index into the curve points for each hand slot. Slots 0-5 and 6-12 both span points 13..59.
    /// </summary>
    public static int[] row_card_pos = new int[13];

    public static GameObject ihale_number_group;
    /// <summary>
    /// Only indices 5..14 are filled (IhaleNumber5..IhaleNumber14). Lower indices stay null.
    /// </summary>
    public static GameObject[] ihale_numbers = new GameObject[15];
    /// <summary>
    /// Mirrors each button's enabled state. onIhaleButtonClicked ignores clicks on inactive
    /// numbers.
    /// </summary>
    public static bool[] ihale_numbers_isActive = new bool[15];

    public static GameObject koz_group;
    public static GameObject[] koz_buttons = new GameObject[4];

    /// <summary>
    /// arrows and the label arrays are indexed by screen row from RelativeSeatPlanMap. Row 0 is the
    /// local player.
    /// </summary>
    public static GameObject[] arrows = new GameObject[4];
    /// <summary>
    /// Indices 1..4 are used, in reverse of koz: koz 1 shows kozSmalls[4] and koz 4 shows
    /// kozSmalls[1].
    /// </summary>
    public static GameObject[] kozSmalls = new GameObject[5];

    public static UILabel[] LabelStatus = new UILabel[4];
    public static UILabel[] LabelName = new UILabel[4];

    /// <summary>
    /// Seat the sayBotIhale coroutine bids for. It is set right before the coroutine starts.
    /// </summary>
    public static int botNextPlayer = 0;
    /// <summary>
    /// Set when a bid other than the first in a pass is received. If a full pass ends without it,
    /// the round ends.
    /// </summary>
    public static bool isBidIncreased = false;


    // 321,365,0,(385,467,-5),330,564,5,268,470,5 
    public static int[,] cardFinishPos = new int[4,3];	
    /// <summary>
    /// Both arrays hold x, y and z-rotation per screen row. Other seats' cards appear at the start
    /// position and tween to the finish position; a won trick slides back to the winner's start
    /// position.
    /// </summary>
    public static int[,] cardStartPos = new int[4,3];

    public static GameObject[] cardsOnDesk = new GameObject[4];
    /// <summary>
    /// Indexed by the card's position in the trick, 1..4. Index 0 is unused.
    /// </summary>
    public static int[] cardsOnDeskID = new int[5];
    /// <summary>
    /// Indexed [trick 1..13, position 1..4]. The rows survive numOfhand++, so slideTheCards can
    /// still read the finished trick.
    /// </summary>
    public static int[,] BufferdCardsOnDeskID = new int[14,5];

    /// <summary>
    /// Trick number to resolve, captured in onCardReceived before numOfhand is advanced.
    /// </summary>
    public static int HandWillBeSlided = 0;

    /// <summary>
    /// Card whose invalid-choice alpha tween onCardAlphaCallback reverses.
    /// </summary>
    public GameObject UnvalidCardTweenObject;

    /// <summary>
    /// Indexed by card id, found by the name "Card" + id. onCardClicked parses the id back from the
    /// name.
    /// </summary>
    public static GameObject[] CardObjects = new GameObject[52];
    public static UISprite[] CardSpriteObjects = new UISprite[52];

    public static GameObject[] WinSprites = new GameObject[4];
    public static GameObject[] LostSprites = new GameObject[4];
    public static UILabel[] LabelFinish = new UILabel[4];
    public static UILabel LabelTimer;
    public static EnergyBar timeBar;
    public static GameObject timeBarObject;


    public static Color cardDisableColor;
    public static Color cardEnableColor;

    /// <summary>
    /// Hands per game. finishHand ends the game when numOfPlayedGame equals it, so with 1 every
    /// hand is a full game.
    /// </summary>
    public static int finishNum = 1;
    /// <summary>
    /// Turn limit for the local player. Other seats get PlayTimeOffsetInSecond more.
    /// </summary>
    public static int PlayTimeLimitInSecond = 20;
    public static int PlayTimeOffsetInSecond = 2;
    /// <summary>
    /// Counts down once per second. TimerCountFirstValue keeps the start value for the bar ratio.
    /// </summary>
    public static int TimerCount = 0;
    public static float PlayerWaitTimer = 5f;
    /// <summary>
    /// Counts 0.2 s ticks of the waiting animation. At 75 ticks (15 s) it calls PlayerWaitingTimer.
    /// </summary>
    public static float LoadingNewGameTimerCount = 0f;
    public static int TimerCountFirstValue = 0;
    public static int TimerPlayerID = 0;
    public static int TimerNewGameInSd = 10;
    public static int TimerCountNewGameInSd = 0;

    /// <summary>
    /// Local player's remaining cards per row, set to 6 and 7 per hand and decremented by
    /// updateCardPositions.
    /// </summary>
    public static int cardsInRow1 = 0;
    public static int cardsInRow2 = 0;

    /// <summary>
    /// Each seat pays this at game start. The 4 × 100 pot is split among the winners.
    /// </summary>
    public static int GAME_START_COIN = 100;

    /// <summary>
    /// Delay finishHand sets so the level-up text from LevelUpHudText appears after the coin and
    /// point texts.
    /// </summary>
    public static float newLevelTextDelay = 0f;

    public static HUDText hudText;

    public static GameObject LoadingSpriteObject;
    public static UISprite LoadingSprite;

    public static GameObject LoadingNewGameSpriteObject;
    public static UISprite LoadingNewGameSprite;

    /// <summary>
    /// Current frame 1..8 of the loading sprite ("l1".."l8"), shared by both loading animations.
    /// </summary>
    public static int LoadingTimerCount = 1;

    public static AudioSource AudioShuffle;
    public static AudioSource[] AudioThrow = new AudioSource[3];
    public static AudioSource AudioLost;
    public static AudioSource AudioWin;
    public static AudioSource AudioNotify;

    #endregion

    private void Awake()
    {
        // Set here, before any Start runs, so static code can reach this component.
        instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        // Collects every scene object by name and builds the hand layout. It then starts the
        // waiting animation that ends in PlayerWaitingTimer. Each named object must exist or the
        // lookups that follow throw.
        Debug.Log("Game Manager Started");
        for (int i=0 ; i<52 ; i++)
        {        
            // Identity deck: position i holds card i until it is shuffled.
            cardDesk[i] = i;
        }

        

        for (int i = 0; i < 52; i++)
        {
            // Cards Card0..Card51 start hidden. showPlayerCard and onCardReceived show them.
            CardObjects[i] = GameObject.Find("Card" + i);
            CardSpriteObjects[i] = CardObjects[i].GetComponent<UISprite>();
            NGUITools.SetActive(CardObjects[i], false);
        }


        uiPanel = GameObject.Find("UI Root").GetComponent<UIPanel>();

        _W = uiPanel.GetViewSize().x * 2;
        // _W ends as iphone5PanelWidth, so cardScaleX is 640 / 640 = 1 and the three offsets below
        // keep their values 90, 75 and -120.
        _W = iphone5PanelWidth;
        _W2 = _W / 2;
        _H = uiPanel.GetViewSize().x;
        _H2 = _H / 2;

        cardScaleX = _W / (float)iphone5PanelWidth;

        row1Xoffset = (int)(row1Xoffset * cardScaleX);
        row2Xoffset = (int)(row2Xoffset * cardScaleX);
        row2Yoffset = (int)(row2Yoffset * cardScaleX);

        // Half the extra panel width beyond 640. For a panel 720 wide, xval = (360 - 320) * 1 =
        // 40, so -79 becomes -119 and -573 becomes -613.
        int xval = (int)((uiPanel.width / 2 - iphone5PanelWidth / 2) * cardScaleX);
        cardFirstPositions[0] -= xval;
        cardFirstPositions[1] -= xval;

        if (curve_points_x == null || curve_points_y == null)
        {
            curve_points_x = new List<float>();
            curve_points_y = new List<float>();
            // half_x is the ellipse's horizontal radius, 320.
            double half_x = GameLogicManager._W / 2f;

            // yScale -80 gives p_y = 80 - 80·sqrt(1 - x²/320²): 0 at the center, rising to 80 at
            // the edges. getCardPosition negates it, so the fan droops toward both ends.
            double yScale = -80 * cardScaleX;
            double yOffset = 0;

            int p_count = 70;
            // r_value = (int)(640 / 70) = 9, so x runs -320, -311, ..., 319, which is 72 points.
            // Stored x values are shifted to 0..639.
            int r_value = (int)(GameLogicManager._W / (float)p_count);
            for (int x = (int)(-GameLogicManager._W / 2); x <= (int)(GameLogicManager._W / 2); x += r_value)
            {
                float p_y = (float)(Mathf.Sqrt(1 - Mathf.Pow(x, 2) / Mathf.Pow((float)half_x, 2)) * yScale + (yOffset - yScale));

                curve_points_x.Add(x + GameLogicManager._W / 2);
                curve_points_y.Add(p_y);
            }

            for (int i = 0; i <= 5; i++)
            {
                // (int)(13.5 + 9.2 i) gives 13, 22, 31, 41, 50, 59 for the upper row. The lower
                // row gives 13, 20, 28, 36, 43, 51, 59 over its seven slots.
                row_card_pos[i] = (int)(13.5 + 9.2 * i);
            }
            for (int i = 6; i <= 12; i++)
            {
                row_card_pos[i] = (int)(13.0 + 7.7 * (i - 6));
            }

        }

        ihale_number_group = GameObject.Find("ContainerIhaleNumbers");
        // Names run IhaleNumber5..IhaleNumber14, and onIhaleButtonClicked reads the number after
        // the 11-character prefix.
        for (int i = 5; i <= 14; i++)		
		{

		    ihale_numbers[i] = GameObject.Find("IhaleNumber" + i);
            ihale_numbers_isActive[i] = false;
            UIEventListener.Get(ihale_numbers[i]).onClick += onIhaleButtonClicked;
		}
        NGUITools.SetActive(ihale_number_group, false);

        for (int i = 0; i <= 3; i++)
        {
            
            arrows[i] = GameObject.Find("Arrow" + i);
            NGUITools.SetActive(arrows[i], false);
            LabelStatus[i] = GameObject.Find("LabelStatus" + i).GetComponent<UILabel>();
            LabelStatus[i].text = " ";
            LabelName[i] = GameObject.Find("LabelName" + i).GetComponent<UILabel>();
        }


        hudText = GameObject.Find("HudObject").GetComponent<HUDText>();


        koz_group = GameObject.Find("ContainerKozScreen");
        for (int i = 0; i <= 3; i++)
        {
            // Buttons are named KozButton1..KozButton4. onKozButtonClicked parses the digit after
            // the 9-character prefix.
            koz_buttons[i] = GameObject.Find("KozButton" + (i+1));
            UIEventListener.Get(koz_buttons[i]).onClick += onKozButtonClicked;
        }
        NGUITools.SetActive(koz_group, false);

        for (int i = 1; i <= 4; i++)
        {
            kozSmalls[i] = GameObject.Find("KozSmall" + i);
            NGUITools.SetActive(kozSmalls[i], false); 
        }

        // Table spot per screen row for a played card: x, y and z-rotation.
        cardFinishPos[0,0]= 321;
        cardFinishPos[0,1]= 365;
        cardFinishPos[0,2]= 0;
        cardFinishPos[1,0]= 385;
        cardFinishPos[1,1]= 467;
        cardFinishPos[1,2]= -5;
        cardFinishPos[2,0]= 330;
        cardFinishPos[2,1]= 564;
        cardFinishPos[2,2]= 5;
        cardFinishPos[3,0]= 268;
        cardFinishPos[3,1]= 470;
        cardFinishPos[3,2]= 5;

        // Off-table origin per screen row. Each shares its row's rotation and one axis with the
        // finish position; rows 0 and 2 move in y, rows 1 and 3 in x.
        cardStartPos[0,0]= 321;
        cardStartPos[0,1]= -472;
        cardStartPos[0,2]= 0;
        cardStartPos[1,0]= 723;
        cardStartPos[1,1]= 467;
        cardStartPos[1,2]= -5;
        cardStartPos[2,0]= 330;
        cardStartPos[2,1]= 916;
        cardStartPos[2,2]= 5;
        cardStartPos[3,0]= -80;
        cardStartPos[3,1]= 470;
        cardStartPos[3,2]= 5; 

            
        for (int i = 0; i <= 3; i++)
        {

            WinSprites[i] = GameObject.Find("WinCircle" + i);
            NGUITools.SetActive(WinSprites[i], false);
            LostSprites[i] = GameObject.Find("LostCircle" + i);
            NGUITools.SetActive(LostSprites[i], false);
            LabelFinish[i] = GameObject.Find("LabelFinish" + i).GetComponent<UILabel>();
            LabelFinish[i].text = " ";
        }

        LabelTimer = GameObject.Find("LabelTimer").GetComponent<UILabel>();
        LabelTimer.text = " ";
        timeBar = GameObject.Find("TimerBar").GetComponent<EnergyBar>();
        timeBarObject = GameObject.Find("TimeBarToolkit");
        NGUITools.SetActive(timeBarObject, false);

        cardDisableColor = new Color();
		// Disabled cards are tinted grey at 140/255 ≈ 0.55 on every channel. Enabled cards use
		// white.
		cardDisableColor.r = 140f/255;
		cardDisableColor.g = cardDisableColor.r;
		cardDisableColor.b = cardDisableColor.r;
		cardDisableColor.a = 1;
		cardEnableColor = new Color();
		cardEnableColor.r = 255f/255;
		cardEnableColor.g = 255f/255;
		cardEnableColor.b = 255f/255;
		cardEnableColor.a = 1;

        // Stays until startNewHand blanks the label.
        LabelTimer.text = "Diğer oyuncular bekleniyor...";


        LoadingSpriteObject = GameObject.Find("LoadingSprite");
        LoadingSprite = LoadingSpriteObject.GetComponent<UISprite>();

        LoadingNewGameSpriteObject = GameObject.Find("LoadingNewGameSprite");
        LoadingNewGameSprite = LoadingNewGameSpriteObject.GetComponent<UISprite>();
        NGUITools.SetActive(LoadingNewGameSpriteObject, false);
        NGUITools.SetActive(LoadingSpriteObject, false);

        // Runs until StopTimer in startNewHand. If the game has not started after 75 ticks, the
        // master client starts it.
        StartLoadingNewGameTimer();
        

        AudioShuffle = GameObject.Find("AudioShuffle").GetComponent<AudioSource>();
        AudioThrow[0] = GameObject.Find("AudioThrow1").GetComponent<AudioSource>();
        AudioThrow[1] = GameObject.Find("AudioThrow2").GetComponent<AudioSource>();
        AudioThrow[2] = GameObject.Find("AudioThrow3").GetComponent<AudioSource>();
        AudioLost = GameObject.Find("AudioLost").GetComponent<AudioSource>();
        AudioWin = GameObject.Find("AudioWin").GetComponent<AudioSource>();
        AudioNotify = GameObject.Find("AudioNotify").GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}    

	/// <summary>
	/// Bubble sort of one seat's 13 slots into descending id order: 13 passes of 12 adjacent swaps.
	/// Suits are grouped from index 3 down and ranks fall within each suit. onCardReceived's
	/// maxCards rescan depends on this order.
	/// </summary>
	public static void sortTables(int playerType)
	{
	    for(int j = 0; j<=12 ; j++)
		{
			for (int i =1 ; i<=12; i++)
			{
				if (playerCards[playerType,i] > playerCards[playerType,i-1])
				{
					int temp = playerCards[playerType,i-1];
					playerCards[playerType,i-1] = playerCards[playerType,i];
					playerCards[playerType,i] = temp;
				}
			}
		}			
	}

	public static void shuffleCards()
	{
		for (int s = 0; s <= 51 ; s++)
		{
			// Swaps each position with a randomly chosen one, in place in cardDesk.
			int m = UnityEngine.Random.Range(0,51);
			int cardDummy = cardDesk[s];
			cardDesk[s] = cardDesk[m];
			cardDesk[m] = cardDummy;
		}
	}
	
	/// <summary>
	/// Deals cardDesk in 13-card slices: seat 0 gets positions 0..12, seat 1 gets 13..25, and so
	/// on. It also computes playerAlir. A hand holding ranks 12, 11 and 10 once each scores 2.5.
	/// Each hand is then sorted.
	/// </summary>
	public static void arrangeTheCards()
	{
		for (int l = 0; l <= 3 ; l++)
		    playerAlir[l] = 0;
		for (int i =0 ; i<= 51; i++)
		{
			int playerTemp = i /13;

			playerCards[playerTemp,i % 13] = cardDesk[i];
			if ((cardDesk[i] % 13) == 12 || (cardDesk[i] % 13) == 11)
			{
				playerAlir[playerTemp] = playerAlir[playerTemp] + 1;
			}
			else if ((cardDesk[i] % 13) == 10)
			{
				playerAlir[playerTemp] = playerAlir[playerTemp] + 0.5;
			}
		}
		    for (int i =0 ; 3>= i ; i++)
            {
               sortTables(i);
            }

    }

    /// <summary>
    /// Returns [x, y, angle in degrees] for a fractional curve index, which is truncated. Slots
    /// above 5 are lowered by row2Yoffset. The angle is the negated slope from point order - 1 to
    /// order, so order must be at least 1; the row_card_pos values start at 13.
    /// </summary>
    public static float[] getCardPosition(float _order, int i)
    {
        float [] pos = new float[3];

        int order = (int)_order;

        if (i > 5)
        {
            pos[1] = (row2Yoffset - curve_points_y[order]);
        }
        else
        {
            pos[1] = ( - curve_points_y[order]);
        }
        pos[0] = (curve_points_x[order]);

        float m = Mathf.Atan2(curve_points_y[order] - curve_points_y[order-1], curve_points_x[order] - curve_points_x[order-1]);
        m = m * 180f / 3.1415926f;
        m = m * -1;
        pos[2] = m;

        return pos ;
    }

    /// <summary>
    /// Re-spreads the local player's row after one of its slots became -1, tweening each remaining
    /// card over 0.3 s. Both rows use the upper row's span 59 - 13 = 46. Integer division fixes the
    /// spacing: for 5 cards it is 46 / 4 = 11.
    /// </summary>
    public static void updateCardPositions(int row)
    {
        
        Transform cam = Camera.main.transform;

        if (row == 1)
        {
            // The count is decremented here. The caller must remove exactly one card from this row
            // before calling.
            cardsInRow1--;
            if (cardsInRow1 > 4)
            {
                float cardDistance = (row_card_pos[5] - row_card_pos[0]) / (cardsInRow1 - 1);
                float xOffset = 0;
                float cardCount = 0;

                for (int i = 0; i <= 5; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        cardCount++;
                    }
                }

                // Centers the spread. With 5 cards: 59 - (13 + 55) = -9, and -9 / 2 + 6 = 1.5, so
                // the indices are 14.5, 25.5, 36.5, 47.5 and 58.5.
                float lastPos = row_card_pos[5] - (row_card_pos[0] + cardCount*cardDistance);
                lastPos = (lastPos / 2) + 6;

                for (int i = 0; i <= 5; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        float[] pos = getCardPosition(row_card_pos[0] + xOffset * cardDistance + lastPos, i);
                        // The target is passed through the main camera's InverseTransformPoint
                        // before the tween. showPlayerCard instead writes localPosition directly.
                        Vector3 finPos = cam.InverseTransformPoint(pos[0], pos[1], 0);
                        TweenPosition.Begin(CardObjects[cardID], 0.3f, finPos);
                        TweenRotation2.Begin(CardObjects[cardID], 0.3f, Quaternion.Euler(0, 0, pos[2]));

                        xOffset++;
                    }
                }
            }
            else if (cardsInRow1 <= 4 && cardsInRow1 > 0)
            {
                // With four or fewer cards the spacing stays at 11 and the group is centered. For
                // 2 cards: lastPos = (59 - 35) / 2 + 6 = 18, giving indices 31 and 42. With 0
                // cards nothing is moved.
                float cardDistance = (row_card_pos[5] - row_card_pos[0]) / 4;
                float xOffset = 0;

                float cardCount = 0;

                for (int i = 0; i <= 5; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        cardCount++;
                    }
                }

                float lastPos = row_card_pos[5] - (row_card_pos[0] + cardCount * cardDistance);
                lastPos = (lastPos / 2) + 6;

                for (int i = 0; i <= 5; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        float[] pos = getCardPosition(row_card_pos[0] + xOffset * cardDistance + lastPos, i);
                        Vector3 finPos = cam.InverseTransformPoint(pos[0], pos[1], 0);
                        TweenPosition.Begin(CardObjects[cardID], 0.3f, finPos);
                        TweenRotation2.Begin(CardObjects[cardID], 0.3f, Quaternion.Euler(0, 0, pos[2]));
                        xOffset++;
                    }
                }
            }
        }
        else
        {
            cardsInRow2--;
            // With six or more lower-row cards the spacing is 46 / (n - 1) and there is no
            // centering. For 6 cards it is 9, giving indices 13, 22, ..., 58.
            if (cardsInRow2 > 5)
            {
                float cardDistance = (row_card_pos[5] - row_card_pos[0]) / (cardsInRow2 - 1);
                float xOffset = 0;

                for (int i = 6; i <= 12; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];

                    if (cardID != -1)
                    {
                        float[] pos = getCardPosition(row_card_pos[0]  + xOffset * cardDistance, i);
                        Vector3 finPos = cam.InverseTransformPoint(pos[0], pos[1], 0);
                        TweenPosition.Begin(CardObjects[cardID], 0.3f, finPos);
                        TweenRotation2.Begin(CardObjects[cardID], 0.3f, Quaternion.Euler(0, 0, pos[2]));

                        xOffset++; 
                    }
                } 
            }
            else if (cardsInRow2 >= 0)
            {
                float cardDistance = (row_card_pos[5] - row_card_pos[0]) / 4;
                float xOffset = 0;

                float cardCount = 0;

                for (int i = 6; i <= 12; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        cardCount++;
                    }
                }

                float lastPos = row_card_pos[5] - (row_card_pos[0] + cardCount * cardDistance);
                lastPos = (lastPos / 2) + 6;

                for (int i = 6; i <= 12; i++)
                {
                    int cardID = playerCards[PlayerSeatNumber, i];
                    if (cardID != -1)
                    {
                        float[] pos = getCardPosition(row_card_pos[0] + xOffset * cardDistance + lastPos, i);
                        Vector3 finPos = cam.InverseTransformPoint(pos[0], pos[1], 0);
                        TweenPosition.Begin(CardObjects[cardID], 0.3f, finPos);
                        TweenRotation2.Begin(CardObjects[cardID], 0.3f, Quaternion.Euler(0, 0, pos[2]));
                        xOffset++;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Lays out the local seat's freshly dealt hand. It expects no -1 slots, so it runs only right
    /// after the deal. Each card gets depth 10 + slot, so later slots draw over earlier ones. Its
    /// click handler is added here and removed in startNewHand, so handlers do not stack up across
    /// hands.
    /// </summary>
    public static void showPlayerCard()
    {
        
        for (int i = 0; i <= 12; i++)
        {
            int cardID = playerCards[PlayerSeatNumber, i];

            NGUITools.SetActive(CardObjects[cardID], true);

            float[] pos = getCardPosition(row_card_pos[i], i);

            CardObjects[cardID].transform.localPosition = Vector3.zero;
            CardObjects[cardID].transform.localPosition = new Vector3(pos[0], pos[1], 0); 

            UIWidget uiWidget = CardSpriteObjects[cardID].GetComponent<UIWidget>();
            uiWidget.depth = i + 10;

            CardObjects[cardID].transform.localRotation = new Quaternion(0, 0, 0, 1);
            // The rotation is reset to identity, then rotated by the curve angle.
            CardObjects[cardID].transform.Rotate(new Vector3(0, 0, pos[2]));
            UIEventListener.Get(CardObjects[cardID]).onClick += onCardClicked;
        }
    }

	//run this at start game
	public static void startNewGame(int _ihaleOrderPlayer)
	{
        // Starts a game: resets totals, names bot seats, charges the start coin and deals the
        // first hand. _ihaleOrderPlayer is the seat before the first opener, because
        // startIhaleScreen(true) advances it by one.
        Debug.Log("GameLogicManager Start New Game");
        PlayerSeatNumber = PhotonInGameScript.instance.PlayerSeatNumber;
        numOfPlayedGame = 0;
		ihaleOrderPlayer = _ihaleOrderPlayer;

        for (int i = 0; i <= 3; i++)
        {
            playersTotalPoints[i] = 0;
        }

        for (int i = 0; i <= 3; i++)
        {
            if (PhotonNetwork.room.customProperties["SEAT"+i] == null)
            {
                // Missing seat entries are written as "-1" straight into the room's property
                // table. The Equals checks here and on later turns then never see null.
                PhotonNetwork.room.customProperties["SEAT"+i] = "-1";
            }
        }

        for (int i = 0; i <= 3; i++)
        {
            if (PhotonNetwork.room.customProperties["SEAT"+i].Equals("-1"))
            {
                // RelativeSeatPlanMap[local seat, absolute seat] gives the screen row.
                int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber,i];
                LabelName[row_id].text = "Bilgisayar" + i;
            }
        }

        //Game start coin
        AccountDataScript.SaveCoinState(GAME_START_COIN * -1, true);
        // The start coin is taken from every seat, and each seat's label drops by GAME_START_COIN.
        hudText.Add("-" + GAME_START_COIN + " Çip", Color.red, 2f);
        for (int i = 0; i <= 3; i++)
        {
            PhotonInGameScript.instance.UpdateLabels(i, -GAME_START_COIN);  
        }

		startNewHand();
	}

	//run this at start hand
	public static void startNewHand()
	{
		// Resets per-hand state, deals, and opens the ihale round. numOfhand starts at 1 because
		// BufferdCardsOnDeskID rows 1..13 hold the tricks.
		koz = 0;
		numOfhand = 1;
        turnCount = 0;
        numOfPlayedGame++;
		
		isKozAtildi= false;
		isIhale = false;
		isKoz = false;
		canThrow = false;
		isBidIncreased = false;
		isCardThrowingScreen = false;
        NGUITools.SetActive(timeBarObject, false);
        NGUITools.SetActive(LoadingNewGameSpriteObject, false);
        NGUITools.SetActive(LoadingSpriteObject, false);

        // Cancels the countdown and the waiting animation left from the last turn or game.
        StopTimer();

		// Matches the slot split: slots 0-5 hold 6 cards and slots 6-12 hold 7.
		cardsInRow1 = 6;
		cardsInRow2 = 7;

        LabelTimer.text = " ";

		for (int i = 0; i <= 3; i++)
		{
			playersTempPoints[i] = 0;
			// Rank 12 is the highest, so each suit starts with its top card still out.
			maxCards[i + 1] = 12;

            NGUITools.SetActive(arrows[i], false);
            LabelStatus[i].text = " ";

            NGUITools.SetActive(WinSprites[i], false);
            NGUITools.SetActive(LostSprites[i], false);
            LabelFinish[i].text = " ";
		}

        for (int i = 0; i < 52; i++)
        {
            // Every card drops its click handler. showPlayerCard re-adds it only for the local
            // hand.
            UIEventListener.Get(CardObjects[i]).onClick -= onCardClicked;

            TweenPosition tp = CardObjects[i].GetComponent<TweenPosition>();
            // Destroys a TweenPosition left from the last hand. Its onFinished list may still hold
            // the finishHand callback added in slideTheCards.
            if (tp != null)
            {
                Destroy(tp);
            }
            
            CardSpriteObjects[i].color = cardEnableColor;
            NGUITools.SetActive(CardObjects[i], false);
        }

        arrangeTheCards();

        showPlayerCard();

		startIhaleScreen(true);
	}
	
	/// <summary>
	/// Prompts the current ihale speaker. With isFirstCall the opener moves one seat on (3 wraps to
	/// 0) and the bid resets to 4, held by the opener. Without it (a new pass after a raise) the
	/// opener and the current high bid carry over. ihaleCount restarts at 0 either way.
	/// </summary>
	public static void startIhaleScreen(bool isFirstCall)
	{
		if (isFirstCall)
		{
			if (ihaleOrderPlayer == 3)
				ihaleOrderPlayer = 0;
			else
				ihaleOrderPlayer = ihaleOrderPlayer + 1;
			tempMaxIhale = 4;
			tempMaxPlayer = ihaleOrderPlayer;
		}
		
		isBidIncreased = false;
		ihaleCount = 0;
		isIhale = true;
		
		
		if (ihaleOrderPlayer == PlayerSeatNumber) //player is to say
		{
			NGUITools.SetActive(ihale_number_group, true);
			// Only numbers above the current bid are enabled. With tempMaxIhale 7, buttons 5..7
			// are disabled and 8..14 are enabled, so 14 is always selectable.
			for (int i = 5; i <= tempMaxIhale; i++)
			{
                ihale_numbers[i].GetComponent<UIButton>().isEnabled = false;
                ihale_numbers_isActive[i] = false;
			}

			for (int i = (tempMaxIhale + 1); i <= 14; i++)
			{
                ihale_numbers[i].GetComponent<UIButton>().isEnabled = true;
                ihale_numbers_isActive[i] = true;
			}
            NGUITools.SetActive(arrows[0], true);

            TimerPlayerID = PlayerSeatNumber;
            StartTimer(PlayTimeLimitInSecond);
            if (AccountDataScript.isGameSound)
            {
                AudioNotify.Play();
            }
		}
		else //bot is to say
		{
            int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, ihaleOrderPlayer];
			NGUITools.SetActive(arrows[row_id],true);

            // Only the master client acts for empty seats, which avoids duplicate bids. Other
            // clients just run the timer.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["SEAT" + ihaleOrderPlayer].Equals("-1"))
            {
                botNextPlayer = ihaleOrderPlayer;
                instance.StartCoroutine("sayBotIhale");
            }
            TimerPlayerID = ihaleOrderPlayer;
            // Other seats get the offset added to the limit, 20 + 2 = 22 s.
            StartTimer(PlayTimeLimitInSecond + PlayTimeOffsetInSecond);
		}
	}

    /// <summary>
    /// After 0.8 s, bids the integer part of playerAlir if it beats the current bid, otherwise 14.
    /// Alir 5.5 against 4 bids 5; alir 3 bids 14. The first speaker with nothing above 4 sends 4
    /// instead of 14, becoming the holder at 4 without setting isBidIncreased.
    /// </summary>
    IEnumerator sayBotIhale()
    {
        yield return new WaitForSeconds(0.8f);
        Debug.Log("Say ihale");
        int bid_value = 14;
        if (((int)playerAlir[botNextPlayer]) > tempMaxIhale)
        {
            bid_value = (int)playerAlir[botNextPlayer];
        }

        if (ihaleCount == 0 && bid_value == 14 && tempMaxIhale == 4)
        {
            bid_value = 4;
        }

        PhotonInGameScript.instance.sendPlayerIhale(botNextPlayer, bid_value);
    }

    /// <summary>
    /// Applies one played card from any seat. It records the card, removes it from the hand,
    /// updates maxCards, then animates and moves the turn on. Each client runs it for every card,
    /// including its own, so all copies of the state move in step.
    /// </summary>
    public static void onCardReceived(ReceivedCard received_card)
    {
        int player = received_card.player;
        int cardID = received_card.cardID;
        int turnCount_ = received_card._turnCount;
        int numOfhand_ = received_card._numOfhand;

        // Stopping all timers here also cancels LoadingTimerTick from onCardClicked, so the hide
        // of the loading sprite below sticks.
        StopTimer();

        Debug.Log("Card received cardID -> " + cardID + " , player -> " + player + " , turnCount -> " + turnCount_);

        // Any index outside the arrays makes the whole event get logged and dropped before state
        // changes.
        if (turnCount_ < 0 || turnCount_ >= cardsOnDeskID.Length || turnCount_ >= BufferdCardsOnDeskID.GetLength(1)
            || numOfhand_ < 0 || numOfhand_ >= BufferdCardsOnDeskID.GetLength(0)
            || player < 0 || player >= playerCards.GetLength(0)
            || cardID < 0 || cardID >= CardObjects.Length)
        {
            Debug.Log("onCardReceived ERROR!!!");
            return;
        }

        // turnCount_ is the card's position 1..4. It is stored both for the current trick and
        // under trick numOfhand_ for slideTheCards.
        cardsOnDeskID[turnCount_] = cardID;
        BufferdCardsOnDeskID[numOfhand_, turnCount_] = cardID;
            
            
        //Remove card from table
        int search_counter = 0;
        // search_counter keeps the slot the card left, so the local player's row can be re-spread.
        // If the card is not found it stays 0, which selects row 1.
        for (int j = 0; j <= 12; j++)
        {
            if (playerCards[player, j] == cardID)
            {
                search_counter = j;
                playerCards[player, j] = -1;
                break;
            }   
        }
            
        // maxCards[suit] holds the highest rank of that suit still in anyone's hand. When that
        // card is played, the hands are rescanned. Hands are sorted in descending order, so the
        // first card of the suit in each hand is that hand's highest, and the scan can stop there.
        // Played slots (-1) are skipped, as -1 / 13 + 1 would read as suit 1.
        int kart_tur = (cardID / 13) + 1;
        // Example: card 25 gives kart_tur 2 and rank 12. If maxCards[2] is 12, the scan below
        // finds the next highest rank of suit 2 still held, or -1 if none remain.
        if (maxCards[kart_tur] == cardID % 13)
        {
            //find max card in turn
            int _maxCard = -1;
            for (int c = 0; c <= 3; c++)
            {
                for (int j = 0; j <= 12; j++)
                {
                    if (playerCards[c, j] != -1 && (playerCards[c, j] / 13) + 1 == kart_tur)
                    {
                        if (playerCards[c, j] % 13 > _maxCard)
                        {
                            _maxCard = playerCards[c, j] % 13;
                        }
                        break;
                    }
                }
            }
            maxCards[kart_tur] = _maxCard;
        }

        int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber,player];
        NGUITools.SetActive(arrows[row_id],false);
        
        UIWidget uiWidget = CardSpriteObjects[cardID].GetComponent<UIWidget>();
        // Depth 30 + position keeps later cards above earlier ones and above the hand, which uses
        // depths 10..22.
        uiWidget.depth = 30 + turnCount_;
            
        if (row_id != 0)
        {
            // Another seat's card appears at that seat's off-table start, is turned to its finish
            // angle, and tweens 0.4 s onto the table.
            CardObjects[cardID].transform.localPosition = new Vector3 (cardStartPos[row_id,0],cardStartPos[row_id,1],0);
            CardObjects[cardID].transform.localRotation = new Quaternion(0, 0, 0, 1);
            CardObjects[cardID].transform.Rotate(new Vector3(0,0,cardFinishPos[row_id,2]));
            NGUITools.SetActive(CardObjects[cardID], true);
            TweenPosition.Begin(CardObjects[cardID], 0.4f, new Vector3(cardFinishPos[row_id,0],cardFinishPos[row_id,1],0));
        }
        else
        {
            // The local card is already visible in the hand, so it tweens from where it sits. Its
            // grey tint from onCardClicked is cleared.
            TweenPosition.Begin(CardObjects[cardID], 0.4f, new Vector3(cardFinishPos[row_id,0],cardFinishPos[row_id,1],0));
            CardSpriteObjects[cardID].color = cardEnableColor;
            int row = 1;
            if (search_counter >= 6)
            {
                row = 2;
            }

            updateCardPositions(row);

            NGUITools.SetActive(LoadingSpriteObject, false);
            // Removes the invalid-card greying NextPlayerMove applied to the rest of the hand.
            for (int j = 0; j <= 12; j++)
            {
                int _player_card = playerCards[PlayerSeatNumber, j];
                if(_player_card != -1)
				{
                    if (cardID != _player_card)
                    {
                        CardSpriteObjects[_player_card].color = cardEnableColor;
                    }
                    
				}
            } 
        }
        if (((cardID / 13) + 1) == koz && !isKozAtildi)
        {
            isKozAtildi = true;
        }

        if (AccountDataScript.isGameSound)
        {
            // Random.Range with int bounds excludes the upper one, so this picks one of the three
            // throw clips.
            int rnd_num = UnityEngine.Random.Range(0, 3);
            if (rnd_num > 2)
            {
                rnd_num = 2;
            }
            AudioThrow[rnd_num].Play();
        }

        // The sender's count is adopted, so every client agrees on the trick position.
        turnCount = turnCount_;
            
        // The fourth card ends the trick. The trick number is saved, numOfhand advances and the
        // desk is cleared. slideTheCards then resolves the trick, and finishHand later calls
        // NextPlayerMove and CheckQueue instead of this method.
        if (turnCount == 4)
        {
            HandWillBeSlided = numOfhand;
            numOfhand++;
            turnCount = 0;
            for (int j = 1; j <= 4; j++)
            {
                cardsOnDeskID[j] = -1;
            }
            instance.StartCoroutine("slideTheCards");
        }
        else
        {
            NextPlayerMove();
            CheckQueue();
        }
    }

    /// <summary>
    /// Handles one queued card per call. onCardReceived and finishHand each call back here, so the
    /// queue drains one card at a time. A card dequeued by finishHand is handled only after the
    /// trick has been resolved. When the queue is empty, isCardProcessing is cleared.
    /// </summary>
    public static void CheckQueue()
    {
        if (PhotonInGameScript.instance.cardQueue.Count > 0)
        {
            Debug.Log("Queue is not empty!");
            ReceivedCard received_card = PhotonInGameScript.instance.cardQueue.Dequeue();
            GameLogicManager.onCardReceived(received_card);
        }
        else
        {
            PhotonInGameScript.instance.isCardProcessing = false;
        }
    }

    /// <summary>
    /// Acts only while isKoz is set by finishIhaleScreen, so a repeated koz event is ignored. It
    /// shows the koz icon and starts play with the bid holder leading at turnCount 0.
    /// </summary>
    public static void onKozReceived(int player, int tempKoz)
    {
        StopTimer();
        Debug.Log("koz received " + tempKoz + ",isKoz " + isKoz);
        if (isKoz)
        {
            isKoz = false;
            koz = tempKoz;
            
            // Icon mapping is reversed: koz 1 shows kozSmalls[4] and koz 4 shows kozSmalls[1],
            // matching the button mapping in onKozButtonClicked.
            if (koz == 1)
            {
                NGUITools.SetActive(kozSmalls[4], true);
                hudText.Add("Koz Karo", Color.white, 2f);
            }
            else if (koz == 2)
            {
                NGUITools.SetActive(kozSmalls[3], true);
                hudText.Add("Koz Sinek", Color.white, 2f);
            }
            else if (koz == 3)
            {
                NGUITools.SetActive(kozSmalls[2], true);
                hudText.Add("Koz Kupa", Color.white, 2f);
            }
            else if (koz == 4)
            {
                NGUITools.SetActive(kozSmalls[1], true);
                hudText.Add("Koz Maça", Color.white, 2f);
            }
            isCardThrowingScreen = true;
            NextPlayerMove();
        }
    }

	/// <summary>
	/// Applies one ihale bid. 14 is a pass, 13 ends the round at once, and any other number becomes
	/// the new high bid. After four speakers the round either finishes or starts another pass.
	/// </summary>
	public static void onIhaleSayReceived(int playerID, int ihaleNumber)
	{
        StopTimer();
        // Expected speaker = (opener + ihaleCount) % 4. Opener 2 with ihaleCount 3 gives 5 % 4 =
        // 1. A bid from any other seat is dropped.
        int corVal = ihaleCount + ihaleOrderPlayer;
        if (corVal > 3)
        {
            corVal = corVal % 4;
        }
        if (corVal != playerID)
        {
            Debug.Log("WRONG BIDDIG EVENT");
            return;
        }

        Debug.Log("ihale bidding recevied " + playerID + " , " + ihaleNumber);  //0,1,2,3
        int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, playerID];
        NGUITools.SetActive(arrows[row_id],false);
        
        if (ihaleNumber == 14)
        {
            // When the current holder passes, their label keeps the bid they hold.
            if (tempMaxPlayer == playerID)
            {
                LabelStatus[row_id].text = tempMaxIhale + " (PAS)";
            }
            else
            {
                LabelStatus[row_id].text = "PAS";
            }
        }
        else
        {
            LabelStatus[row_id].text = ihaleNumber.ToString();
            tempMaxIhale = ihaleNumber;
            tempMaxPlayer = playerID;

            // The opener's own bid (ihaleCount 0) never sets isBidIncreased, so it alone does not
            // force another pass.
            if (ihaleCount > 0)
            {
                isBidIncreased = true;
            }
        }

        ihaleCount = ihaleCount + 1;
		// The round continues while fewer than four seats have spoken in this pass and nobody bid
		// 13.
		if (ihaleCount < 4 && ihaleNumber != 13)
		{
			
			
			int playerIndex = ihaleOrderPlayer + ihaleCount;
            if (playerIndex > 3)
            {
                playerIndex = playerIndex % 4;
            }

            row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, playerIndex];
			NGUITools.SetActive(arrows[row_id], true);

			if (playerIndex == PlayerSeatNumber) //player is to say
			{
				NGUITools.SetActive(ihale_number_group, true);
				// Same enabling rule as startIhaleScreen: only numbers above the updated
				// tempMaxIhale stay active.
				for (int i = 5; i <= tempMaxIhale ; i++)
				{
                    ihale_numbers[i].GetComponent<UIButton>().isEnabled = false;
                    ihale_numbers_isActive[i] = false;
				}

				for (int i = (tempMaxIhale + 1); i <= 14; i++)
				{
                    ihale_numbers[i].GetComponent<UIButton>().isEnabled = true;
                    ihale_numbers_isActive[i] = true;
				}
                TimerPlayerID = PlayerSeatNumber;
                StartTimer(PlayTimeLimitInSecond);
                if (AccountDataScript.isGameSound)
                {
                    AudioNotify.Play();
                }
			}
			else //bot is to say
			{
                if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["SEAT" + playerIndex].Equals("-1"))
                {
                    botNextPlayer = playerIndex;
                    instance.StartCoroutine("sayBotIhale");
                }
                TimerPlayerID = playerIndex;
                StartTimer(PlayTimeLimitInSecond + PlayTimeOffsetInSecond);
			}
            Debug.Log("next player " + playerIndex); 
		}
		else
		{
			// Example: opener 0 bids 6 and seats 1-3 pass, so isBidIncreased stays false and seat
			// 0 holds 6. If seat 2 had bid 7 instead, a new pass starts from seat 0 with 7 to
			// beat.
			if ( (!isBidIncreased) || (ihaleNumber == 13) ) //bitirdi
			{
				Debug.Log("ihale bitti" + tempMaxIhale + " ," + tempMaxPlayer);
				isIhale =false;
				finishIhaleScreen();
			}
			else
			{
				Debug.Log("ihale yeni tur");
				startIhaleScreen(false);  //start again
			}
		}
	}

	/// <summary>
	/// Decides the winner of trick HandWillBeSlided. Position i was played by (firstThrowPlayer + i
	/// - 1) % 4. kart_tur tracks the suit of the current best card, not the lead suit. After a koz
	/// card takes the lead, only higher koz cards can win, and cards of other suits never win. The
	/// winner gets a trick point and leads the next trick.
	/// </summary>
	public static int whoWillPlayNext()
	{
		int maxPoint = BufferdCardsOnDeskID[HandWillBeSlided,1];
		int winner_player = firstThrowPlayer;

        int kart_tur = maxPoint / 13 + 1;

        for (int i = 2; i <= 4; i++)
        {
            int temp_kart_tur = BufferdCardsOnDeskID[HandWillBeSlided, i] / 13 + 1;
            // Example with koz 2 (ids 13..25): lead 40 is suit 4, then 14 (koz) takes over. A
            // later 45 is compared against koz and ignored, so the second player wins.
            if (temp_kart_tur == koz && kart_tur != koz)
            {
                maxPoint = BufferdCardsOnDeskID[HandWillBeSlided, i];
                winner_player = firstThrowPlayer + i - 1;
                if (winner_player > 3)
                    winner_player = winner_player % 4;
                kart_tur = koz;
                
            }
            else if (temp_kart_tur == koz && kart_tur == koz && BufferdCardsOnDeskID[HandWillBeSlided, i] > maxPoint)
            {
                maxPoint = BufferdCardsOnDeskID[HandWillBeSlided, i];
                winner_player = firstThrowPlayer + i - 1;
                if (winner_player > 3)
                    winner_player = winner_player % 4;
            }
            else if (temp_kart_tur == kart_tur && BufferdCardsOnDeskID[HandWillBeSlided, i] > maxPoint)
            {
                maxPoint = BufferdCardsOnDeskID[HandWillBeSlided, i];
                winner_player = firstThrowPlayer + i - 1;
                if (winner_player > 3)
                    winner_player = winner_player % 4;
            }
        }
		
		playersTempPoints[winner_player] = playersTempPoints[winner_player] + 1;

        int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, winner_player];
        // The bid holder's label shows tricks:bid. Others show only their trick count.
        if (winner_player == tempMaxPlayer)
        {
            LabelStatus[row_id].text = playersTempPoints[winner_player] + ":" + tempMaxIhale;
        }
        else
        {
            LabelStatus[row_id].text = playersTempPoints[winner_player].ToString();
        }

		firstThrowPlayer = winner_player;
		
		return winner_player;
    }
    
	/// <summary>
	/// Runs when the first card's slide tween finishes. It hides the four trick cards. Before the
	/// 14th trick number it prompts the trick winner; otherwise it scores the hand and, when the
	/// game is over, settles coins and experience and starts the next-game countdown.
	/// </summary>
	public static void finishHand()
	{
        for (int i = 1; i <= 4; i++)
        {
            NGUITools.SetActive(CardObjects[BufferdCardsOnDeskID[HandWillBeSlided, i]],false);
        }
		if (numOfhand == 14)
		{
            isCardThrowingScreen = false;
            PhotonInGameScript.instance.isNewGameRequestSent = false;
		    Debug.Log("Finish hand");

			for (int i = 0; i <= 3; i++)
			{
                NGUITools.SetActive(arrows[i], false);
                LabelStatus[i].text = " ";
				// A holder who made the bid (tricks >= bid) gains their tricks; otherwise they
				// lose the bid. Any other seat gains its tricks, or loses the bid if it took none.
				// Bid 7: a holder with 6 tricks scores -7, a seat with 0 scores -7 and a seat with
				// 3 scores +3.
				if (i == tempMaxPlayer)
				{
					if (playersTempPoints[i] >= tempMaxIhale)
					{
						playersTotalPoints[i] = playersTotalPoints[i] + playersTempPoints[i];
					}
					else
					{
						playersTotalPoints[i] = playersTotalPoints[i] - tempMaxIhale;
					}
				}
				else
				{
					if (playersTempPoints[i] > 0)
					{
						playersTotalPoints[i] = playersTotalPoints[i] + playersTempPoints[i];
					}
					else
					{
						playersTotalPoints[i] = playersTotalPoints[i] - tempMaxIhale;
					}

					
				}
			}
			if (koz == 1)
			{
                NGUITools.SetActive(kozSmalls[4] , false);
			}
			else if (koz == 2)
			{
                NGUITools.SetActive(kozSmalls[3] , false);
			}
			else if (koz == 3)
			{
                NGUITools.SetActive(kozSmalls[2] , false);
			}
			else if (koz == 4)
			{
                NGUITools.SetActive(kozSmalls[1] , false);
			}	

			if (finishNum == numOfPlayedGame)
			{
				// Every seat tied at the top score wins.
				int maxTotalPoints = playersTotalPoints[0];

				for (int i = 1; i <= 3; i++)
				{
					if (playersTotalPoints[i] > maxTotalPoints)
						maxTotalPoints = playersTotalPoints[i];
				}

                bool is_player_win = false;
                int win_count = 0;
				for (int i = 0; i <= 3; i++)
				{
                    int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, i];
					if (playersTotalPoints[i] == maxTotalPoints)
                    {
                        NGUITools.SetActive(WinSprites[row_id], true);
                        
                        if (i == PlayerSeatNumber)
                            is_player_win = true;

                        win_count++;
                    }
					else
                    {
                        NGUITools.SetActive(LostSprites[row_id], true);
                    }

					if (playersTotalPoints[i] > 0)
					{
                        LabelFinish[row_id].text = "+" + playersTotalPoints[i];
					}
					else
					{
                        LabelFinish[row_id].text = playersTotalPoints[i].ToString();
					}
				}

                // The 400-coin pot is split evenly with integer division: 400 for one winner, 200
                // for two, 133 for three, 100 for four.
                int gameReward = GAME_START_COIN*4 / win_count;
                for (int i = 0; i <= 3; i++)
                {
                    if (playersTotalPoints[i] == maxTotalPoints)
                    {
                        PhotonInGameScript.instance.UpdateLabels(i, gameReward); 
                    } 
                }


                // The local player's total, raised to at least 1 and doubled on a win. A total of
                // -7 becomes 1, or 2 for a winner.
                int xp_diff = playersTotalPoints[PlayerSeatNumber];
                if (xp_diff < 1)
                {
                    xp_diff = 1;
                }
                int earnedCoin = 0;
                newLevelTextDelay = 0;
                if (is_player_win)
                {
                    xp_diff = xp_diff * 2;

                    earnedCoin = gameReward;

                    ExitGames.Client.Photon.Hashtable hashTable = new ExitGames.Client.Photon.Hashtable();
                    // The winner writes its new coin total into the room property SEAT<n>_BC_COIN.
                    hashTable.Add("SEAT" + PlayerSeatNumber + "_BC_COIN", earnedCoin + AccountDataScript.BC_COIN);
                    PhotonNetwork.room.SetCustomProperties(hashTable);

                    hudText.Add("+" + earnedCoin + " Çip", Color.green, 2f);
                    // The coin text takes the first 0.7 s and the points text the next, so
                    // level-up text waits 1.4 s after a win and 0.7 s after a loss.
                    newLevelTextDelay = 0.7f;

                    if (AccountDataScript.isGameSound)
                    {
                        AudioWin.Play();
                    }
                } 
                else
                {
                    if (AccountDataScript.isGameSound)
                    {
                        AudioLost.Play();
                    }
                }
                if (xp_diff > 0)
                {
                    newLevelTextDelay += 0.7f;
                    if (!is_player_win)
                    {
                        hudText.Add("+" + xp_diff + " Puan", Color.green, 2f);
                    }
                    else
                    {
                        vp_Timer.In(0.7f, delegate()
                        {
                            hudText.Add("+" + xp_diff + " Puan", Color.green, 2f);
                        });
                    }
                } 
                

				AccountDataScript.SavePlayerState(earnedCoin, is_player_win, false, xp_diff);

                // Marks the game over, shows the leave button and starts the 10-second countdown
                // that TimerTickNewGame drives.
                PhotonInGameScript.instance.isGameStarted = false;
                NGUITools.SetActive(PhotonInGameScript.instance.ButtonLeaveRoom, true);
                startNewGameTimer();

                if (PhotonNetwork.isMasterClient)
                {
                    // Only the master client logs the finish, so one event is sent per table.
                    TrackSceneScript.instance.googleAnalytics.LogEvent(new EventHitBuilder()
                      .SetEventCategory("GameEventCategory")
                      .SetEventAction("Game Finished"));
                }

			}
		}
		else
		{
            NextPlayerMove();
		}
        CheckQueue();
	}

    /// <summary>
    /// Waits 1 s so the fourth card's 0.4 s tween finishes, then picks the trick winner and slides
    /// all four cards to that seat's off-table start position over 0.5 s. finishHand is attached to
    /// the first card's tween only, so it runs once per trick.
    /// </summary>
    IEnumerator slideTheCards()
    {
        yield return new WaitForSeconds(1f);
        int slidePlayer = whoWillPlayNext();
        int rel_seat = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, slidePlayer];
        for (int i = 1; i <= 4; i++)
        {
            int cardID = BufferdCardsOnDeskID[HandWillBeSlided, i];

            if (i == 1)
            {
                TweenPosition tp = TweenPosition.Begin(CardObjects[cardID], 0.5f, new Vector3(cardStartPos[rel_seat, 0], cardStartPos[rel_seat, 1], 0));
                EventDelegate.Add(tp.onFinished, finishHand);
            }
            else
            {
                TweenPosition.Begin(CardObjects[cardID], 0.5f, new Vector3(cardStartPos[rel_seat, 0], cardStartPos[rel_seat, 1], 0));
            }
            
        } 
    }
    	
	/// <summary>
	/// Closes the ihale round: the holder will lead the first trick, isKoz starts waiting for the
	/// koz choice, and every label resets to 0, with 0:bid for the holder. The local holder gets
	/// the koz buttons. For a bot holder the master client picks at once.
	/// </summary>
	public static void finishIhaleScreen()
	{
		firstThrowPlayer = tempMaxPlayer;
		isKoz = true;

        for (int i = 0; i <= 3; i++)
        {
            int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, i];
            if (i == tempMaxPlayer)
            {
                LabelStatus[row_id].text = "0:" + tempMaxIhale;
            }
            else
            {
                LabelStatus[row_id].text = "0";
            }
        }

        int row_id_ = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, tempMaxPlayer];
        NGUITools.SetActive(arrows[row_id_], true);
		if (tempMaxPlayer == PlayerSeatNumber)//player
		{
			NGUITools.SetActive(koz_group, true);

            TimerPlayerID = tempMaxPlayer;
            StartTimer(PlayTimeLimitInSecond);
            if (AccountDataScript.isGameSound)
            {
                AudioNotify.Play();
            }
            
		}
		else //bot
		{
            TimerPlayerID = tempMaxPlayer;
            StartTimer(PlayTimeLimitInSecond + PlayTimeOffsetInSecond);
            if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["SEAT" + tempMaxPlayer].Equals("-1"))
            {
                findBotKoz();
            }
            
		}

        AccountDataScript.LoadInterstitial();
	}

    /// <summary>
    /// Chooses koz for a bot holder by counting the cards in each suit index of the holder's hand.
    /// Only a strictly larger count replaces the current pick, so ties go to the lower index.
    /// Counts [3, 4, 4, 2] pick index 1, which is koz 2. It runs before any card is played, so all
    /// 13 slots hold cards.
    /// </summary>
    public static void findBotKoz()
    {
        int[] kozCount = new int[4];
        for (int i = 0; i <= 12; i++)
        {
            int cardID = playerCards[tempMaxPlayer, i];
            int cardType = cardID / 13;
            kozCount[cardType]++;
        }

        int maxVal = kozCount[0];
        int tempKoz = 1;
        for (int i = 1; i <= 3; i++)
        {
            if (kozCount[i] > maxVal)
            {
                tempKoz = i + 1;
                maxVal = kozCount[i];
            }
        }
        koz = tempKoz;
        PhotonInGameScript.instance.sendPlayerKoz(tempMaxPlayer, koz);
    }
    
    /// <summary>
    /// Prompts the seat at (firstThrowPlayer + turnCount) % 4. For the local player, invalid cards
    /// are greyed. When exactly one card is valid it is played automatically through
    /// throwBotCardLessDelay and canThrow stays false. Otherwise clicks are enabled and the timer
    /// runs. For a bot seat the master client plays through throwBotCard.
    /// </summary>
    public static void NextPlayerMove()
    {

		int cur_player = turnCount + firstThrowPlayer;
        if (cur_player > 3)
        {
            cur_player = cur_player % 4;
        }
        int row_id = PhotonInGameScript.instance.RelativeSeatPlanMap[PlayerSeatNumber, cur_player];
        NGUITools.SetActive(arrows[row_id], true);
		if (cur_player == PlayerSeatNumber)
		{
			int validCardCout = 0;
			for (int i = 0; i <= 12; i++)
			{
				int cardID = playerCards[PlayerSeatNumber, i];
				if (cardID != -1)
				{
					// GameHelperScript.isCardValid decides the allowed cards. The grey tint stays
					// until onCardClicked or onCardReceived restores it.
					bool isValid = GameHelperScript.isCardValid(cardID, PlayerSeatNumber);

					if (isValid == true)
						validCardCout++;
					else
						CardSpriteObjects[cardID].color = cardDisableColor; 
				}			
			}

			if (validCardCout == 1)
			{
                instance.StartCoroutine("throwBotCardLessDelay");
			} 
			else
			{
                canThrow = true;

                TimerPlayerID = PlayerSeatNumber;
                StartTimer(PlayTimeLimitInSecond);
                if (AccountDataScript.isGameSound)
                {
                    AudioNotify.Play();
                } 
			}
		}
		else 	//bot 
		{
            TimerPlayerID = cur_player;
            StartTimer(PlayTimeLimitInSecond + PlayTimeOffsetInSecond);

            if (PhotonNetwork.isMasterClient && PhotonNetwork.room.customProperties["SEAT" + cur_player].Equals("-1"))
            {
                instance.StartCoroutine("throwBotCard");
            }
		}
    }
    
	/// <summary>
	/// After 0.7 s, asks GameHelperScript for the seat's card, using 0 when it returns -1.
	/// turnCount is incremented before sending, so the sent count is the card's position 1..4, and
	/// onCardReceived writes it back.
	/// </summary>
	IEnumerator throwBotCard() 
	{
        yield return new WaitForSeconds(0.7f);
        int playerWillThrow = turnCount + firstThrowPlayer;
        if (playerWillThrow > 3)
        {
            playerWillThrow = playerWillThrow % 4;
        }
		int cardID = GameHelperScript.throwBotCard(playerWillThrow);
        if (cardID == -1) {
            cardID = 0;
        }
		turnCount++;

        PhotonInGameScript.instance.sendPlayerCard(playerWillThrow, cardID, turnCount, numOfhand);
	}
    
	/// <summary>
	/// Same as throwBotCard with a 0.4 s delay. NextPlayerMove uses it to auto-play the local
	/// player's only valid card.
	/// </summary>
	IEnumerator throwBotCardLessDelay() 
	{
        yield return new WaitForSeconds(0.4f);
        int playerWillThrow = turnCount + firstThrowPlayer;
        if (playerWillThrow > 3)
        {
            playerWillThrow = playerWillThrow % 4;
        }
        int cardID = GameHelperScript.throwBotCard(playerWillThrow);
        if (cardID == -1) {
            cardID = 0;
        }
		turnCount++;

        PhotonInGameScript.instance.sendPlayerCard(playerWillThrow, cardID, turnCount, numOfhand);
	}

    /// <summary>
    /// Schedules TimerTick every second, timeInSecond times. The bar appears only on the local
    /// player's turn, starting at 0.92.
    /// </summary>
    private static void StartTimer(int timeInSecond)
    {
        TimerCount = timeInSecond;
        TimerCountFirstValue = timeInSecond;
        vp_Timer.In(1.0f, TimerTick, timeInSecond, null);
        if (TimerPlayerID == PlayerSeatNumber)
        {
            timeBar.ValueF = 0.92f;
            NGUITools.SetActive(timeBarObject, true);
        }
        else
        {
            NGUITools.SetActive(timeBarObject, false);
        }
    }

    private static void StopTimer()
    {
        // Cancels every pending vp_Timer call, including loading animations and the next-game
        // countdown.
        vp_Timer.CancelAll();
    }

    private static void TimerTick()
    {
        TimerCount--;

        if (TimerPlayerID == PlayerSeatNumber)
        {
            // The bar shows the remaining fraction minus 0.1: with a 20 s limit, after 5 ticks it
            // reads 15 / 20 - 0.1 = 0.65.
            timeBar.ValueF = ((float)TimerCount / (float)TimerCountFirstValue) - 0.1f;
        }

        if (TimerCount <= 0)
        {
            Debug.Log("Timer Finished");
            // The phase flags pick whose turn expired. Bot seats ("-1") are skipped because the
            // master client plays for them.
            if (isIhale)
            {
                int corVal = ihaleOrderPlayer + ihaleCount;
                if (corVal > 3)
                {
                    corVal = corVal % 4;
                }

                if (!PhotonNetwork.room.customProperties["SEAT" + corVal].Equals("-1"))
                {
                    PhotonInGameScript.instance.sendPlayerToLobby(corVal);
                }
            }
            else if (isKoz)
            {
                if (!PhotonNetwork.room.customProperties["SEAT" + tempMaxPlayer].Equals("-1"))
                {
                    PhotonInGameScript.instance.sendPlayerToLobby(tempMaxPlayer);
                }
            }
            else if (isCardThrowingScreen)
            {
                int corVal = turnCount + firstThrowPlayer;
                if (corVal > 3)
                {
                    corVal = corVal % 4;
                }
                if (!PhotonNetwork.room.customProperties["SEAT" + corVal].Equals("-1"))
                {
                    PhotonInGameScript.instance.sendPlayerToLobby(corVal);
                }
            }
        }
    }

    /// <summary>
    /// Ticks every 0.2 s for up to 10000 ticks while players are awaited. StopTimer in startNewHand
    /// ends it.
    /// </summary>
    private static void StartLoadingNewGameTimer()
    {
        NGUITools.SetActive(LoadingNewGameSpriteObject, true);
        LoadingNewGameTimerCount = 0f;
        vp_Timer.In(0.2f, LoadingNewGameTimerTick, 10000, null);
    }

    private static void LoadingNewGameTimerTick()
    {
        LoadingTimerCount++;
        if (LoadingTimerCount > 8)
        {
            LoadingTimerCount = 1;
        }
        LoadingNewGameSprite.spriteName = "l" + LoadingTimerCount;

        LoadingNewGameTimerCount++;
        // The count rises by exactly 1 per tick, so the float equality is reached at 75 ticks,
        // which is 15 s.
        if (LoadingNewGameTimerCount == 75f)
        {
            PlayerWaitingTimer();
        }
    }

    private static void StartLoadingTimer()
    {
        // Ticks every 0.1 s while the local player's card is waiting to come back. StopTimer at
        // the start of onCardReceived ends it.
        vp_Timer.In(0.1f, LoadingTimerTick, 1000, null);
    }

    private static void LoadingTimerTick()
    {
        // The sprite is activated on every tick because onCardReceived deactivates it.
        NGUITools.SetActive(LoadingSpriteObject, true);

        LoadingTimerCount++;
        if (LoadingTimerCount > 8)
        {
            LoadingTimerCount = 1;
        }
        LoadingSprite.spriteName = "l" + LoadingTimerCount;
    }

    /// <summary>
    /// Counts down 10 s after a game. isNewPlayersWaiting is set for PhotonInGameScript.
    /// </summary>
    private static void startNewGameTimer()
    {
        PhotonInGameScript.instance.isNewPlayersWaiting = true;

        TimerCountNewGameInSd = TimerNewGameInSd;
        LabelTimer.text = TimerCountNewGameInSd.ToString() + " saniye içinde yeni oyun başlayacaktır...";
        vp_Timer.In(1.0f, TimerTickNewGame, TimerCountNewGameInSd, null);
    }

    private static void TimerTickNewGame()
    {
        // Once PhotonInGameScript reports the game started, StopTimer ends the countdown.
        if (!PhotonInGameScript.instance.isGameStarted)
        {
            TimerCountNewGameInSd--;
            LabelTimer.text = TimerCountNewGameInSd.ToString() + " saniye içinde yeni oyun başlayacaktır...";
            if (TimerCountNewGameInSd == 3)
            {
                // The leave button hides with 3 s left.
                NGUITools.SetActive(PhotonInGameScript.instance.ButtonLeaveRoom, false);
            }

            if (TimerCountNewGameInSd <= 0)
            {
                // At 0 only the master client starts the next game, so one start is issued per
                // room.
                if (PhotonNetwork.isMasterClient)
                {
                    PhotonInGameScript.instance.InGameScriptStartNewGame();        
                }
            }
        }
        else
        {
            StopTimer();
        }
    }

    private static void PlayerWaitingTimer()
    {
        Debug.Log("PlayerWaitingTimer Called");
        // Fallback from the waiting animation: after 15 s the master client starts the game itself
        // if it has not started.
        if (PhotonNetwork.isMasterClient && !PhotonInGameScript.instance.isGameStarted)
        {
            PhotonInGameScript.instance.InGameScriptStartNewGame();
        }
    }

	/// <summary>
	/// "KozButton" is 9 characters, so KozButton3 parses to 3. Buttons 1..4 map to koz 4..1. Only
	/// the panel is hidden here; koz takes effect when the event comes back through onKozReceived.
	/// </summary>
	public void onKozButtonClicked(GameObject go)
	{
        NGUITools.SetActive(koz_group, false);

        string tempButtonName = string.Empty;

        for (int i = 9; i < go.name.Length; i++)
        {
            tempButtonName = tempButtonName + go.name[i];
        }

        int tempKoz = int.Parse(tempButtonName);
        int nKoz = 0;
        if(tempKoz == 1)
        {
            nKoz = 4;
        }
        else if (tempKoz == 2)
        {
            nKoz = 3;
        }
        else if (tempKoz == 3)
        {
            nKoz = 2;
        }
        else if (tempKoz == 4)
        {
            nKoz = 1;
        }

        PhotonInGameScript.instance.sendPlayerKoz(PlayerSeatNumber, nKoz);
	}

    /// <summary>
    /// "IhaleNumber" is 11 characters, so IhaleNumber12 parses to 12. Clicks on inactive numbers
    /// are ignored.
    /// </summary>
    public void onIhaleButtonClicked(GameObject go)
    {
        string tempButtonName = string.Empty;
        for (int i = 11; i < go.name.Length; i++)
        {
            tempButtonName = tempButtonName + go.name[i];
        }

        int tempIhale = int.Parse(tempButtonName);
        Debug.Log(tempIhale);
        if (ihale_numbers_isActive[tempIhale])
        {
            ihale_numbers[tempIhale].GetComponent<UISprite>().alpha = 0.3f;
            NGUITools.SetActive(ihale_number_group, false);

            // Same rule as sayBotIhale: an opener with nothing above 4 who picks 14 sends 4 and
            // becomes the holder at 4.
            if (ihaleCount == 0 && tempIhale == 14 && tempMaxIhale == 4)
            {
                PhotonInGameScript.instance.sendPlayerIhale(PlayerSeatNumber, 4);
            }
            else
            {
                PhotonInGameScript.instance.sendPlayerIhale(PlayerSeatNumber, tempIhale);
            }
        }
    }
	
	/// <summary>
	/// Handles a tap on a hand card. canThrow is cleared first so a second tap cannot send another
	/// card, and it is restored if the card is invalid. "Card" is 4 characters, so Card37 parses to
	/// id 37.
	/// </summary>
	public static void onCardClicked(GameObject go) 
	{

        if (canThrow)
        {
            canThrow = false;

			string tempButtonName = string.Empty;

            for (int i = 4; i < go.name.Length; i++)
            {
                tempButtonName = tempButtonName + go.name[i];
            }

			int cardID = int.Parse(tempButtonName);

			bool isValid = GameHelperScript.isCardValid(cardID, PlayerSeatNumber);

			if (isValid == true)
			{
                // A valid card loses its handler, stops the timer and is sent with the incremented
                // turnCount. Its removal from the hand waits for onCardReceived.
                UIEventListener.Get(CardObjects[cardID]).onClick -= onCardClicked;
                StopTimer();

				turnCount++;

                PhotonInGameScript.instance.sendPlayerCard(PlayerSeatNumber, cardID, turnCount, numOfhand);
                
                for (int j = 0; j <= 12; j++)
                {
                    int _player_card = playerCards[PlayerSeatNumber, j];
                    if(_player_card != -1)
                    {
                        if (cardID != _player_card)
                        {
                            CardSpriteObjects[_player_card].color = cardEnableColor;
                            
                        }
                        
                    }
                }

                // The played card stays grey and the loading animation runs until the card comes
                // back through onCardReceived.
                CardSpriteObjects[cardID].color = cardDisableColor;
                
                StartLoadingTimer();
			}
			else
			{
                canThrow = true;
                instance.UnvalidCardTweenObject = go;
                // An invalid card fades to 0.4 alpha over 0.2 s, then onCardAlphaCallback fades it
                // back.
                TweenAlpha ta = TweenAlpha.Begin(go, 0.2f, 0.4f);
                EventDelegate.Add(ta.onFinished, instance.onCardAlphaCallback);
			} 

		}
	}

    public void onCardAlphaCallback()
    {
        // Restores full alpha over 0.2 s on the card saved in onCardClicked.
        TweenAlpha.Begin(UnvalidCardTweenObject, 0.2f, 1.0f);
    }

    public static void LevelUpHudText()
    {
        if (hudText != null)
        {
            // Waits newLevelTextDelay, set in finishHand, so this text follows the coin and point
            // texts. When the delay is 0 it shows at once.
            if (newLevelTextDelay == 0f)
            {
                hudText.Add("Seviye yükseldi!", Color.green, 2f);  
            } 
            else
            {
                vp_Timer.In(newLevelTextDelay, delegate()
                {
                    hudText.Add("Seviye yükseldi!", Color.green, 2f);
                });
                
            } 
            
        }
    }
}
