namespace Assets.Scripts.Level_Scripts
{
    /// <summary>A jelly mode level (the mode is never reached).</summary>
    public class JellyLevel
    {
    }
}
