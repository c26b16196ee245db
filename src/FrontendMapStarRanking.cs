/*
 * Shows a star rating: the first three sprites fill according to the star count, the fourth from
 * the time star and the fifth from the perfect star.
 */
using UnityEngine;

public class FrontendMapStarRanking : MonoBehaviour {

	public UISprite filledStar1;
	public UISprite filledStar2;
	public UISprite filledStar3;
	public UISprite filledStar4;
	public UISprite filledStar5;
	
	public void SetStars(int numStars, bool timeStar, bool perfectStar)
	{
		// Each fill is all or nothing; for example, numStars 2 fills stars one and two and empties
		// star three.
		filledStar1.fillAmount = (numStars >= 1) ? 1 : 0;
		filledStar1.MarkAsChanged();
		
		filledStar2.fillAmount = (numStars >= 2) ? 1 : 0;
		filledStar2.MarkAsChanged();
		
		filledStar3.fillAmount = (numStars >= 3) ? 1 : 0;
		filledStar3.MarkAsChanged();

		// Stars four and five are optional and are skipped when not assigned.
		if(filledStar4 != null)
		{
			filledStar4.fillAmount = (timeStar) ? 1 : 0;
			filledStar4.MarkAsChanged();
		}

		if(filledStar5 != null)
		{
			filledStar5.fillAmount = (perfectStar) ? 1 : 0;
			filledStar5.MarkAsChanged();
		}
	}
}
