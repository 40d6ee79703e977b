using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cookie level's grid: one CookieTile a cell that the answers use.
/// </summary>
public class TileManager : MonoBehaviour
{
    public static TileManager instance;
    public List<CookieTile> allTiles = new List<CookieTile>();
    public List<CookieTile> sortedCookieTiles = new List<CookieTile>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Replaces the tiles with the level's: each cell holds the letter its answers put there; a cell of a key answer is a key letter.
    /// </summary>
    public void CreateTiles(CookieLevel level)
    {
        foreach (var old in allTiles)
            Destroy(old.gameObject);
        allTiles = new List<CookieTile>();

        for (int i = 0; i < level.Answers.Count; i++)
        {
            string[] cells = level.AnswersCellNumbers[i].Split(',');
            for (int j = 0; j < cells.Length; j++)
            {
                int cell = int.Parse(cells[j]);
                var tile = allTiles.FirstOrDefault(t => t.CellNumber == cell);
                if (tile == null)
                {
                    var go = new GameObject("CookieTile " + cell);
                    go.AddComponent<Text>();
                    tile = go.AddComponent<CookieTile>();
                    go.transform.SetParent(transform);
                    tile.CellNumber = cell;
                    tile.Letter = level.Answers[i][j];
                    allTiles.Add(tile);
                }
                tile.IsKeyLetter |= level.KeyAnswers.Contains(level.Answers[i]);
            }
        }

        sortedCookieTiles = allTiles.OrderBy(t => t.CellNumber).ToList();
    }
}
