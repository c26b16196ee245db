/*
 * Abstract base for shop entries, with an ID, coin and gold prices, discounts, a tag, and
 * price-refresh and apply hooks.
 */
using UnityEngine;

namespace MelmeLix
{
    public abstract class _ShopItem
    {
        public string SwrveID;
        public int CoinPrice;
        public int GoldPrice;
        public int Discounts;
        public Zaldenex_ShopTags ShopTag;

        public abstract void refurshprice();
        public abstract void ApplyShopItem(string swriveID);

    }
}
