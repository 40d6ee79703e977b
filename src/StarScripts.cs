/*
 * Counts stars for each mode and language from the player's completed-level lists, and adds them
 * up for a total. Seasons builds every threshold list as 20, 40, … 1000. Each language of each
 * mode therefore gives at most 50 stars, and the eight lists give at most 400.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>Stars: a star a season of 20 levels. Entry n-1 of a list is the completed count that earns star n.</summary>
public static class StarScripts
{
    /// <summary>
    /// Each field gets its own list from a separate Seasons call, so changing one list leaves the
    /// others as they are.
    /// </summary>
    public static List<int> Donut1LevelsToStar_Fa = Seasons(), Donut1LevelsToStar_En = Seasons();
    public static List<int> Donut2LevelsToStar_Fa = Seasons(), Donut2LevelsToStar_En = Seasons();
    public static List<int> BonzaLevelsToStar_Fa = Seasons(), BonzaLevelsToStar_En = Seasons();
    public static List<int> CookieLevelsToStar_Fa = Seasons(), CookieLevelsToStar_En = Seasons();

    static List<int> Seasons()
    {
        var list = new List<int>();
        for (int i = 1; i <= 50; i++)
            list.Add(i * 20);
        return list;
    }

    static int Stars(List<int> thresholds, List<string> completed)
    {
        // Counts how many thresholds are met, not the position of one. With 45 completed levels,
        // 20 and 40 are met, which gives 2 stars, so the list needs no sorting.
        return thresholds.Count(t => completed.Count >= t);
    }

    /// <summary>
    /// The player is read afresh on every call, so GameManager.instance and its player must be set
    /// before any star count runs.
    /// </summary>
    static Player P => GameManager.instance.player;

    public static int CalculateDonut_1_Fa_Stars() => Stars(Donut1LevelsToStar_Fa, P.DonutMode1FaCompletedLevels);
    public static int CalculateDonut_1_En_Stars() => Stars(Donut1LevelsToStar_En, P.DonutMode1EnCompletedLevels);
    public static int CalculateDonut_2_Fa_Stars() => Stars(Donut2LevelsToStar_Fa, P.DonutMode2FaCompletedLevels);
    public static int CalculateDonut_2_En_Stars() => Stars(Donut2LevelsToStar_En, P.DonutMode2EnCompletedLevels);
    public static int CalculateBonza_Fa_Stars() => Stars(BonzaLevelsToStar_Fa, P.BonzaModeFaCompletedLevels);
    public static int CalculateBonza_En_Stars() => Stars(BonzaLevelsToStar_En, P.BonzaModeEnCompletedLevels);
    public static int CalculateCookie_Fa_Stars() => Stars(CookieLevelsToStar_Fa, P.CookieModeFaCompletedLevels);
    public static int CalculateCookie_En_Stars() => Stars(CookieLevelsToStar_En, P.CookieModeEnCompletedLevels);

    public static int totalStars()
    {
        return CalculateDonut_1_Fa_Stars() + CalculateDonut_1_En_Stars() + CalculateDonut_2_Fa_Stars() + CalculateDonut_2_En_Stars()
            + CalculateBonza_Fa_Stars() + CalculateBonza_En_Stars() + CalculateCookie_Fa_Stars() + CalculateCookie_En_Stars();
    }
}
