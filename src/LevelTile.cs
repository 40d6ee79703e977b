/*
 * Drives one level-select tile: each property stores its value and at once pushes the matching
 * sprite, colour or text onto the assigned UI references, so those references must be set before
 * any property is assigned. The lock, present, story and wheel flags share one symbol image, so
 * whichever of them was set true last decides its sprite. On start the tile pops in from a fifth
 * of its scale. When the tile is not locked, LoadLevel records its level number with
 * LevelSelectManager and starts loading the scene for the selected mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelTile : MonoBehaviour
{
	public Text levelNumberText;
	public Image colorBackground;
	public Sprite normalBG;
	public Sprite completeBG;
	public Sprite inCompleteBG;
	public GameObject glow;
	public Image whiteBG;

	public Image symbol;
	public Sprite lockSymbol;
	public Sprite presentSymbol;
	public Sprite wheelSymbol;
	public Sprite storySymbol;

	bool _isLocked = false;
	public bool IsLocked
	{
		get
		{
			return _isLocked;
		}
		set
		{
			_isLocked = value;
			// Only a true value changes the display; setting false stores the flag but leaves the
			// symbol and the hidden number text as they were.
			if(_isLocked)
			{
				symbol.sprite = lockSymbol;
				symbol.gameObject.SetActive(true);
				levelNumberText.gameObject.SetActive(false);
			}
		}
	}

	bool _isPresent = false;
	public bool IsPresent
	{
		get
		{
			return _isPresent;
		}
		set
		{
			_isPresent = value;
			if(_isPresent)
			{
				symbol.sprite = presentSymbol;
				symbol.gameObject.SetActive(true);
				levelNumberText.gameObject.SetActive(false);
			}
		}
	}

	bool _isStory = false;
	public bool IsStory
	{
		get
		{
			return _isStory;
		}
		set
		{
			_isStory = value;
			if(_isStory)
			{
				symbol.sprite = storySymbol;
				symbol.gameObject.SetActive(true);
				levelNumberText.gameObject.SetActive(false);
			}
		}
	}

	bool _isWheel = false;
	public bool IsWheel
	{
		get
		{
			return _isWheel;
		}
		set
		{
			_isWheel = value;
			if(_isWheel)
			{
				symbol.sprite = wheelSymbol;
				symbol.gameObject.SetActive(true);
				levelNumberText.gameObject.SetActive(false);
			}
		}
	}

	bool _isCurrentLevel;
	public bool IsCurrentLevel
	{
		get
		{
			return _isCurrentLevel;
		}
		set
		{
			_isCurrentLevel = value;
			// As with the flag setters, false leaves the glow and the tint in place.
			if (_isCurrentLevel)
			{
				glow.SetActive (true);
				Color levelColor = new Color32 (58, 181, 202, 255);
				GetComponent<Image>().color = levelColor;
			}
		}
	}

	int _levelNumber = 0;
	public int LevelNumber
	{
		get
		{
			return _levelNumber;
		}
		set
		{
			_levelNumber = value;
			levelNumberText.text = _levelNumber.ToString ().faConvert();
		}
	}

	EnumHelpers.LevelState _levelState = EnumHelpers.LevelState.Normal;
	public EnumHelpers.LevelState LevelState
	{
		get
		{
			return _levelState;
		}
		set
		{
			_levelState = value;
			// Any state other than these three keeps the current background sprite.
			switch(_levelState)
			{
				case EnumHelpers.LevelState.Normal:
					colorBackground.sprite = normalBG;
					break;
				case EnumHelpers.LevelState.Complete:
					colorBackground.sprite = completeBG;
					break;
				case EnumHelpers.LevelState.InComplete:
					colorBackground.sprite = inCompleteBG;
					break;
			}
		}
	}

    public void Start()
    {
        Vector3 currentScale = transform.localScale;
        // Example: a scale of (1,1,1) starts at (0.2,0.2,0.2), and DOScale grows it back to
        // (1,1,1) over 0.4 seconds.
        Vector3 reducedScale = new Vector3(currentScale.x * 0.2f, currentScale.y * 0.2f, currentScale.z * 0.2f);

        transform.localScale = reducedScale;
        transform.DOScale(currentScale, 0.4f);
    }

	public void LoadLevel()
	{
		if (!IsLocked)
		{
			if(PlayerPrefs.GetString("tutorialstate", string.Empty) == "FinishedMenu")
				GameManager.instance.backToLevelSelect = true;

			// Stored before the load starts; any mode other than cookie or jelly falls through to
			// the Gameplay scene.
			LevelSelectManager.instance.selectedLevelNumber = _levelNumber;

			if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
				StartCoroutine(MainMenuScript.instance.LoadScene("CookieMode"));
			else if (LevelSelectManager.instance.selectedMode == EnumHelpers.GameplayModes.JellyMode)
				StartCoroutine(MainMenuScript.instance.LoadScene("JellyMode"));
			else
				StartCoroutine(MainMenuScript.instance.LoadScene("Gameplay"));
		}
	}
}
