/*
 * Picks bot cards and checks whether a play is allowed in a card game. Cards are integer ids in
 * GameLogicManager.playerCards, with 13 slots per player and -1 for an empty slot. The suit is id
 * / 13 + 1 and the rank is id % 13, so within one suit a larger id means a higher rank.
 * cardsOnDeskID[1..turnCount] holds the cards already played, with index 1 as the lead.
 * throwBotCard uses searchForBigCard when leading, and both it and isCardValid can set
 * isKozAtildi.
 */
using UnityEngine;

public class GameHelperScript : MonoBehaviour {

	//en büyük kartı ver
	public static int searchForBigCard (int botNumber, bool isCheck) {
		// With isCheck false, the first loop keeps the highest-ranked non-koz card (a later slot
		// wins ties) and returns at once on a card whose rank equals maxCards for its suit. With
		// isCheck true, it keeps the lowest-ranked card of any suit and returns early only if the
		// first held card matches maxCards.
		int selectedCard = -1;
		bool isOnce = false;
		for (int i = 0; i <= 12; i++) {
			if (GameLogicManager.playerCards [botNumber, i] != -1) {
				if (! isCheck) { //maxA
					if (GameLogicManager.playerCards [botNumber, i] / 13 + 1 != GameLogicManager.koz) {
						if (selectedCard == -1) {
							selectedCard = GameLogicManager.playerCards [botNumber, i];
						}
						if (GameLogicManager.playerCards [botNumber, i] % 13 >= selectedCard % 13) {
							selectedCard = GameLogicManager.playerCards [botNumber, i];
							//max A
							if (GameLogicManager.playerCards [botNumber, i] % 13 == GameLogicManager.maxCards [GameLogicManager.playerCards [botNumber, i] / 13 + 1]) {
								return selectedCard;
							}
						}
					}
				} else { //MIN A
					if (selectedCard == -1) {//ilk a
						selectedCard = GameLogicManager.playerCards [botNumber, i];
						//max A varsa direk onu ver
						if (GameLogicManager.playerCards [botNumber, i] % 13 == GameLogicManager.maxCards [GameLogicManager.playerCards [botNumber, i] / 13 + 1]) {
							return selectedCard;
						}
					}
					if (GameLogicManager.playerCards [botNumber, i] % 13 < selectedCard % 13) {
						selectedCard = GameLogicManager.playerCards [botNumber, i];
					}
				}
			}
		}
		// isOnce stays false, so whenever the scan did not return early, this pass replaces the
		// choice with the last non-koz card of rank 5 to 9. With koz 3 and no maxCards match, a
		// hand 2, 20, 25 first picks 25 (rank 12) and then ends on 20 (rank 7).
		if (! isOnce) { //koz atma riski olmadan yüksek kart at fonksiyonu
			for (int i = 0; i <= 12; i++) {
				if (GameLogicManager.playerCards [botNumber, i] != -1 && 
					GameLogicManager.playerCards [botNumber, i] % 13 < 10 &&
					GameLogicManager.playerCards [botNumber, i] % 13 > 4 &&
					GameLogicManager.playerCards [botNumber, i] / 13 + 1 != GameLogicManager.koz) {
					selectedCard = GameLogicManager.playerCards [botNumber, i];
				}
			}
		}
		return selectedCard;
	}

