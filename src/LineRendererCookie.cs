using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Links the cookies the finger passes over into a word, draws the line through them and hands the word to the scene's gameplay script.
/// </summary>
public class LineRendererCookie : MonoBehaviour
{
    public static LineRendererCookie instance;
    public List<GameObject> pickedObjects = new List<GameObject>();
    public bool isDragStarted;
    public List<Vector3> archivedVertices = new List<Vector3>();
    public LineRenderer LineRenderer;
    bool isDragEnabled = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void EnableDrag()
    {
        isDragEnabled = true;
    }

    public void DisableDrag()
    {
        isDragEnabled = false;
    }

    public void StartDrag(GameObject cookie)
    {
        if (!isDragEnabled)
            return;
        isDragStarted = true;
        PickLetter(cookie);
    }

    /// <summary>
    /// Adds a cookie to the word once, extends the line to it and shows the word so far.
    /// </summary>
    public void PickLetter(GameObject cookie)
    {
        if (!isDragStarted || pickedObjects.Contains(cookie))
            return;
        GameManager.instance.PlayCookieChooseCookieClip();
        pickedObjects.Add(cookie);
        archivedVertices.Add(cookie.transform.position);
        LineRenderer.positionCount = archivedVertices.Count;
        LineRenderer.SetPosition(archivedVertices.Count - 1, cookie.transform.position);

        List<char> letters = pickedObjects.Select(o => o.GetComponent<CookieLetter>().Letter).ToList();
        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
            OnlineGameplayScripts.instance.UpdateCurrentWord(letters);
        else
            CookieGameplayScripts.instance.UpdateCurrentWord(letters);
    }

    /// <summary>
    /// The finger is lifted: the word is checked, then the drag is cleared.
    /// </summary>
    public void ReleaseDrag()
    {
        if (!isDragStarted)
            return;
        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
            OnlineGameplayScripts.instance.CheckForCorrectAnswer();
        else
            CookieGameplayScripts.instance.CheckForCorrectAnswer();
        ClearDrag();
    }

    /// <summary>
    /// The round is over: the drag in progress is dropped unchecked and no new one starts until EnableDrag.
    /// </summary>
    public void EndDrag()
    {
        DisableDrag();
        ClearDrag();
    }

    void ClearDrag()
    {
        isDragStarted = false;
        pickedObjects.Clear();
        archivedVertices.Clear();
        LineRenderer.Reset();
    }
}
