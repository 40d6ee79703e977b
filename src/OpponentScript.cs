/*
 * Simulates a computer opponent in a timed online round. Update advances a timer while the game is
 * not paused. FixedUpdate checks the timer against fractions of a 120-second round and moves the
 * opponent to an easier setting when it leads the player by enough. It also starts at most one
 * CalculateOpponentAction coroutine at a time. That coroutine waits a random delay, then by chance
 * takes a random answer the opponent has not yet found and adds its score to the shared game
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;


public class OpponentScript : MonoBehaviour
{

    public static OpponentScript instance;

    public int opponentIndex;


    /// <summary>
    /// Each setting holds the minimum and maximum delay in seconds before a try, then the chance
    /// that the try scores; medium waits 2 to 4 seconds and scores 80% of the time.
    /// </summary>
    public List<float> mediumOp = new List<float>
    {
            2, 4, 0.8f
    };

    public List<float> easyOp = new List<float>
    {
            2, 4, 0.4f
    };

    public List<float> easiestOp = new List<float>
    {
            2, 4, 0.2f
    };

    public List<float> supereasyOp = new List<float>
    {
            2, 4, 0.1f
    };

    [HideInInspector]public float timer;

    private float totalTime = 120f;

    /// <summary>
    /// Each flag marks its checkpoint as done so that its test runs only once.
    /// </summary>
    [HideInInspector]   public bool firstIntervalOp, secondIntervalOp, thirdIntervalOp, forthIntervalOp;

    [HideInInspector]   private List<float> opponentParams = new List<float>();

    [HideInInspector]   public bool isCalculating;

    [HideInInspector]   public List<string> opponentAnswers = new List<string>();


    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (!OnlineGameplayScripts.instance.isPause)
        {
            timer += Time.deltaTime;
        }
    }

    public void FixedUpdate()
    {
        // Checkpoints fall at 90, 45 and 15 seconds, and the else-chain handles just one per tick,
        // latest first. For example, at 15 s with the player on 100 and the opponent on 150, 100 ×
        // 1.4 = 140 ≤ 150, so opponentIndex goes up by one.
        if (timer > (3f * totalTime) / 4f && !forthIntervalOp)
        {
            forthIntervalOp = true;
            if ((OnlineGameplayScripts.instance.playerScore * 1.15) <= OnlineGameplayScripts.instance.opponentScore)
            {
                opponentIndex++;
            }
        }
        else if (timer > totalTime * 3 / 8 && !thirdIntervalOp)
        {
            {
                thirdIntervalOp = true;
                if (OnlineGameplayScripts.instance.playerScore * 1.2 <= OnlineGameplayScripts.instance.opponentScore)
                {
                    opponentIndex++;
                }
            }
        }
        else if (timer > totalTime * 1 / 8 && !secondIntervalOp)
        {
            {
                secondIntervalOp = true;
                if (OnlineGameplayScripts.instance.playerScore * 1.4 <= OnlineGameplayScripts.instance.opponentScore)
                {
                    opponentIndex++;
                }
            }
        }
        else if (!firstIntervalOp)
        {
            {
                // The first interval only sets its flag and never changes the difficulty.
                firstIntervalOp = true;
            }
        }

        // Re-read every tick, so a difficulty change takes effect at the next try.
        opponentParams = GetOpponent(opponentIndex);

        // isCalculating keeps a second coroutine from starting while one is still waiting.
        if (!isCalculating && opponentAnswers.Count < OnlineGameplayScripts.instance.totalAnswerCount && timer <= totalTime && !OnlineGameplayScripts.instance.isPause)
        {
            isCalculating = true;
            StartCoroutine(CalculateOpponentAction());
        }
    }

    /// <summary>
    /// Every index above 2 falls to the last setting, so further steps past three stop changing the
    /// difficulty.
    /// </summary>
    private List<float> GetOpponent(int index)
    {
        if (index == 0)
        {
            return mediumOp;
        }
        else if (index == 1)
        {
            return easyOp;
        }
        else if (index == 2)
        {
            return easiestOp;
        }
        else
        {
            return supereasyOp;
        }
    }

    private IEnumerator CalculateOpponentAction()
    {
        List<string> remainingAnswers = OnlineGameplayScripts.instance.allAnswers.Where(a => !opponentAnswers.Contains(a)).ToList();
        if (remainingAnswers != null && remainingAnswers.Count>0)
        {
            float randTime = Random.Range(opponentParams[0], opponentParams[1]);
            Debug.Log("Random Time: " + randTime);
            // The coroutine yields here and opponentParams may be replaced meanwhile, so the
            // chance below comes from the setting in force after the wait.
            yield return new WaitForSeconds(randTime);
            if (!OnlineGameplayScripts.instance.isPause)
            {
                float rand = Random.Range(0f, 1f);
                Debug.Log("Score Chance: " + opponentParams[2]);
                // Pause and the time limit are checked again because both can change during the
                // wait.
                if (rand < opponentParams[2] && timer <= totalTime && !OnlineGameplayScripts.instance.isPause)
                {
                    int randomIndex = Random.Range(0, remainingAnswers.Count);
                    string randomAnswer = remainingAnswers[randomIndex];
                    opponentAnswers.Add(randomAnswer);
                    OnlineGameplayScripts.instance.opponentScore += OnlineGameplayScripts.instance.CalculateScore(randomAnswer);
                    OnlineGameplayScripts.instance.opponentScoreText.text = (OnlineGameplayScripts.instance.opponentScore).ToString();
                    StartCoroutine(OnlineGameplayScripts.instance.UpdateScoreBar());
                }
            }
            // Cleared after a try, hit or miss, so FixedUpdate can start the next one.
            isCalculating = false;
        }
    }



}
