using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

/// <summary>Extra player data kept in ObscuredPrefs "playerExtra" (a new one when none is stored).</summary>
public class PlayerExtra
{
    public static PlayerExtra Load()
    {
        var json = ObscuredPrefs.GetString("playerExtra");
        return string.IsNullOrEmpty(json) ? new PlayerExtra() : JsonConvert.DeserializeObject<PlayerExtra>(json);
    }
}
