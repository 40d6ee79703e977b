using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Level_Scripts
{
    /// <summary>
    /// The cookie level being played: lays it out in the scene, moves on to the next one and records it finished.
    /// </summary>
    public class CookieLevelScript
    {
        public CookieLevel currentLevel;
        // Parallel lists: a word the grid accepts and its comma list of cells.
        public List<string> allAcceptableAnswers = new List<string>();
        public List<string> allAcceptableAnswersCellNumbers = new List<string>();
        // The completed-level list of the mode and language, as the caller chose it.
        List<string> completedLevelIds;

        public void LoadLevel(int index, List<CookieLevel> levels, List<string> completedIds)
        {
            currentLevel = levels[index];
            completedLevelIds = completedIds;
            allAcceptableAnswers = new List<string>(currentLevel.Answers);
            allAcceptableAnswersCellNumbers = new List<string>(currentLevel.AnswersCellNumbers);

            var gameplay = CookieGameplayScripts.instance;
            gameplay.playerCorrectAnswers.Clear();
            gameplay.playerDummyAnswers.Clear();
            gameplay.CreateCookieLog();
            gameplay.SetUiElements();

            TileManager.instance.CreateTiles(currentLevel);
            LetterContainer.instance.PlaceLetters(currentLevel);

            // The last level picks up where the player left it: its revealed cells, the words they make, its cup words.
            if (GameManager.instance.IsLastLevel(currentLevel.LevelNumber))
            {
                var saved = gameplay.GetSavedDiscovered();
                foreach (var tile in TileManager.instance.allTiles.Where(t => saved.Contains(t.CellNumber)))
                    tile.RevealLetter(false);
                for (int i = 0; i < allAcceptableAnswers.Count; i++)
                    if (allAcceptableAnswersCellNumbers[i].Split(',').All(c => saved.Contains(int.Parse(c))))
                        gameplay.playerCorrectAnswers.Add(allAcceptableAnswers[i]);
                CupDummyAnswer.instance.GetLastLevelDummyAnswers();
                // A level left before its finish popup opened finishes now.
                gameplay.CheckForLevelFinish();
            }

            StoryTeller.instance.CheckForStory(currentLevel.LevelNumber);
            TaplighManager.instance.loadAd();
        }

        public void LoadNextLevel(List<CookieLevel> levels, List<string> completedIds)
        {
            int next = levels.IndexOf(currentLevel) + 1;
            if (next < levels.Count)
                LoadLevel(next, levels, completedIds);
            else
                PopupManager.instance.ShowAllLevelsFinishedPanel();
        }

        public void FinishLevel(CookieLevel level)
        {
            completedLevelIds.Add(level.LevelId);
        }
    }
}
