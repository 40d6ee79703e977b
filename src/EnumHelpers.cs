/// <summary>
/// Shared enums for language, gameplay mode, shop kind, level tile state, prize kind and message
/// result.
/// </summary>
public static class EnumHelpers
{
    public enum Lang { Fa, En }
    public enum GameplayModes { DonutMode_1, DonutMode_2, BonzaMode, CookieMode, JellyMode }
    public enum ShopTypes { MainMenuShop, CallToActionShop }
    /// <summary>
    /// Level select marks cookie levels InComplete until all their key answers are found.
    /// </summary>
    public enum LevelState { Normal, Complete, InComplete }
    public enum PrizeTypes { Coin, Baghlava, Null }
    public enum MessageType { Successful, DuplicateUserName }
}
