using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Level_Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does, on fresh PlayerPrefs, and unloads it after.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // A fresh phone: the market answers unpaid, the store has no listeners yet, the clock is the machine's.
        Soomla.Store.SoomlaStore.MarketAnswersPaid = false;
        Soomla.Store.StoreEvents.OnMarketPurchase = null;
        Soomla.Store.StoreEvents.OnMarketPurchaseCancelled = null;
        Soomla.Store.StoreEvents.OnSoomlaStoreInitialized = null;
        UnbiasedTime.deviceTime = null;
        Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Start());
        Application.logMessageReceived += Logged;
    }

    void Logged(string message, string stack, LogType type) => log.Add(message);

    /// <summary>Splash, then the main menu.</summary>
    protected static void StartGame()
    {
        Scenes.Start();
        Engine.Run(2);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Execute(command);
    }

    /// <summary>Hands in made-up cookie levels (the packs are hidden): "سیب" (cells 1,2,3) and the key answer "سبد" (1,4,5), the cup word "بید".</summary>
    protected static List<CookieLevel> HandInCookieLevels(int count)
    {
        GameManager.instance.allCookieFaLevels = Enumerable.Range(0, count).Select(n => new CookieLevel
        {
            LevelId = "c" + n, LevelNumber = n, Answers = new List<string> { "سیب", "سبد" }, AnswersCellNumbers = new List<string> { "1,2,3", "1,4,5" },
            KeyAnswers = new List<string> { "سبد" }, DummyAnswers = new List<string> { "بید" }
        }).ToList();
        LevelSelectManager.cookieFaLevelcount = count;
        return GameManager.instance.allCookieFaLevels;
    }

    protected static string TextOf(string name) => Scenes.Find(name).GetComponent<Text>().text;
    protected static Player Player => GameManager.instance.player;

    public void Dispose()
    {
        Application.logMessageReceived -= Logged;
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }
}
