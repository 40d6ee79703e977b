public static class DialogEnums
{
    /// <summary>A dialog's sound: none, or the index of its clip in StoryTeller.clips.</summary>
    public enum SFX { none, doorBell }
}
