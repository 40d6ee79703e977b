/*
 * Runs a six-slot prize wheel with weighted odds. CreatePrizeList fills the slots and labels, and
 * ShowWheel opens the wheel and starts the frame lights. RotateWheel rolls a prize, then tweens
 * the wheel into that prize's 60-degree sector. When the tween ends, ShowPrize credits the reward,
 * saves, waits two seconds and hides the wheel. isRotating blocks a second spin while one is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class WheelOfChance : MonoBehaviour
{
    public static WheelOfChance instance;

    public GameObject wheel;
    [HideInInspector] public bool isRotating = false;
    public Button rotateButton;
    public PrizeItem[] allPrizes = new PrizeItem[6];

    public List<Text> prizeText;

    public List<GameObject> frameLights;
    public GameObject wheelContainer;
    public List<GameObject> buttonBGs;

    public PrizeItem selectedPrize;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowWheel()
    {
        wheelContainer.SetActive(true);
        ResetWheel();
        StartCoroutine(AnimateFrameLights());
    }
    public void HideWheel()
    {
        wheelContainer.SetActive(false);
        StopAllCoroutines();
    }

    /// <summary>
    /// Chance holds cumulative thresholds in rising order, ending at 100, which RotateWheel relies
    /// on; all six slots must be filled before a spin.
    /// </summary>
    public void CreatePrizeList(int levelNumber)
    {
        allPrizes = new PrizeItem[6];
        allPrizes[0] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 25,
            Chance = 35
        };
        allPrizes[1] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Baghlava,
            Amount = 4,
            Chance = 55
        };
        allPrizes[2] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 70,
            Chance = 75
        };
        allPrizes[3] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Baghlava,
            Amount = 8,
            Chance = 85
        };
        allPrizes[4] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Coin,
            Amount = 250,
            Chance = 92
        };
        allPrizes[5] = new PrizeItem
        {
            PrizeType = EnumHelpers.PrizeTypes.Null,
            Amount = 0,
            Chance = 100
        };

        for (int i = 0; i < allPrizes.Length; i++)
        {
            // prizeText needs at least six entries; a zero amount shows a fixed word instead of a
            // number.
            prizeText[i].text = allPrizes[i].Amount == 0 ? "پوچ".faConvert() : allPrizes[i].Amount.ToString().faConvert();
        }
        ResetWheel();
    }

    int GetCurrentCeilChance()
    {
        List<PrizeItem> availablePrizes = allPrizes.Where(p => p != null).ToList(); // غیر خالی‌ها
        return availablePrizes.Sum(p => p.Chance);
    }

    public void ResetWheel()
    {
        // Undoes what RotateWheel changed: background opacity goes from 0.3 back to 1, the button
        // is re-enabled and the wheel returns to zero rotation.
        foreach (GameObject obj in buttonBGs)
        {
            obj.GetComponent<Image>().color = new Color(obj.GetComponent<Image>().color.r,
                obj.GetComponent<Image>().color.g,
                obj.GetComponent<Image>().color.b, 1);
        }
        rotateButton.interactable = true;
        wheel.transform.rotation = Quaternion.identity;
    }

    public void RotateWheel()
    {
        if (isRotating == false)
        {
            GameManager.instance.PlayWheelRotateClip();
            foreach (GameObject obj in buttonBGs)
            {
                obj.GetComponent<Image>().color = new Color(obj.GetComponent<Image>().color.r,
                    obj.GetComponent<Image>().color.g,
                    obj.GetComponent<Image>().color.b, 0.3f);
            }
            rotateButton.interactable = false;
            // Press effect: the button moves down 25, and only once that ends is its position read
            // again to move it back up, so it ends where it started.
            rotateButton.transform.DOLocalMoveY(rotateButton.transform.localPosition.y - 25, 0.2f).OnComplete(() =>
            {
                rotateButton.transform.DOLocalMoveY(rotateButton.transform.localPosition.y + 25, 0.2f);
            });

            isRotating = true;

            // The int overload excludes 100, so rnd is 1 to 99. The first slot with Chance >= rnd
            // wins; for example, rnd 40 picks slot 1. Slots get 35, 20, 20, 10, 7 and 7 chances
            // out of 99.
            int rnd = UnityEngine.Random.Range(1, 100);
            Debug.Log(rnd);
            selectedPrize = allPrizes.FirstOrDefault(p => p.Chance >= rnd);
            var index = allPrizes.IndexOf(p => p == selectedPrize);
            Debug.Log(index);
            // With int bounds the angle is a whole number from index*60 to index*60+58, for
            // example 60 to 118 for slot 1.
            float randomAngle = UnityEngine.Random.Range(index * 60, (index + 1) * 60 - 1);

            // Adds six full turns to the sector angle; after ResetWheel the last term is 0, so
            // randomAngle 100 gives 2260.
            float targetAngle = 360 * 5 + randomAngle + 360 - wheel.transform.rotation.z;


            Debug.Log("Random Angle: " + randomAngle);
            // میزان فاصله مجاز از خطوط جدایی‌کننده (7 درجه)
            float margin = 7f;

            // چک کردن فاصله زاویه نهایی از خطوط جدایی‌کننده
            float offset = targetAngle % 60;

            // As 2160 is a multiple of 60, offset is randomAngle mod 60. An angle within 7 of a
            // divider is pushed inward, staying in its sector: 2223 becomes 2227, 2277 becomes
            // 2273.
            if (offset < margin)
            {
                // اگر زاویه نزدیک به خط اول باشد، آن را جابجا می‌کنیم
                targetAngle += (margin - offset);
            }
            else if (60 - offset < margin)
            {
                // اگر زاویه نزدیک به خط بعدی باشد، آن را جابجا می‌کنیم
                targetAngle -= (margin - (60 - offset));
            }

            // FastBeyond360 keeps the full turns instead of the shortest path. The button stays
            // disabled after the spin until ResetWheel.
            wheel.transform.DORotate(new Vector3(0, 0, targetAngle), 5, RotateMode.FastBeyond360).SetEase(Ease.OutSine).OnComplete(()
                =>
            {
                isRotating = false;

                StartCoroutine(ShowPrize());
            });
        }
    }
    
    IEnumerator ShowPrize()
    {
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Null)
        {
            GameManager.instance.PlayFailClip();
        }
        else
        {
            ParticleScripts.instance.SimulateParticle(ParticleScripts.particleNames.fireworkOrange);
            GameManager.instance.PlayWheelWinClip();
        }
        // A coin or Baghlava prize raises both the popup's shown reward and the player's count;
        // the Null slot adds nothing, but the player is still saved.
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Coin)
        {
            LevelFinishPopup.instance.rewardCoin += selectedPrize.Amount;
            LevelFinishPopup.instance.addedCoin.text = "+" + LevelFinishPopup.instance.rewardCoin;
            GameManager.instance.player.CoinCount += selectedPrize.Amount;
        }
        else if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Baghlava)
        {
            LevelFinishPopup.instance.baghlavaReward += selectedPrize.Amount;
            LevelFinishPopup.instance.addedBaghlava.text = "+" + LevelFinishPopup.instance.baghlavaReward;
            GameManager.instance.player.BaghlavaCount += selectedPrize.Amount;
        }

        GameManager.instance.player.Save();
        GameManager.instance.SetUiElements();
        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Coin)
        {
            if (GameManager.instance.selectedMode == EnumHelpers.GameplayModes.CookieMode)
            {
                SharedCookieScripts.instance.EnableVideoButton(false);
            }
            else
            {
                GeneralGameplayScripts.instance.EnableVideoButton(false);
            }
        }
        yield return new WaitForSeconds(2);

        if (selectedPrize.PrizeType == EnumHelpers.PrizeTypes.Coin)
        {
            GameManager.instance.PlayGetCoinClip();
        }
        
        // HideWheel also stops the frame-light loop. A popup number that is a multiple of 20, such
        // as 40, shows the character's prize; any other number shows the character.
        selectedPrize = null;
        HideWheel();
        if (LevelFinishPopup.instance.number % 20 == 0)
        {
            LevelFinishPopup.instance.levelFinishCharacter.ShowPrize();
        }
        else
        {
            LevelFinishPopup.instance.levelFinishCharacter.ShowCharacter();
        }
    }
    
    public IEnumerator AnimateFrameLights()
    {
        // Lights go on one by one 0.6 s apart, go off 0.1 s apart, then pause 0.5 s. The container
        // is checked once per cycle.
        while (wheelContainer.activeSelf) // تا زمانی که چرخونه باز هست
        {
            foreach (GameObject frameLight in frameLights)
            {
                frameLight.SetActive(true);
                yield return new WaitForSeconds(0.6f);
            }
            foreach (GameObject frameLight in frameLights)
            {
                frameLight.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
