/// <summary>
/// Records one submitted word, its time as text and whether it scored.
/// </summary>
public class CookieAnswerLog
{
  public CookieAnswerLog()
  {
  }

  public string UserAnswer { get; set; }
  public string AnswerTime { get; set; }
  public bool IsCorrect { get; set; }
}
