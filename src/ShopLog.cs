/*
 * Describes one coin purchase. Load reads the list stored under "shopLogs", or gives an empty list
 * when nothing is stored. Save overwrites that key with GameManager.instance.shopLogs, so that
 * list must still hold the loaded entries, or they are lost.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

/// <summary>One coin purchase; the list of them is kept as JSON in ObscuredPrefs.</summary>
public class ShopLog
{
    public string UserId;
    public float Version;
    public string PackageId;
    public DateTime PurchaseDate;
    public string PurchaseToken;

    const string Key = "shopLogs";

    public static List<ShopLog> Load()
    {
        var json = ObscuredPrefs.GetString(Key);
        return string.IsNullOrEmpty(json) ? new List<ShopLog>() : JsonConvert.DeserializeObject<List<ShopLog>>(json);
    }

    public static void Save()
    {
        ObscuredPrefs.SetString(Key, JsonConvert.SerializeObject(GameManager.instance.shopLogs));
    }
}
