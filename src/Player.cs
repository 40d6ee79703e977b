/*
 * Holds each mode's language, its completed level ids per language, unlock flags, counts and
 * account fields, all saved as one JSON string under the key "player". Load returns the stored
 * Player, or on first run makes one stamped with the current time and saves it at once. A change
 * to the fields is kept only when Save is called.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

/// <summary>The player's progress, coins and account, kept as JSON in ObscuredPrefs.</summary>
public class Player
{
    public EnumHelpers.Lang DonutMode1Lang, DonutMode2Lang, BonzaModeLang, CookieModeLang;

    public List<string> DonutMode1FaCompletedLevels = new List<string>();
    public List<string> DonutMode1EnCompletedLevels = new List<string>();
    public List<string> DonutMode2FaCompletedLevels = new List<string>();
    public List<string> DonutMode2EnCompletedLevels = new List<string>();
    public List<string> BonzaModeFaCompletedLevels = new List<string>();
    public List<string> BonzaModeEnCompletedLevels = new List<string>();
    public List<string> CookieModeFaCompletedLevels = new List<string>();
    public List<string> CookieModeEnCompletedLevels = new List<string>();

    public bool isDonut1_Fa_Unlocked, isDonut1_En_Unlocked, isDonut2_Fa_Unlocked, isDonut2_En_Unlocked;
    public bool isBonza_Fa_Unlocked, isBonza_En_Unlocked, isCookie_Fa_Unlocked, isCookie_En_Unlocked;

    public int CoinCount, StarCount, BaghlavaCount;
    public string UserName, Password, UserId;
    public DateTime RegistrationDate;

    const string Key = "player";

    public static Player Load()
    {
        var json = ObscuredPrefs.GetString(Key);
        if (!string.IsNullOrEmpty(json))
            return JsonConvert.DeserializeObject<Player>(json);
        // With nothing stored, the new player is written straight away, so later loads read back
        // this same registration date instead of stamping a new one.
        var player = new Player { RegistrationDate = DateTime.Now };
        player.Save();
        return player;
    }

    public void Save()
    {
        ObscuredPrefs.SetString(Key, JsonConvert.SerializeObject(this));
    }
}
