// The host's part of the Unity player: it builds each scene the scripts load, as its scene file
// would: one object a script, named after the script, with the components that its scripts fetch
// on it, the references that scripts share wired to the same object, blank placeholders for the
// rest, and the panels that scripts open starting inactive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Dictionary<string, Type[]> scripts = new Dictionary<string, Type[]>
    {
        ["Splash"] = new[] { typeof(SplashScript), typeof(GameManager), typeof(ShopScript) },
        ["MainMenu"] = new[] { typeof(MainMenuScript), typeof(ModeSelectScripts), typeof(LockScript), typeof(LevelSelectManager), typeof(ShopProducts),
            typeof(QuickShopScript), typeof(OfferScript), typeof(SpiderScript), typeof(SignupPopup), typeof(LeaderboardScript), typeof(SorryPopup),
            typeof(SwipeMenuScript), typeof(TutorialScript), typeof(CoinBoxScript), typeof(Avatar), typeof(LoadingScript) },
        ["Gameplay"] = new[] { typeof(GeneralGameplayScripts), typeof(DonutGameplayScripts), typeof(FrameZoom), typeof(StageManager), typeof(HintScript), typeof(ParticleScripts),
            typeof(LevelFinishPopup), typeof(LevelFinishCharacter), typeof(WheelOfChance), typeof(StoryTeller), typeof(TaplighManager), typeof(PopupManager),
            typeof(TutorialScript), typeof(CoinBoxScript), typeof(QuickShopScript), typeof(SorryPopup) },
        ["CookieMode"] = new[] { typeof(CookieGameplayScripts), typeof(CookieHelpScript), typeof(CupDummyAnswer), typeof(TileManager), typeof(LetterContainer),
            typeof(LineRendererCookie), typeof(BravoScript), typeof(SharedCookieScripts), typeof(ParticleScripts), typeof(LevelFinishPopup),
            typeof(LevelFinishCharacter), typeof(WheelOfChance), typeof(StoryTeller), typeof(TaplighManager), typeof(PopupManager), typeof(TutorialScript),
            typeof(CoinBoxScript), typeof(QuickShopScript), typeof(SorryPopup) },
        ["OnlineGameplay"] = new[] { typeof(OnlineGameplayScripts), typeof(OnlineHelpScript), typeof(OpponentScript),
            typeof(TimerScript), typeof(LetterContainer), typeof(LineRendererCookie) },
    };

    /// <summary>Components that a script fetches with GetComponent on its own object or on a reference's (a list's items: "Script.field").</summary>
    static readonly Dictionary<string, Type[]> components = new Dictionary<string, Type[]>
    {
        ["GameManager"] = new[] { typeof(AudioSource) },
        ["SpiderScript"] = new[] { typeof(Button) },
        ["TimerScript"] = new[] { typeof(Text) },
        ["CupDummyAnswer"] = new[] { typeof(Image) },
        ["SplashScript.transparentBG"] = new[] { typeof(Image) },
        ["MainMenuScript.soundButton"] = new[] { typeof(Image) },
        ["StoryTeller"] = new[] { typeof(AudioSource) },
        ["StoryTeller.titleText"] = new[] { typeof(TextFade) },
        ["StoryTeller.placeText"] = new[] { typeof(TextFade) },
        ["StoryTeller.timeText"] = new[] { typeof(TextFade) },
        ["OnlineGameplayScripts.playerScoreBar"] = new[] { typeof(Image) },
        ["StageManager.donutCharacter"] = new[] { typeof(SpriteRenderer) },
        ["StageManager.donutBlinkCharacter"] = new[] { typeof(SpriteRenderer) },
        ["StageManager.bonzaCharacter"] = new[] { typeof(SpriteRenderer) },
        ["StageManager.bonzaBlinkCharacter"] = new[] { typeof(SpriteRenderer) },
        ["StageManager.HappyCharacterFace"] = new[] { typeof(SpriteRenderer) },
        ["WheelOfChance.buttonBGs"] = new[] { typeof(Image) },
    };

    /// <summary>References that scripts share: "Script.field" is the object of that name (or its component of the field's type).</summary>
    static readonly Dictionary<string, string> wires = new Dictionary<string, string>
    {
        ["MainMenuScript.modeSelect"] = "ModeSelectScripts",
        ["MainMenuScript.levelSelectPanel"] = "LevelSelectManager",
        ["MainMenuScript.SignupPopup"] = "SignupPopup",
        ["CookieGameplayScripts.levelfinishPanel"] = "LevelFinishPopup",
        ["LevelFinishPopup.levelFinishCharacter"] = "LevelFinishCharacter",
        ["GeneralGameplayScripts.donutGameplay"] = "DonutGameplayScripts",
    };

    /// <summary>Values that the scene file sets on a script's fields.</summary>
    static readonly Dictionary<string, object> values = new Dictionary<string, object>
    {
        ["MainMenuScript.leaderboardTabPosition"] = new Vector3(-6, 0, -10),
        ["MainMenuScript.homeTabPosition"] = new Vector3(0, 0, -10),
        ["MainMenuScript.shopTabPosition"] = new Vector3(6, 0, -10),
    };

    /// <summary>Objects that hold a row of children (a star box's stars).</summary>
    static readonly Dictionary<string, int> rows = new Dictionary<string, int>
    {
        ["MainMenuScript.starBox_Donut_1"] = 5, ["MainMenuScript.starBox_Donut_2"] = 5,
        ["MainMenuScript.starBox_Bonza"] = 5, ["MainMenuScript.starBox_Cookie"] = 5,
    };

    /// <summary>Objects that the scripts open with SetActive(true).</summary>
    static readonly string[] inactive =
    {
        "ModeSelectScripts", "LevelSelectManager", "SignupPopup", "SpiderScript", "LevelFinishPopup", "LevelFinishCharacter",
        "MainMenuScript.loadingPanel", "MainMenuScript.notEnoughStarsPanel", "MainMenuScript.callToActionShop", "MainMenuScript.shopButtonGlowMask",
        "QuickShopScript.quickShopFirstTimePanel", "QuickShopScript.quickShopNormalPanel", "SpiderScript.spiderPanel", "SpiderScript.prize",
        "SignupPopup.warningText", "PopupManager.allLevelsFinishedPanel", "FrameZoom.ZoomedFrame", "FrameZoom.transparentPanel",
        "LevelFinishPopup.seasonFinishText", "StoryTeller.storyContainers", "StoryTeller.bubble", "StoryTeller.skipButton",
        "WheelOfChance.wheelContainer", "OnlineHelpScript.answerCountText",
        "TimerScript.finishPopup", "CupDummyAnswer.coinContainer", "DonutGameplayScripts", "GeneralGameplayScripts.videoButton",
        "LevelFinishCharacter.prize", "SorryPopup.popup", "TutorialScript.hintHand", "OfferScript.offerFigure",
        "SharedCookieScripts.videoButton",
    };

    /// <summary>Starts the game as the player does: the first scene, Splash, and each scene the scripts load after it.</summary>
    public static void Start()
    {
        Engine.SceneBuilder = Build;
        Engine.Open("Splash");
    }

    public static void Build(string scene)
    {
        if (!scripts.TryGetValue(scene, out var types))
        {
            Debug.Log($"Host: no scene {scene} in this build");
            return;
        }
        Engine.Build(() =>
        {
            new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            var made = new List<MonoBehaviour>();
            foreach (var type in types)
            {
                var go = new GameObject(type.Name);
                foreach (var c in components.GetValueOrDefault(type.Name, Type.EmptyTypes)) go.AddComponent(c);
                made.Add((MonoBehaviour)go.AddComponent(type));
            }
            foreach (var wire in wires) Wire(made, wire.Key, wire.Value);
            foreach (var m in made) Engine.FillPlaceholders(m);
            foreach (var go in Engine.Objects.ToList())
                foreach (var c in components.GetValueOrDefault(go.name.Split(' ')[0], Type.EmptyTypes))
                    if (go.name.Contains('.') && go.GetComponent(c) == null) go.AddComponent(c);
            foreach (var value in values)
            {
                var parts = value.Key.Split('.');
                var script = made.FirstOrDefault(m => m.GetType().Name == parts[0]);
                script?.GetType().GetField(parts[1]).SetValue(script, value.Value);
            }
            foreach (var row in rows)
                for (int i = 0; i < row.Value && Find(row.Key) is GameObject parent; i++) new GameObject($"{row.Key} {i}").transform.SetParent(parent.transform);
            foreach (var name in inactive) Find(name)?.SetActive(false);
            if (scene == "Splash")
            {
                var manager = made.OfType<GameManager>().First();
                typeof(GameManager).GetField("levelStringText").SetValue(manager, Resources.Load<TextAsset>("levelStringText"));
            }
            if (scene == "Gameplay")
            {
                // A meaning box shows its hint in a Text; the stages are day ones and night ones, told apart by name.
                foreach (var box in made.OfType<DonutGameplayScripts>().First().meaningBoxes) box.gameObject.AddComponent<Text>();
                foreach (var stage in made.OfType<StageManager>().First().stagePrefabs.Skip(5)) stage.name += " night";
            }
            if (scene == "OnlineGameplay")
            {
                // The finish popup holds its score text; the scores start at 0 and the bar even.
                var timer = made.OfType<TimerScript>().First();
                timer.finishPopupText.transform.SetParent(timer.finishPopup.transform);
                var online = made.OfType<OnlineGameplayScripts>().First();
                online.playerScoreText.text = online.opponentScoreText.text = "0";
                online.playerScoreBar.GetComponent<Image>().fillAmount = 0.5f;
            }
        });
    }

    static void Wire(List<MonoBehaviour> made, string key, string value)
    {
        var parts = key.Split('.');
        var script = made.FirstOrDefault(m => m.GetType().Name == parts[0]);
        var field = script?.GetType().GetField(parts[1]);
        var target = Find(value);
        if (field != null && target != null)
            field.SetValue(script, field.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(field.FieldType));
    }

    /// <summary>The live object of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
}
