// Stands in for the PopTheOffer SDK (offers UI and terms dialog). Nothing is shown here: calls are logged,
// and no terms callback is ever sent.
using UnityEngine;

public static class PopTheOfferSDK
{
	public enum OffersInterfaceOrientationMask { OffersInterfaceOrientationMaskLandscapeAll }
	public enum OffersUIUpdateMethod { Timer }
	public enum OffersCornerToDisplayFrom { BottomLeft }

	public static void initialiseOffersSession(string appKey, OffersInterfaceOrientationMask mask, string store) { Debug.Log("PopTheOfferSDK stand-in: session " + store); }
	public static void setOffersUpdateMethod(OffersUIUpdateMethod method) { }
	public static void activateOffersUI(OffersCornerToDisplayFrom corner) { Debug.Log("PopTheOfferSDK stand-in: offers UI"); }
	public static void deactivateOffersUI() { }
	public static void closeOffersSession() { }
}

public static class PopTheOfferTerms
{
	public static void showTermsUI() { Debug.Log("PopTheOfferTerms stand-in: terms UI"); }
	public static void closeTermsSession() { }
}
