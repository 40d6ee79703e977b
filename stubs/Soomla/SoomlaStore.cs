// Stands in for Soomla Store's billing (Soomla.Store): the catalogue, the purchase call and the store events.
// No market is here: a purchase answers unpaid unless a test sets SoomlaStore.MarketAnswersPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        /// <summary>False: the market answers every purchase unpaid. Only a test's own call may set it true (paid).</summary>
        public static bool MarketAnswersPaid = false;

        public static void Initialize(IStoreAssets assets)
        {
            foreach (var item in assets.GetCurrencies()) StoreInfo.items[item.ItemId] = item;
            foreach (var item in assets.GetGoods()) StoreInfo.items[item.ItemId] = item;
            foreach (var item in assets.GetCurrencyPacks()) StoreInfo.items[item.ItemId] = item;
            Debug.Log("Soomla: store initialized with " + StoreInfo.items.Count + " items, version " + assets.GetVersion());
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInfo
    {
        internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        public static VirtualItem GetItemByItemId(string itemId)
        {
            if (!items.TryGetValue(itemId, out var item))
                throw new Exception("Virtual item was not found: " + itemId);
            return item;
        }
    }

    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            var item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
            var market = (PurchaseWithMarket)item.PurchaseType;
            if (SoomlaStore.MarketAnswersPaid)
            {
                string token = Guid.NewGuid().ToString();
                Debug.Log("Soomla: market purchase of " + market.ProductId + " (" + market.Price + "): paid, token " + token);
                StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string> { { "token", token } });
            }
            else
            {
                Debug.Log("Soomla: market purchase of " + market.ProductId + " (" + market.Price + "): not paid");
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
            }
        }
    }

    /// <summary>The store's events, raised synchronously inside the call that causes them.</summary>
    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        /// <summary>Item, developer payload, extra info: the purchase token is extra["token"].</summary>
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
    }
}
