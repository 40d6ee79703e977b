using System.Collections.Generic;

namespace Assets.Scripts.Level_Scripts
{
    /// <summary>A cookie (crossword) level; also the online mode's puzzle.</summary>
    public class CookieLevel
    {
        public string LevelId;
        public int LevelNumber;
        /// <summary>The grid's words.</summary>
        public List<string> Answers;
        /// <summary>Each answer's grid cells, parallel to Answers: "3,4,5".</summary>
        public List<string> AnswersCellNumbers;
        /// <summary>Answers that pay coins once.</summary>
        public List<string> KeyAnswers;
        /// <summary>Extra words: the cup in cookie mode, the answer set in online mode.</summary>
        public List<string> DummyAnswers;
    }
}
