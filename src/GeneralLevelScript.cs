using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Level_Scripts
{
    /// <summary>The donut or bonza level being played: loads it, moves on to the next one and records it finished.</summary>
    public class GeneralLevelScript
    {
        public GeneralLevel currentLevel;
        // The completed-level list of the mode and language, as the caller chose it.
        List<string> completedLevelIds;

        public void LoadLevel(int index, List<GeneralLevel> levels, List<string> completedIds)
        {
            currentLevel = levels[index];
            completedLevelIds = completedIds;

            // The letters that make every answer: each as often as one answer needs it.
            var letters = GeneralGameplayScripts.instance.charList;
            letters.Clear();
            foreach (string answer in currentLevel.Answers)
                foreach (var letter in answer.GroupBy(c => c))
                    for (int i = letters.Count(c => c == letter.Key); i < letter.Count(); i++)
                        letters.Add(letter.Key);

            StoryTeller.instance.CheckForStory(currentLevel.LevelNumber);
            TaplighManager.instance.loadAd();
        }

        /// <summary>Loads the level after the current one; false, with the all-levels-finished panel, when none is left.</summary>
        public bool LoadNextLevel(List<GeneralLevel> levels, List<string> completedIds)
        {
            int next = levels.IndexOf(currentLevel) + 1;
            if (next >= levels.Count)
            {
                PopupManager.instance.ShowAllLevelsFinishedPanel();
                return false;
            }
            LoadLevel(next, levels, completedIds);
            return true;
        }

        public void FinishLevel(GeneralLevel level)
        {
            completedLevelIds.Add(level.LevelId);
        }
    }
}
