/*
 * Sets a card's face sprites from a Card value. The suit picks a sprite from GamePlay's
 * cardFlowers and chooses the black digit set for spade and club or the red set for heart and
 * diamond. The rank then indexes into that chosen set. The other Image fields are not changed by
 * setCard.
 */
using UnityEngine;
using UnityEngine.UI;
using ShowHand;

public class PokerCard : MonoBehaviour {

	public Image flowerImage;
	public Image numberImage;
	public Image bgFront;
	public Image bgBack;
	public Image glowEffectImg;
	public Image maskImg;

	public void setCard(Card card)
	{
		Sprite[] numberSpriteArray = null;

		// cardFlowers is indexed in the order spade, heart, diamond, club, from 0 to 3.
		switch(card.flower)
		{
			case Card.SPADE:  //black 0
				flowerImage.sprite = GamePlay.Game().cardFlowers[0];
				numberSpriteArray = GamePlay.Game().blackCardNumbers;

				break;		
			case Card.HEART:  //red 1
				flowerImage.sprite = GamePlay.Game().cardFlowers[1];
				numberSpriteArray = GamePlay.Game().redCardNumbers;
				break;
			case Card.DIAMOND:  //red 3
				flowerImage.sprite = GamePlay.Game().cardFlowers[2];
				numberSpriteArray = GamePlay.Game().redCardNumbers;
				break;		
			case Card.CLUB:  //black 2
				flowerImage.sprite = GamePlay.Game().cardFlowers[3];
				numberSpriteArray = GamePlay.Game().blackCardNumbers;
				break;
		}

		// Ace maps to index 0 and king to 12, so NUM_10 uses index 9; each digit set therefore
		// needs at least 13 sprites.
		switch(card.number)
		{
		case Card.NUM_A:  //A
			numberImage.sprite = numberSpriteArray[0];
			break;
		case Card.NUM_2:
			numberImage.sprite = numberSpriteArray[1];
			break;
		case Card.NUM_3:
			numberImage.sprite = numberSpriteArray[2];
			break;
		case Card.NUM_4:
			numberImage.sprite = numberSpriteArray[3];
			break;
		case Card.NUM_5:
			numberImage.sprite = numberSpriteArray[4];
			break;
		case Card.NUM_6:
			numberImage.sprite = numberSpriteArray[5];
			break;
		case Card.NUM_7:
			numberImage.sprite = numberSpriteArray[6];
			break;
		case Card.NUM_8:
			numberImage.sprite = numberSpriteArray[7];
			break;
		case Card.NUM_9:
			numberImage.sprite = numberSpriteArray[8];
			break;
		case Card.NUM_10:
			numberImage.sprite = numberSpriteArray[9];
			break;
		case Card.NUM_J:
			numberImage.sprite = numberSpriteArray[10];
			break;
		case Card.NUM_Q:
			numberImage.sprite = numberSpriteArray[11];
			break;
		case Card.NUM_K:  //K
			numberImage.sprite = numberSpriteArray[12];
			break;
		}
		
	}
}
