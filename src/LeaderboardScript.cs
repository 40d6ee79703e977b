using UnityEngine;
using UnityEngine.UI;

/// <summary>The leaderboard tab: the player's row, name and stars.</summary>
public class LeaderboardScript : MonoBehaviour
{
    public static LeaderboardScript instance;

    public Text playerNameText;
    public Text playerStarsText;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // A player who signed up before has a row from the start.
        if (!string.IsNullOrEmpty(GameManager.instance.player.UserId))
            PopulateLeaderboard();
    }

    public void PopulateLeaderboard()
    {
        playerNameText.text = GameManager.instance.player.UserName.faConvert();
        playerStarsText.text = StarScripts.totalStars().ToString();
    }
}
