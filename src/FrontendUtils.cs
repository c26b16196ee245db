/*
 * Static helpers for the frontend's NGUI screens. The positioning helpers find or snap to cells of
 * a UIInfiniteRibbon or UIGrid inside a draggable panel, using the cell width and a SpringPanel.
 * The sound helpers attach temporary AudioSources to the scene's AudioListener, and the button and
 * label helpers fill in prices, text and sprites on named child objects. The star helpers score a
 * finished run against a floor's cutoffs, giving at most MaxStarsForFloor, and the constants hold
 * the NGUI colour tags used in formatted text.
 */
using UnityEngine;
using System;

public static class FrontendUtils
{
	/// <summary>
	/// Only one axis is checked, depending on the arrangement, and that axis must fall in the
	/// half-open range [center, center + cell size).
	/// </summary>
	private delegate bool IsElementWithinRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon);
	private static bool IsWithinHorizontalRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon)  => (center.x <= position.x) && (center.x > position.x - ribbon.cellWidth);
	private static bool IsWithinVerticalRibbon(Vector2 center, Vector3 position, UIInfiniteRibbon ribbon)   => (center.y <= position.y) && (center.y > position.y - ribbon.cellHeight);
	
	private delegate bool IsElementWithinGrid(Vector2 center, Vector3 position, UIGrid grid);
	private static bool IsWithinHorizontalGrid(Vector2 center, Vector3 position, UIGrid grid)  => (center.x <= position.x) && (center.x > position.x - grid.cellWidth);
	private static bool IsWithinVerticalGrid(Vector2 center, Vector3 position, UIGrid grid)   => (center.y <= position.y) && (center.y > position.y - grid.cellHeight);
	
	public static T GetCenteredElementTag<T>(GameObject myGO) where T : MonoBehaviour, IFrontendSelectorButton
	{
		UIInfiniteRibbon ribbon = myGO.GetComponent<UIInfiniteRibbon>();
		UIGrid grid = myGO.GetComponent<UIGrid>();
		if (ribbon)
		{
			Transform myTransform = myGO.transform;
			// The cast on the first method group gives the conditional expression a delegate type,
			// which the two bare method groups would not have on their own.
			var positionCheck = ribbon.arrangement == UIInfiniteRibbon.Arrangement.Horizontal ? (IsElementWithinRibbon)IsWithinHorizontalRibbon : IsWithinVerticalRibbon;

			Vector2 center = ribbon.GetCenter();
			// Moving the centre back by half a cell makes the checked range [centre - half cell,
			// centre + half cell); with centre 0 and cellWidth 100, a child at x = -50 matches but
			// one at x = 50 does not.
			center -= new Vector2(ribbon.cellWidth, ribbon.cellHeight) * 0.5f;

			int childCount = myTransform.GetChildCount();
			// Children are tested in hierarchy order and the first match wins; the result is null
			// if that child has no T component.
			for (int t = 0; t < childCount; t++)
			{
				Transform childTransform = myTransform.GetChild(t);
				Vector3 childPosition = childTransform.localPosition;

				if (positionCheck(center, childPosition, ribbon))
				{
					T toReturn = childTransform.GetComponent<T>();
					return toReturn;
				}
			}

			"No element is within the center of the ribbon this is damn weird".LogWarningTime();
			return null;
		}
		else if (grid)
		{
			Transform myTransform = myGO.transform;
			var positionCheck = grid.arrangement == UIGrid.Arrangement.Horizontal ? (IsElementWithinGrid)IsWithinHorizontalGrid : IsWithinVerticalGrid;

			// The grid has no centre of its own, so the clip range of the UIPanel on the draggable
			// panel found on myGO or one of its parents is used instead.
			UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(myGO);
			var panelRect = panel.GetComponent<UIPanel>().clipRange;

			Vector2 center = new Vector2(panelRect.x, panelRect.y);
			center -= new Vector2(grid.cellWidth, grid.cellHeight) * 0.5f;

			int childCount = myTransform.GetChildCount();
			for (int t = 0; t < childCount; t++)
			{
				Transform childTransform = myTransform.GetChild(t);
				Vector3 childPosition = childTransform.localPosition;

				var inWithinGrid = positionCheck(center, childPosition, grid);
				if (inWithinGrid)
				{
					T toReturn = childTransform.GetComponent<T>();
					return toReturn;
				}
			}

			"No element is within the center of the grid this is damn weird".LogWarningTime();
			return null;
		}
		else
		{
			"JHC the thing doesn't use anything useful?".LogErrorTime();
			return null;
		}
	}

	/// <summary>
	/// Returns the panel's x offset in cell units: x = -250 with cellWidth 100 gives -2.5.
	/// </summary>
	public static float GetClosestPanelPosition(GameObject myGO, UIDraggablePanel myPanel)
	{
		float cellWidth = CellWidth(myGO);
		
		Vector3 newPosition = myPanel.transform.localPosition;
		float x = newPosition.x;

		return x / cellWidth;
	}

	public static void SpringPanelToCell(GameObject myGO, UIDraggablePanel myPanel)
	{
		float width = CellWidth(myGO);

		Vector3 newPosition = myPanel.transform.localPosition;
		float x = newPosition.x;
		// Adding 0.5 before flooring rounds to the nearest cell: x = -249 with width 100 gives
		// floor(-1.99) = -2, so the target is -200. Exact halves round upward, so -250 also goes
		// to -200.
		int notRoundedToCellPosition = Mathf.FloorToInt(x/width + 0.5f);
		newPosition.x = notRoundedToCellPosition * width;

		// A strength of 10 is shared by every spring helper in this class.
		SpringPanel.Begin(myPanel.gameObject, newPosition, 10.0f);
	}

	public static void SpringPanelToCell(GameObject myGO, UIDraggablePanel myPanel, SpringPanel.OnFinished onFinished)
	{
		float width = CellWidth(myGO);
		
		Vector3 newPosition = myPanel.transform.localPosition;
		float x = newPosition.x;
		int notRoundedToCellPosition = Mathf.FloorToInt(x/width + 0.5f);
		newPosition.x = notRoundedToCellPosition * width;

		SpringPanel.Begin(myPanel.gameObject, newPosition, 10.0f, onFinished);
	}

	/// <summary>
	/// Checks for a ribbon first, then a grid, and returns 0 when myGO has neither.
	/// </summary>
	private static float CellWidth(GameObject myGO)
	{
		UIInfiniteRibbon ribbon = myGO.GetComponent<UIInfiniteRibbon>();
		if (ribbon)
		{
			return ribbon.cellWidth;
		}

		UIGrid grid = myGO.GetComponent<UIGrid>();
		if (grid)
		{
			return grid.cellWidth;
		}
	 
		return 0.0f;
	}

	/// <summary>
	/// Moves the panel so that the matching child closest to the current scroll position ends up at
	/// the panel origin.
	/// </summary>
	public static void SpringCellToCenter<T>(GameObject myGO, UIDraggablePanel myPanel, Func<T, bool> identifier) where T : MonoBehaviour, IFrontendSelectorButton
	{
		Transform myTransform = myGO.transform;

		float shortestDistance = Single.MaxValue;

		int numChildren = myTransform.GetChildCount();
		for (int i = 0; i < numChildren; ++i)
		{
			// Can be null if a child lacks T, so identifier must be able to handle a null
			// argument.
			T script = myTransform.GetChild(i).gameObject.GetComponent<T>();
			
			if (identifier(script))
			{
				float panelEffectedItemPosition = script.transform.localPosition.x;

				Vector3 localPosition = myPanel.transform.localPosition;
				
				float before = localPosition.x;
				// Setting the panel x to minus the item's x cancels out the item's offset; y and z
				// keep their current values.
				localPosition.x = -panelEffectedItemPosition;
				float after = localPosition.x;
				
				float distance = before - after;
				float squaredDistance = distance * distance;
				
				// A spring is started for every match that is closer than the earlier ones. Since
				// SpringPanel.Begin retargets the panel's spring, the last call, aimed at the
				// nearest match, is the one that takes effect.
				if (squaredDistance < shortestDistance)
				{
					SpringPanel.Begin (myPanel.gameObject, localPosition, 10.0f);
					shortestDistance = squaredDistance;
				}
			}
		}
	}
	
	public static void SpringCellToCenter<T>(GameObject myGO, UIDraggablePanel myPanel, Func<T, bool> identifier, SpringPanel.OnFinished onFinished) where T : MonoBehaviour, IFrontendSelectorButton
	{
		Transform myTransform = myGO.transform;
		
		float shortestDistance = Single.MaxValue;
		
		int numChildren = myTransform.GetChildCount();
		for (int i = 0; i < numChildren; ++i)
		{
			T script = myTransform.GetChild(i).gameObject.GetComponent<T>();
			
			if (identifier(script))
			{
				float panelEffectedItemPosition = script.transform.localPosition.x;
				
				Vector3 localPosition = myPanel.transform.localPosition;
				
				float before = localPosition.x;
				localPosition.x = -panelEffectedItemPosition;
				float after = localPosition.x;
				
				float distance = before - after;
				float squaredDistance = distance * distance;
				
				if (squaredDistance < shortestDistance)
				{
					// Only the winning call's onFinished matters, but it is passed again on every
					// improvement so that the callback survives the retargeting.
					SpringPanel.Begin (myPanel.gameObject, localPosition, 10.0f, onFinished);
					shortestDistance = squaredDistance;
				}
			}
		}
	}

	public static void PlayParticleEffect(ParticleSystem effectFX)
	{
		// Calling this again has no effect on a system that is already active and playing, so it
		// never restarts the effect.
		if (effectFX)
		{
			if(!NGUITools.GetActive(effectFX.gameObject))
				NGUITools.SetActive(effectFX.gameObject, true);
			if(!effectFX.isPlaying)
				effectFX.Play();
		}
	}
	
	public static AudioSource PlayLoopingSound(AudioClip clip)
	{
		// Returns null when there is no clip, SFX is switched off, or no AudioListener is found,
		// so callers must handle a null source.
		if (clip == null || SingletonBehaviour<AudioManager>.Instance.SFX == false)
			return null;
		
		AudioListener listener = GameObject.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		
		if (listener == null)
		{
			if (Debug.isDebugBuild)
			{
				"Cannot play looping purchasing sound as no AudioListener is present in the scene.".LogErrorTime();
			}

			return null;
		}
		
		// Each call adds a new component to the listener's GameObject; the caller owns it and must
		// pass it to StopLoopingSound to remove it.
		AudioSource source = listener.gameObject.AddComponent<AudioSource>();
		
		source.volume = FrontendUtils.audioVolume;
		source.clip = clip;
		source.loop = true;
		source.Play();
		
		return source;
	}
	
	public static void StopLoopingSound(AudioSource source)
	{
		if (source == null)
			return;
		
		source.Stop();
		// Destroys only the AudioSource component, not the listener's GameObject.
		GameObject.Destroy(source);
	}
	
	public static void MuteLoopingSound(AudioSource source, bool mute)
	{
		if (source == null)
			return;
		
		// Unmuting restores the shared audioVolume, not any volume set on the source after it was
		// created.
		source.volume = mute ? 0.0f : FrontendUtils.audioVolume;
	}
	
	public static void PlayAdditionalOneShotSound(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		
		if (SingletonBehaviour<AudioManager>.Instance.SFX == false)
		{
			return;
		}
		
		AudioListener listener = GameObject.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		
		if (listener == null)
		{
			if (Debug.isDebugBuild)
			{
				"Cannot play additional one shot sound as no AudioListener is present in the scene.".LogErrorTime();
			}
			
			return;
		}
		
		// Each one-shot gets its own source, which is destroyed once the clip's length has passed,
		// so overlapping sounds do not cut each other off.
		AudioSource source = listener.gameObject.AddComponent<AudioSource>();
		
		source.volume = FrontendUtils.audioVolume;
		source.PlayOneShot(clip);
		
		GameObject.Destroy(source, clip.length);
	}
	
	// Setup the Price shows on the Buy and Gild buttons
	public static void SetupUpPricePurchaseButtons(Transform coinButtonTrans, int coinPrice, Transform goldButtonTrans, int goldPrice,Transform starTrans,int starPrice, Transform orLabelTrans)
	{
		Transform coinPriceTrans = coinButtonTrans.FindChild("WEAPON_PRICE_COIN");
		Transform goldPriceTrans = goldButtonTrans.FindChild("WEAPON_PRICE_GOLD");

		IFrontendPurchaseButton purchaseButton = coinButtonTrans.GetInterfaceComponent<IFrontendPurchaseButton>();
		if (purchaseButton == null)
		{
			(coinButtonTrans.name + " should have a component that inherits from IFrontendPurchaseButton").LogErrorTime();
		}	
		
		GameObject goOrLabel = orLabelTrans.gameObject;
		
		// Either price being exactly 0 makes the item free. Negative prices do not count as free,
		// but they also do not count as set, so their buttons are hidden.
		bool freeSetup = (coinPrice == 0 || goldPrice == 0);
		
		bool isCoinPriceSet = coinPrice > 0;
		bool isGoldPriceSet = goldPrice > 0;
		bool isStarPriceSet = starPrice > 0;   // to show the Star price when required

		if (freeSetup)
		{
			UILabel coinLabel = coinPriceTrans.GetComponent<UILabel>();
			coinLabel.text = Localization.instance.Get("Free"); 
			coinLabel.MarkAsChanged();
			
			// When both prices are 0, the free item is paid for with Gold.
			if(goldPrice == 0)
				purchaseButton.SetPaymentMethod(Frontend.PaymentMethod.Gold);
			else
				purchaseButton.SetPaymentMethod(Frontend.PaymentMethod.Coins);
			
			UITweener coinPopBtnScaleOut = coinButtonTrans.GetComponent<UITweener>();
			// Only the coin button remains, showing "Free"; the gold button and the "or" label are
			// hidden.
			coinPopBtnScaleOut.Play(true);
			
			NGUITools.SetActive(goldButtonTrans.gameObject, false);
			NGUITools.SetActive(goOrLabel, false);
			
		}
		else
		{
			if (isCoinPriceSet)
			{
				UILabel coinLabel = coinPriceTrans.GetComponent<UILabel>();
				// "{0:n0}" adds digit grouping and no decimals, so 12500 becomes "12,500" under an
				// English culture; "[-]" closes the colour opened by the prefix.
				coinLabel.text = CashPrefix +string.Format("{0:n0}", coinPrice) + "[-]";
				coinLabel.MarkAsChanged();
				
				UITweener coinPopBtnScaleOut = coinButtonTrans.GetComponent<UITweener>();
				// Resetting the tween and restoring unit scale undoes any earlier Play of this
				// tween by the free branch.
				coinPopBtnScaleOut.Reset();
				
				purchaseButton.SetPaymentMethod(Frontend.PaymentMethod.Coins);
				
				coinButtonTrans.localScale = Vector3.one;
				NGUITools.SetActive(coinButtonTrans.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(coinButtonTrans.gameObject, false);
			}

			if (isGoldPriceSet)
			{
				UILabel goldLabel = goldPriceTrans.GetComponent<UILabel>();
				goldLabel.text = GoldPrefix + string.Format("{0:n0}", goldPrice) + "[-]";
				goldLabel.MarkAsChanged();
				
				NGUITools.SetActive(goldButtonTrans.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(goldButtonTrans.gameObject, false);
			}
			
			// The "or" label only makes sense between two visible buttons.
			if (isCoinPriceSet && isGoldPriceSet)
			{
				NGUITools.SetActive(goOrLabel, true);
			}
			else
			{
				NGUITools.SetActive(goOrLabel, false);
			}

			if(isStarPriceSet && starTrans != null)
			{	
				Transform starLabelTrans = starTrans.FindChild("Label_Stars");

				UILabel starLabel = starLabelTrans.gameObject.GetComponent<UILabel>();
				starLabel.text = string.Format("{0:n0}", starPrice) + "[-]";
				starLabel.MarkAsChanged();
				
				// A star price sets the payment method back to Coins, replacing whatever the gold
				// and coin branches chose.
				purchaseButton.SetPaymentMethod(Frontend.PaymentMethod.Coins);
				
				// Only the star label's object is activated; starTrans itself is never shown or
				// hidden here.
				NGUITools.SetActive(starLabel.gameObject, true);
			}
		}
	}
	
	// Finds a named child and set the text
	public static void SetLabel(Transform parentTrans, string childName, string labelText)
	{
		// FindChild searches only under parentTrans by name, so grandchildren need a "/"-separated
		// path.
		Transform childTrans = parentTrans.FindChild(childName);
		
		if (childTrans != null)
		{
			UILabel label = childTrans.GetComponent<UILabel>();
			
			if (label != null)
			{
				label.text = labelText;
				label.MarkAsChanged();
			}
			else
			{
				("The \"" + childName + "\" game object doesn't have a UILabel component").LogErrorTime();
			}
		}
		else
		{
			("Parent Game Object:" + parentTrans.name + " is missing child called \"" + childName + "\"").LogErrorTime();
		}
	}
	
	// Finds a named child and set the text and its colour
	public static void SetLabel(Transform parentTrans, string childName, string labelText, Color labelColour )
	{
		Transform childTrans = parentTrans.FindChild(childName);
		
		if (childTrans != null)
		{
			UILabel label = childTrans.GetComponent<UILabel>();
			
			if (label != null)
			{
				label.text = labelText;
				label.color = labelColour;
				label.MarkAsChanged();
			}
			else
			{
				("The \"" + childName + "\" game object doesn't have a UILabel component").LogErrorTime();
			}
		}
		else
		{
			("Parent Game Object:" + parentTrans.name + " is missing child called \"" + childName + "\"").LogErrorTime();
		}
	}
	
	// Finds a named child and set the sprite's spriteName to the desired string
	public static void SetSprite(Transform parentTrans, string childName, string spriteName, bool isActive)
	{
		Transform childTrans = parentTrans.FindChild(childName);
		
		if (childTrans != null)
		{
			NGUITools.SetActive(childTrans.gameObject, isActive);
			
			// The sprite name is only updated when the child is being shown, so a hidden sprite
			// keeps its previous name.
			if (isActive)
			{
				UISprite sprite = childTrans.GetComponent<UISprite>();
				
				if (sprite != null)
				{
					sprite.spriteName = spriteName;
					sprite.MarkAsChanged();
				}
				else
				{
					("The " + childName + " game object doesn't have a UISprite component").LogErrorTime();
				}
			}
		}
		else
		{
			("Parent Game Object:" + parentTrans.name + " is missing child called " + childName).LogErrorTime();
		}
	}

	// Format the star count to be coloured
	public static string FormatStars(int stars, int maxStars)
	{
		// 3 of 5 gives StarPrefix + "3/5", so the star symbol is white and the count is in
		// StarTextColour.
		return StarPrefix + stars + "/" + maxStars;
	}
	
	public static string FormatAmmoCount(int ammoCount, int maxAmmoCount)
	{
		string ammoColour = "[FFFFFF]";
		
		if (ammoCount == 0)
		{
			ammoColour = "[F00000]";
		}
		
		// 0 of 10 gives "[F00000]0[FFFFFF]/10", so only the current count turns red.
		return ammoColour + ammoCount + "[FFFFFF]/" + maxAmmoCount;
	}

	//gets the star count for end of run according to cut off score time data and bonus
	public static int CalculateStarCount(int district, int tower, int floor, int score, long timeTaken, bool perfectRun)
	{
		int starvalue = 0;

		// A score of 0 or a time of long.MaxValue means the run has no result and earns 0 stars,
		// as does a floor with no data.
		if(score != 0 && timeTaken != long.MaxValue)
		{
			var mapData = CustomisationMapData.GetPersistentInstance();
			if(mapData!=null)
			{
				// The indices are zero-based, but GetFloorData takes one-based numbers.
				CustomisationMapData.MapFloor floorData = mapData.GetFloorData(district+1,tower+1,floor+1);
                if (floorData != null)
                {
					// The milliseconds are truncated to whole seconds, so 120999 ms counts as 120
					// s.
					int timetaken = (int)System.TimeSpan.FromMilliseconds(timeTaken).TotalSeconds;
					starvalue = 0;
					
					// Score gives 0 to 3 stars, the time cutoff 1 more and a perfect run 1 more,
					// for a total of at most 5. For example, a medium score (2), 95 s against a
					// 120 s cutoff (+1) and a perfect run (+1) gives 4.
					if(score >= floorData.floorData.greatScoreCutoff)
						starvalue += 3;
					else if(score >= floorData.floorData.mediumScoreCutoff)
						starvalue += 2;
					else if(score >= floorData.floorData.lowScoreCutoff)
						starvalue += 1;
					
					if(timetaken <= floorData.floorData.greatTimeCutoff)
						starvalue += 1;
					
					if(perfectRun)
						starvalue += 1;
				}
			}
		}
		return starvalue;
	}

	public static int CalculateScoreStarCount(int district, int tower, int floor,int score)
	{
		// Only the score tiers are counted, so the result is between 0 and 3.
		int starvalue = 0;
		if (score != 0)
		{
			var mapData = CustomisationMapData.GetPersistentInstance ();
			if (mapData != null) 
			{
				CustomisationMapData.MapFloor floorData = mapData.GetFloorData (district + 1, tower + 1, floor + 1);
				if (floorData != null) 
				{
					starvalue = 0;
					if (score >= floorData.floorData.greatScoreCutoff)
						starvalue += 3;
					else if (score >= floorData.floorData.mediumScoreCutoff)
						starvalue += 2;
					else if (score >= floorData.floorData.lowScoreCutoff)
						starvalue += 1;
				}
			}
		}
		return starvalue;
	}

	//gets the star count for end of run according to input cut off score time data and bonus
	public static int CalculateStarCount(CustomisationMapData.MapFloor floorRankingData, int score, long timeTaken, bool perfectRun)
	{
		int starvalue = 0;
		// Uses the same rules as the index-based overload but takes the floor data directly; a
		// null floor gives 0 stars.
		if (score != 0 && timeTaken != long.MaxValue && floorRankingData != null)
		{
			int timetaken = (int)System.TimeSpan.FromMilliseconds(timeTaken).TotalSeconds;
			starvalue = 0;
			
			if(score >= floorRankingData.floorData.greatScoreCutoff)
				starvalue += 3;
			else if(score >= floorRankingData.floorData.mediumScoreCutoff)
				starvalue += 2;
			else if(score >= floorRankingData.floorData.lowScoreCutoff)
				starvalue += 1;
			
			if(timetaken <= floorRankingData.floorData.greatTimeCutoff)
				starvalue += 1;
			
			if(perfectRun)
				starvalue += 1;
		}
		return starvalue;
	}
	
	/// <summary>
	/// Each symbol is wrapped in white and its colour is closed with "[-]", and the text colour tag
	/// is then left open, so prefix + amount + "[-]" shows a white symbol followed by a coloured
	/// amount.
	/// </summary>
	public const string CashSymbol 		= "[FFFFFF]{[-]";
	public const string CashSymbolNoColour = "{";
	public const string CashTextColour	= "[D8D4D5]";
	public const string CashPrefix		= CashSymbol + CashTextColour;
	public const string GoldSymbol 		= "[FFFFFF]^[-]";
	public const string GoldSymbolNoColour = "^";
	public const string GoldTextColour	= "[FBC321]";
	public const string GoldPrefix		= GoldSymbol + GoldTextColour;
	public const string StarSymbol		= "[FFFFFF]}[-]";
	public const string StarTextColour	= "[FBC321]";		// currently set to be the same as GoldTextColour
	public const string StarPrefix		= StarSymbol + StarTextColour;
	public const int MaxStarsForFloor = 5;
	/// <summary>
	/// The playback volume used by every sound helper here, and the value that unmuting restores.
	/// </summary>
	private const float audioVolume = 1.0f;
}
