using System.Collections.Generic;

namespace Assets.Scripts.Level_Scripts
{
    /// <summary>A donut or bonza level: its words and their meanings (Hints, parallel to Answers).</summary>
    public class GeneralLevel
    {
        public string LevelId;
        public int LevelNumber;
        public List<string> Answers;
        public List<string> Hints;
    }
}
