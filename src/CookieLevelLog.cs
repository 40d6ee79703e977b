/*
 * Groups one puzzle's answer records with its id, number and the player's name.
 */
using System.Collections.Generic;

public class CookieLevelLog
{
  public CookieLevelLog()
  {
  }

  public string LevelId { get; set; }
  public int LevelNumber { get; set; }
  public string Username { get; set; }
  public List<CookieAnswerLog> CookieAnswerLogs { get; set; }
}
