using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test: no objects, its own prefs file, the game's statics at their
/// launch values, and what the stand-ins print kept for the test to read.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Engine.Reset();
        Engine.Out = Output;
        PlayerPrefs.FilePath = prefs;
        GameParametrs.ISSOUND = GameParametrs.ISEFFECT = true;
        GameParametrs.DIFFICULT = 1;
        PreLoadSceneController.idLevel = 0;
        GPSManager.ISAUTHENTICATE = false;
        FadeController.isClose = false;
        Localization.lanMan = text_scr.lanMan = null;
        GunIcoController2_0.isSomeIcoActive = SpecialBonusButton.isSomeBonusActive = false;
        SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
    }

    protected static string Text(string path) => GameObject.Find(path).GetComponent<TMPro.TMP_Text>().text;
    protected static bool Active(string path) => GameObject.Find(path) != null;

    /// <summary>A player past the level tutorial: the first tower built and upgraded, the waves started once.</summary>
    protected static void TutorialDone()
    {
        foreach (var key in new[] { PrefManager.AdviceGameStartGame, PrefManager.AdviceGameTowerUpdate, PrefManager.AdviceGameTowerSetup })
            PrefManager.SetPref(key, 1);
    }

    /// <summary>A player past the tutorial with every tower unlocked, in a level just started.</summary>
    protected void Veteran(string level, bool ads = false, int coins = 1000)
    {
        TutorialDone();
        PrefManager.SetPref(PrefManager.UnlockTowerID, 8);
        PrefManager.SetPref(PrefManager.MagazineMoney, coins);
        PrefManager.SetPref(PrefManager.ExpirienceLevel, 20);
        if (ads) PrefManager.SetPref(PrefManager.UnlockLevel, 2);
        Host.Start(level);
        Type("wait 0.2");
    }

    /// <summary>An enemy's lives left, which the game keeps to itself.</summary>
    protected static float Lives(Transform enemy) =>
        (float)typeof(enemies_controller).GetField("lives", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy.GetComponent<enemies_controller>());

    protected static void KillAll()
    {
        foreach (var enemy in tank_controller.currentTanks.Concat(plane_controller.currentPlanes).Concat(ship_controller.currentShips).ToList())
            enemy.GetComponent<enemies_controller>().SetDamage(1e6f);
    }

    /// <summary>Runs host commands, one a line, as typed at the start command.</summary>
    protected void Type(params string[] lines) { foreach (var l in lines) Host.Command(l); }

    public void Dispose()
    {
        Engine.Out = Console.Out;
        File.Delete(prefs);
    }
}