	/*
	 * 		BOT ALGORİTMA
	 */
	public static int throwBotCard (int botNumber) {
		// When leading, maxA is -1 only if the bot holds no non-koz card, so any non-koz holding
		// is led through maxA. Otherwise every held card is koz, minA is led, and isKozAtildi is
		// set.
		if (GameLogicManager.turnCount == 0) {
			int maxA = searchForBigCard (botNumber, false);
			int minA = searchForBigCard (botNumber, true);
			if (maxA != -1) {
				return maxA;
			} 
			if (minA / 13 + 1 == GameLogicManager.koz) {
				GameLogicManager.isKozAtildi = true;
			}
			return minA;
		} else {
			//kağıtlarımın kıyaslanacağı kart
			int comparingCard = GameLogicManager.cardsOnDeskID [1] / 13 + 1;
			//masaya bakarak en büyük kartı ver
			int bestOfCard = GameLogicManager.cardsOnDeskID [1];
			// bestOfCard ends as the highest lead-suit card on the desk, and bestOfCardKoz as the
			// highest koz, or -1 if none was played; when koz was led, the two are equal.
			int bestOfCardKoz = -1;
			for (int i = 1; i <= GameLogicManager.turnCount; i++) {
				if (GameLogicManager.cardsOnDeskID [i] / 13 + 1 == comparingCard && GameLogicManager.cardsOnDeskID [i] > bestOfCard) {
					bestOfCard = GameLogicManager.cardsOnDeskID [i];
				} else if (GameLogicManager.cardsOnDeskID [i] / 13 + 1 == GameLogicManager.koz && comparingCard != GameLogicManager.koz &&
					GameLogicManager.cardsOnDeskID [i] > bestOfCardKoz) {
					bestOfCardKoz = GameLogicManager.cardsOnDeskID [i];
				}
			}
			if (comparingCard == GameLogicManager.koz) {
				bestOfCardKoz = bestOfCard;
			}
			//bottaki kozları diz
			int[] kozArray = new int[16];
			// kozArray first collects the bot's lead-suit cards in slot order, and only if there
			// are none, its koz cards, with isHaveKoz marking that second case; kozCount is the
			// last filled index, or -1 when empty.
			int kozCount = -1;
			bool isHaveKoz = false;
			int fastNumberOnArraySearch = -1;
			for (int i = 0; i <= 12; i++) {
				if (GameLogicManager.playerCards [botNumber, i] != -1 &&
					GameLogicManager.playerCards [botNumber, i] / 13 + 1 == comparingCard) {
					if (kozCount == -1) {
						fastNumberOnArraySearch = i;
					}
					kozCount ++;
					kozArray [kozCount] = GameLogicManager.playerCards [botNumber, i];
				}
			} 
			//eğer o renkten yoksa kozları listele
			if (kozCount == -1) { // o renkten yoksam kozları diz
				for (int i = 0; i <= 12; i++) {
					if (GameLogicManager.playerCards [botNumber, i] != -1 &&
						GameLogicManager.playerCards [botNumber, i] / 13 + 1 == GameLogicManager.koz) {
						//kozlardan var mı diz
						if (kozCount == -1) {
							fastNumberOnArraySearch = i;
						}
						kozCount ++;
						kozArray [kozCount] = GameLogicManager.playerCards [botNumber, i];
					}
					if (kozCount != -1) {
						isHaveKoz = true;
					}
				}
			}
			int activeCard = -1;
			// The bot can follow suit. On turnCount 3, it scans back from the last collected card
			// and plays the first one above bestOfCard: with 15 led, 18 and 30 on the desk and koz
			// 4, bestOfCard is 18, so holding 16 and 22 it plays 22.
			if (kozCount > -1 && ! isHaveKoz) { //contadırdığı rengi atıyorum
				activeCard = kozArray[kozCount];
				//en son atabileceğimde
				if (GameLogicManager.turnCount == 3) {
					for (int i = kozCount; i >= 0; i--) {
						if (kozArray [i] > bestOfCard) {
							return kozArray [i];
						}
					}
					return activeCard;
				}

				//dizde denk gelen en yüksek kartı at 
				for (int i = 0; i <= kozCount; i++) {
					if (kozArray [i] > bestOfCard) {
						activeCard = kozArray [i];
					}
					if (kozArray [i] % 13 == GameLogicManager.maxCards [kozArray [i] / 13 + 1] &&
						kozArray [i] % 13 > bestOfCard % 13) {
						//merinin kozu yok ise 
						if (activeCard / 13 + 1 != GameLogicManager.koz && bestOfCardKoz == -1) {
							return kozArray [i];
						}
						if (activeCard / 13 + 1 == GameLogicManager.koz && bestOfCardKoz != -1) {
							return kozArray [i];
						}
					}
				}
				// A non-koz choice reverts to the last collected card when a koz already lies on
				// the desk.
				if (activeCard / 13 + 1 != GameLogicManager.koz && bestOfCardKoz != -1) {
					activeCard = kozArray [kozCount];
				}
				return activeCard;
			} else if (isHaveKoz) { //hemen öldüreceğim
				activeCard = kozArray [kozCount];
				if (kozCount > 0) {
					for (int i = 0; i <= kozCount; i++) {
						if (kozArray [i] > bestOfCardKoz) {
							activeCard = kozArray [i];
						}
					}
				}
				if (! GameLogicManager.isKozAtildi) {
					GameLogicManager.isKozAtildi = true;
				}
				return activeCard;
			}

			// With neither the lead suit nor koz in hand, the lowest-ranked card is played, and
			// the earliest slot wins ties.
			int nonKozBestMin = -1;
			//en düşük ver
			for (int i = 0; i <= 12; i++) {
				if (GameLogicManager.playerCards [botNumber, i] != -1) {
					if (nonKozBestMin == -1) {
						nonKozBestMin = GameLogicManager.playerCards [botNumber, i];
					} else if (GameLogicManager.playerCards [botNumber, i] % 13 < nonKozBestMin % 13) {
						nonKozBestMin = GameLogicManager.playerCards [botNumber, i];
					}
				}
			}
			return nonKozBestMin;
		}
	}

