/*
 * Maps player gear types to shop item types and turns those into lowercase type ids; any other
 * gear type maps to Unknown.
 */
using System;

public static class OpenGraphShopItemTypeExtensions
{
	public static OpenGraphShopItemType ToOpenGraphShopItemType (this CustomisationPlayer.GearType gearType)
	{
		switch (gearType)
		{
		case CustomisationPlayer.GearType.Tattoos:
			return OpenGraphShopItemType.Tattoo;
		case CustomisationPlayer.GearType.Clothing:
			return OpenGraphShopItemType.Vest;
		}
		return OpenGraphShopItemType.Unknown;
	}
	
	public static string ToTypeId (this OpenGraphShopItemType type)
	{
		// Uses the enum name, e.g. Tattoo becomes "tattoo".
		return type.ToString ().ToLower ();
	}
}
