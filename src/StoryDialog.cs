/// <summary>One line of an episode: who says it, where, with which pose and sound.</summary>
public class StoryDialog
{
    public int LMR;
    public int Character;
    public int Pos;
    public string CharacterNameFa;
    public string Text;
    public DialogEnums.SFX SFX;
}