	/////////// true; suanki karti adam atabilir, false; suanki karti atalamaz
	//cardNuber; atmaya calistigin kart; playerNumber; kartin kimde oldugu
	public static bool isCardValid (int cardNumberPlayer, int _playerNumber) {
		// Calling this can set isKozAtildi when a koz play is accepted, even if the card is then
		// not played.
		int cardKontiPlayer = cardNumberPlayer / 13 + 1; // konti oyuncu
		if (GameLogicManager.turnCount == 0) { //ilk at demektir
			// When leading before any koz is out, a koz card is allowed only if every held card is
			// koz; otherwise any card may lead.
			if (! GameLogicManager.isKozAtildi) {
				bool isAtilabilir = true;
				if (cardKontiPlayer == GameLogicManager.koz) { //koz riski var
					for (int i = 0; i <= 12; i++) { //playerdaki bütün kartları tekr kontrol et
						if (GameLogicManager.playerCards [_playerNumber, i] != -1) {
							int tempKontiPlayer = GameLogicManager.playerCards [_playerNumber, i] / 13 + 1;
							if (tempKontiPlayer != GameLogicManager.koz) { //koz atma riski yok demektir
								isAtilabilir = false;
								break;
							}
						}
					}
				}
				//koz atma riski yoksa
				if (cardKontiPlayer == GameLogicManager.koz && ! isAtilabilir) {
					return false;
				} else if (cardKontiPlayer == GameLogicManager.koz) {
					GameLogicManager.isKozAtildi = true;
				}
				return true;
			} else {
				return true;
			}
		} else {
			int cardKontiMerci = GameLogicManager.cardsOnDeskID [1] / 13 + 1; //merci kontiyor
			// oyuncu merci
			int bestOfMerci = GameLogicManager.cardsOnDeskID [1];
			int bestOfKoz = -1;
			for (int i = 1; i <= GameLogicManager.turnCount; i++) {
				if (GameLogicManager.cardsOnDeskID [i] / 13 + 1 == cardKontiMerci && GameLogicManager.cardsOnDeskID [i] > bestOfMerci) { //merciden büyük
					bestOfMerci = GameLogicManager.cardsOnDeskID [i];
				} else if (GameLogicManager.cardsOnDeskID [i] / 13 + 1 == GameLogicManager.koz && cardKontiMerci != GameLogicManager.koz &&
						GameLogicManager.cardsOnDeskID [i] > bestOfKoz) { //merciden büyük koz
					bestOfKoz = GameLogicManager.cardsOnDeskID [i];
				}
			}
			if (cardKontiMerci == GameLogicManager.koz) {
				bestOfKoz = bestOfMerci;
			}

			// A card of the lead suit above bestOfMerci is always allowed. A lower one is allowed
			// only if the player holds no lead-suit card above bestOfMerci, or if a koz lies on a
			// non-koz lead. With koz 4 and 15, 18 on the desk, playing 16 while holding 20 is
			// refused, but it is allowed if 40 was also played.
			int cardKontiPlayer2 = cardNumberPlayer / 13 + 1;
			//eğer uygunsa true eğer uygun değilse false
			if (cardKontiPlayer2 == cardKontiMerci && cardNumberPlayer > bestOfMerci) {
				if (cardKontiPlayer2 == GameLogicManager.koz && ! GameLogicManager.isKozAtildi) {
					GameLogicManager.isKozAtildi = true;
				}
				return true;
			} else if (cardKontiPlayer2 == cardKontiMerci && cardNumberPlayer < bestOfMerci) {
				bool isbiggerThanMerci = true;
				for (int i = 0; i <= 12; i++) {
					if (GameLogicManager.playerCards [_playerNumber, i] != -1 &&
						GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 == cardKontiMerci &&
						GameLogicManager.playerCards [_playerNumber, i] > bestOfMerci) {
						//oyuncuda merciden büyük bir kart varsa hatırlatayım bir daha kontrol etmeme gerek kalmasın
						isbiggerThanMerci = false;
						break;
					}
				}
				if (isbiggerThanMerci || (bestOfKoz != -1 && cardKontiMerci != GameLogicManager.koz)) {
					return true;
				}
				return false;
			} else if (cardKontiPlayer2 == GameLogicManager.koz && cardKontiMerci != GameLogicManager.koz) {
				// A koz card on a non-koz lead is refused while the player holds the lead suit.
				// Otherwise it is allowed if it beats bestOfKoz (any koz does when bestOfKoz is
				// -1), or if the player has no koz above bestOfKoz.
				bool isHaveMerci = true;
					for (int i = 0; i <= 12; i++) {
						if (GameLogicManager.playerCards [_playerNumber, i] != -1 &&
						GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 == cardKontiMerci) {
							isHaveMerci = false;
							break;
						}
					}
				if (isHaveMerci) { // oyuncuda o konti yoksa devam et
					if (bestOfKoz < cardNumberPlayer) { //eğer kozu öldürüyorsan KILLLLLLL
						GameLogicManager.isKozAtildi = true;
						return true;
					}
					//merciden küçüğünü at
					//eğer merciden büyük koz varsa
					bool isBiggerThanbestOfKoz = false;
					for (int i = 0; i <= 12; i++) {
						if (GameLogicManager.playerCards [_playerNumber, i] != -1 &&
							GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 == GameLogicManager.koz &&
							GameLogicManager.playerCards [_playerNumber, i] > bestOfKoz) {
							isBiggerThanbestOfKoz = true;
							break;
						}
					}
					if (! isBiggerThanbestOfKoz) { //ölmesine izin veriyorum bestOfKoz diye belirtmeme gerçk yok burada
						return true;
					}
					return false;
				}
				return false;
			} else if (cardKontiPlayer2 != GameLogicManager.koz && cardKontiMerci == GameLogicManager.koz) { //kontisi farklı onunada koz atmıyorsa atabilir
				//ama barındırıyorsa atamaz ;)
				bool isHaveKoz = false;
				//playerdaki bütün kartları kontrol et!!
				for (int i = 0; i <= 12; i++) {
					if (GameLogicManager.playerCards [_playerNumber, i] != -1) {
						if (GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 == GameLogicManager.koz) {
							isHaveKoz = true;
							break;
						}
					}
				}
				// A non-koz card on a koz lead is allowed only when the player holds no koz.
				if (! isHaveKoz) {
					return true;
				}
				return false;
			} else if (cardKontiPlayer2 != cardKontiMerci) {
				// Any other off-suit card is allowed only when the player holds neither the lead
				// suit nor koz.
				bool isbiggerThanMerci = false;
				for (int i = 0; i <= 12; i++) {
					if (GameLogicManager.playerCards [_playerNumber, i] != -1) {
						if (cardKontiMerci == GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 ||
							GameLogicManager.playerCards [_playerNumber, i] / 13 + 1 == GameLogicManager.koz) {
							isbiggerThanMerci = true;
							break;
						}
					}
				}
				if (! isbiggerThanMerci) {
					return true;
				} else {
					return false;
				}
			} else {
				// Reached only for a lead-suit card equal to bestOfMerci, which no branch above
				// covers.
				Debug.Log ("!!!!!CARD VALID ERROR!!!!!");
				return false;
			}
		}
	}

}
