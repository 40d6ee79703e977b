/*
 * Declares the store catalogue that the Soomla store reads through the IStoreAssets methods. It
 * holds one virtual currency with item id "Coin", no goods, no categories and seventeen coin
 * packs, each bought through the platform market. The packs are public static fields, so other
 * scripts can reach them by name. GetCurrencyPacks gathers them into one array in a fixed order:
 * regular, quick-shop, offer, then call-to-action packs. A pack field left out of that array is
 * not in the catalogue handed to the store.
 */
using Soomla.Store;

public class CurrencyScript : IStoreAssets
{
	/// <summary>
	/// see parent.
	/// </summary>
	public int GetVersion()
	{
		// A fixed constant for this asset set; nothing derives it from the lists below, so it
		// changes only when edited by hand.
		return 7;
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrency[] GetCurrencies()
	{
		// The only currency. Every pack passes "Coin" as its target currency id, which must match
		// this currency's third argument, so renaming it means editing all seventeen packs.
		return new VirtualCurrency[]{COIN_CURRENCY};
	}

	public VirtualGood[] GetGoods()
	{
		// An empty array rather than null, so callers see zero goods without a null check;
		// GetCategories does the same.
		return new VirtualGood[0];
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		// A new array is built on each call from the static fields, which are initialised before
		// any member of the class is first used, so no entry here is null.
		return new VirtualCurrencyPack[]{
                                        COIN_PACK_1,
                                        COIN_PACK_2,
                                        COIN_PACK_3,
                                        COIN_PACK_4,
                                        COIN_PACK_5,
                                        COIN_PACK_6,
                                        COIN_PACK_QuickShop_1,
                                        COIN_PACK_QuickShop_2,
                                        COIN_PACK_QuickShop_3,
                                        COIN_PACK_QuickShop_4,
                                        COIN_PACK_Offer_1,
                                        COIN_PACK_Offer_2,
                                        COIN_PACK_Offer_3,
                                        COIN_PACK_Offer_4,
                                        COIN_PACK_Offer_5,
                                        COIN_PACK_CTA_1,
                                        COIN_PACK_CTA_2
        };
	}

	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[0];
	}

