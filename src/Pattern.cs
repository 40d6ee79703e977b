namespace Assets.Scripts.Level_Scripts
{
    /// <summary>A donut layout of the hidden pattern packs.</summary>
    public class Pattern
    {
    }
}
