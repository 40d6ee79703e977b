// Stands in for Soomla Store's catalogue types (Soomla.Store): the assets interface, the items and their purchase types.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string Description;
        public string ItemId;

        /// <summary>
        /// The name is dropped here; Soomla's VirtualItem keeps it as Name.
        /// </summary>
        protected VirtualItem(string name, string description, string itemId)
        {
            Description = description;
            ItemId = itemId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;

        /// <summary>
        /// currencyItemId is dropped here; Soomla's pack keeps it to credit that currency when
        /// bought.
        /// </summary>
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
        }
    }

    public class VirtualCategory
    {
    }

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        internal string ProductId;
        internal double Price;

        /// <summary>
        /// Soomla keeps product id and price in a MarketItem; here they are bare internal fields.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }
}