	/** Static Final Members **/

	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coin",
		string.Empty,
		"Coin"
	);

    /// <summary>
    /// Arguments in order: the display name, the description slot (filled here with the market
    /// product id), the pack's own item id, the coins credited, the target currency id, and the
    /// market purchase with product id and price. 20000.0 for 500 coins works out to 40 per coin.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_1 = new VirtualCurrencyPack(
        "500 Coins",
        "dnt_coin_00500_00",
        "500_coins",
        500,
        "Coin",
        new PurchaseWithMarket("dnt_coin_00500_00", 20000.0));

    /// <summary>
    /// Price per coin falls as packs grow: 40000/1200 ≈ 33.3, then 25 for pack 3, about 23.5 for
    /// pack 4, 20 for pack 5 and about 17.1 for pack 6.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_2 = new VirtualCurrencyPack(
        "1200 Coins",
        "dnt_coin_01200_00",
        "1200_coins",
        1200,
        "Coin",
        new PurchaseWithMarket("dnt_coin_01200_00", 40000.0));

    public static VirtualCurrencyPack COIN_PACK_3 = new VirtualCurrencyPack(
        "4000 Coins",
        "dnt_coin_04000_00",
        "4000_coins",
        4000,
        "Coin",
        new PurchaseWithMarket("dnt_coin_04000_00", 100000.0));

    public static VirtualCurrencyPack COIN_PACK_4 = new VirtualCurrencyPack(
        "8500 Coins",
        "dnt_coin_08500_00",
        "8500_coins",
        8500,
        "Coin",
        new PurchaseWithMarket("dnt_coin_08500_00", 200000.0));

    public static VirtualCurrencyPack COIN_PACK_5 = new VirtualCurrencyPack(
        "20000 Coins",
        "dnt_coin_20000_00",
        "20000_coins",
        20000,
        "Coin",
        new PurchaseWithMarket("dnt_coin_20000_00", 400000.0));
    
    public static VirtualCurrencyPack COIN_PACK_6 = new VirtualCurrencyPack(
        "35000 Coins",
        "dnt_coin_35000_00",
        "35000_coins",
        35000,
        "Coin",
        new PurchaseWithMarket("dnt_coin_35000_00", 600000.0));
    
    /// <summary>
    /// Quick-shop packs credit the same currency but carry their own item ids ending in "_qs" and
    /// their own product ids. They are separate catalogue entries even where amount and price equal
    /// a regular pack, as this one does pack 1.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_QuickShop_1 = new VirtualCurrencyPack(
        "500 Coins",
        "dnt_qs_00500_00",
        "500_coins_qs",
        500,
        "Coin",
        new PurchaseWithMarket("dnt_qs_00500_00", 20000.0));

    public static VirtualCurrencyPack COIN_PACK_QuickShop_2 = new VirtualCurrencyPack(
        "1000 Coins",
        "dnt_qs_01000_00",
        "1000_coins_qs",
        1000,
        "Coin",
        new PurchaseWithMarket("dnt_qs_01000_00", 10000.0));

    public static VirtualCurrencyPack COIN_PACK_QuickShop_3 = new VirtualCurrencyPack(
        "4000 Coins",
        "dnt_qs_04000_00",
        "4000_coins_qs",
        4000,
        "Coin",
        new PurchaseWithMarket("dnt_qs_04000_00", 100000.0));

    /// <summary>
    /// QuickShopScript buys this pack by the item id "1550_coins_qs" when no offer is active, so
    /// that string and this one must stay identical.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_QuickShop_4 = new VirtualCurrencyPack(
        "1550 Coins",
        "dnt_qs_01500_00",
        "1550_coins_qs",
        1550,
        "Coin",
        new PurchaseWithMarket("dnt_qs_01500_00", 50000.0));
    ///  offers
    
    public static VirtualCurrencyPack COIN_PACK_Offer_1 = new VirtualCurrencyPack(
        "1000 Coins",
        "dnt_sp2v_01000_25",
        "1000_coins_off_30",
        1000,
        "Coin",
        new PurchaseWithMarket("dnt_sp2v_01000_25", 25000.0));

    /// <summary>
    /// Offer prices per coin fall from 25 (1000 for 25000.0) through 20, about 16.7 and 14 to 10
    /// for the 20000-coin offer.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_Offer_2 = new VirtualCurrencyPack(
        "2000 Coins",
        "dnt_sp2v_02000_40",
        "2000_coins_off_35",
        2000,
        "Coin",
        new PurchaseWithMarket("dnt_sp2v_02000_40", 40000.0));

    public static VirtualCurrencyPack COIN_PACK_Offer_3 = new VirtualCurrencyPack(
        "3000 Coins",
        "dnt_sp2v_03000_50",
        "3000_coins_off_40",
        3000,
        "Coin",
        new PurchaseWithMarket("dnt_sp2v_03000_50", 50000.0));

    public static VirtualCurrencyPack COIN_PACK_Offer_4 = new VirtualCurrencyPack(
        "5000 Coins",
        "dnt_sp2v_05000_70",
        "5000_coins_off_45",
        5000,
        "Coin",
        new PurchaseWithMarket("dnt_sp2v_05000_70", 70000.0));

    public static VirtualCurrencyPack COIN_PACK_Offer_5 = new VirtualCurrencyPack(
        "20000 Coins",
        "dnt_sp2v_20000_00",
        "20000_coins_off_60",
        20000,
        "Coin",
        new PurchaseWithMarket("dnt_sp2v_20000_00", 200000.0));

    ///  CTA

    public static VirtualCurrencyPack COIN_PACK_CTA_1 = new VirtualCurrencyPack(
        "1000 Coins",
        "dnt_fweek_01000_01",
        "1000_coins_cta",
        1000,
        "Coin",
        new PurchaseWithMarket("dnt_fweek_01000_01", 10000.0));

    /// <summary>
    /// Both call-to-action packs cost 10 per coin: 10000.0 for 1000 and 40000.0 for 4000.
    /// </summary>
    public static VirtualCurrencyPack COIN_PACK_CTA_2 = new VirtualCurrencyPack(
        "4000 Coins",
        "dnt_fweek_04000_04",
        "4000_coins_cta",
        4000,
        "Coin",
        new PurchaseWithMarket("dnt_fweek_04000_04", 40000.0));
}
