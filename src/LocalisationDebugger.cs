/*
 * Adds a debug panel, shown in development builds only, with a toggle for the localisation mode
 * that appends '+' to localised text. While that mode is on, the panel also shows the current
 * culture, its currency symbol and that symbol's character code, and the current country.
 */
using UnityEngine;

public class LocalisationDebugger : SingletonBehaviour<LocalisationDebugger>
{
	void Start ()
	{	
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
	}

	public void DrawDebug()
	{
		if (!Debug.isDebugBuild)
		{
			return;
		}

		Localization.instance.LookingForUnlocalisedText = GUILayout.Toggle(Localization.instance.LookingForUnlocalisedText, "Append '+' to localised text");

		if ( Localization.instance.LookingForUnlocalisedText )
		{
			System.Globalization.CultureInfo cultureInfo = LocaleManager.CurrentCulture;
			GUILayout.Label("Current culture: "+cultureInfo.Name);
			GUILayout.Label("Currency symbol: "+cultureInfo.NumberFormat.CurrencySymbol);
			// The int cast prints the UTF-16 code of the symbol's first character, for example
			// 8364 for the euro sign, which tells apart symbols that look alike on screen.
			GUILayout.Label("Currency symbol code: "+ (int)cultureInfo.NumberFormat.CurrencySymbol[0]);

			GUILayout.Label("Current country: "+LocaleManager.CurrentCountry);
		}
	}
}
