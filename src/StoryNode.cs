using System.Collections.Generic;

/// <summary>One story episode, shown on its level (Resources Levels/StoryJson).</summary>
public class StoryNode
{
    public int EpisodeNumber;
    public string Title;
    public string Place;
    public string Time;
    public List<StoryDialog> Dialogs;
}
