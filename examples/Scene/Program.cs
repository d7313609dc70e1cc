// The start: the engine's part. It builds the scene as the inspector would, runs its frames and
// presses what the command line names. Usage:
//   Scene [level=N] [weapon=N] [viewerSkips=true] [viewerLeaves=true] [<AdsManager id field>=value]
//         [action ...]
// An action is a LoadAds or AdsManager public method (Name or Name:int), CloseObjective,
// PlayerDies, Pause or Resume. Each comes after 2 s of scene time.
using System;
using System.Collections.Generic;
using System.Linq;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

/// <summary>
/// The static fields hold the scene the last Build made, so tests can read it after a run; every
/// Build replaces them all.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each of the three per-level arrays below gets this many objects, one per level.
    /// </summary>
    public const int LevelCount = 10;
    public static AdsManager Ads;
    public static LoadAds Buttons;
    public static LevelManger Level;
    public static UIManagerObject Panel;
    public static FPSPlayer Player;
    public static PlayerWeapons Weapons;

    public static void Main(string[] args)
    {
        // Arguments with '=' are settings, applied before any frame runs; the rest are actions,
        // pressed in order. "ShowOnlyUnityReward:1" has no '=', so it is an action.
        Build(args.Where(a => a.Contains('=')));
        foreach (var action in args.Where(a => !a.Contains('=')))
        {
            // At 0.01 s a frame this is 200 frames, so the first action comes at 2 s, the second
            // at 4 s, and so on.
            Engine.Run(2);
            Press(action);
        }
        // Long enough for the longest objective to finish typing.
        Engine.Run(8);
        Console.WriteLine(State());
    }

    public static void Build(IEnumerable<string> settings)
    {
        // Reset empties PlayerPrefs and clears the static delegate fields of the behaviour types
        // it finds, so the reward handlers below are subscribed once per Build instead of adding
        // up across builds.
        Engine.Reset();
        Ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        // Every network gets a non-empty id, so all three load; settings such as androidUnityId=
        // set one to the empty string afterwards.
        Ads.androidUnityId = "1234567";
        Ads.fb_banner = "fb_banner_placement";
        Ads.fb_interstitial = "fb_interstitial_placement";
        Ads.IrAppId = "ir_app_key";
        // The game's paying code isn't here: the start only tells which reward came.
        AdsManager.OnVideoFinish += () => Console.WriteLine("reward: OnVideoFinish");
        AdsManager.OnSkipLevelVideo += () => Console.WriteLine("reward: OnSkipLevelVideo");
        AdsManager.OnDoubleRewardVideo += () => Console.WriteLine("reward: OnDoubleRewardVideo");
        Buttons = new GameObject("Canvas").AddComponent<LoadAds>();

        var manager = new GameObject("LevelManger");
        manager.AddComponent<AudioSource>();
        Level = manager.AddComponent<LevelManger>();
        Level.ticksound = new AudioClip();
        Level.Levels = new GameObject[LevelCount];
        Level.HudSystem = new GameObject[LevelCount];
        Level.Playerpositions = new GameObject[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            Level.Levels[i] = new GameObject("Level" + (i + 1));
            // Disabled, so Engine.Run sends it no Start until LevelManger enables the current
            // level's one.
            Level.Levels[i].AddComponent<LevelIntro>().enabled = false;
            Level.HudSystem[i] = new GameObject("Hud" + (i + 1));
            Level.HudSystem[i].SetActive(false);
            Level.Playerpositions[i] = new GameObject("Position" + (i + 1));
            // Every position differs: i = 2 gives (20, 0, 10) and the unit quaternion (0, sin 0.2,
            // 0, cos 0.2), a turn of 0.4 rad about y, so State shows which one the player was
            // moved to.
            Level.Playerpositions[i].transform.position = new Vector3(10 * i, 0, 5 * i);
            Level.Playerpositions[i].transform.localRotation = new Quaternion(0, MathF.Sin(0.1f * i), 0, MathF.Cos(0.1f * i));
        }
        Player = new GameObject("Player").AddComponent<FPSPlayer>();
        Level.selectPlayer = Player.gameObject;
        Weapons = new GameObject("Fpsweapon").AddComponent<PlayerWeapons>();
        // Three weapons, so weapon=0, 1 and 2 each pick a different one.
        Weapons.weapons = new[] { new GameObject("Weapon0"), new GameObject("Weapon1"), new GameObject("Weapon2") };
        Level.Fpsweapon = Weapons.gameObject;
        Level.successStatment = new GameObject("SuccessText").AddComponent<Text>();
        Level.failStatment = new GameObject("FailText").AddComponent<Text>();
        Panel = new GameObject("ObjectivePanel").AddComponent<UIManagerObject>();
        Level.showstatment = Panel.gameObject.AddComponent<Text>();

        // Split with a count of 2 keeps any later '=' inside the value. Components have already
        // had Awake and OnEnable, but no Start has run yet.
        foreach (var setting in settings.Select(s => s.Split('=', 2)))
        {
            // Written after Reset emptied PlayerPrefs, so the value is there before the first
            // frame's Starts.
            if (setting[0] == "level") PlayerPrefs.SetInt(PrefsManager.CurrentLevelKey, int.Parse(setting[1]));
            else if (setting[0] == "weapon") PlayerPrefs.SetInt(PrefsManager.SelectedDogKey, int.Parse(setting[1]));
            else if (setting[0] == "viewerSkips") Monetization.viewerSkips = bool.Parse(setting[1]);
            else if (setting[0] == "viewerLeaves") InterstitialAd.viewerLeaves = bool.Parse(setting[1]);
            else typeof(AdsManager).GetField(setting[0]).SetValue(Ads, setting[1]);
        }
    }

    /// <summary>
    /// Guard logs an exception and returns, so a failing action still lets the later ones run.
    /// </summary>
    public static void Press(string action) => Engine.Guard(() =>
    {
        var call = action.Split(':');
        // Switching the panel off sends OnDisable to its UIManagerObject, which raises
        // OnObjectiveDisable.
        if (action == "CloseObjective") Panel.gameObject.SetActive(false);
        else if (action == "PlayerDies") Player.Die();
        else if (action == "Pause" || action == "Resume") Engine.Pause(action == "Pause");
        else
        {
            // LoadAds is looked up first, so a method name both classes have goes to Buttons.
            object target = typeof(LoadAds).GetMethod(call[0]) != null ? Buttons : Ads;
            // Each ':' part after the name becomes an int argument: "ShowOnlyUnityReward:2" calls
            // ShowOnlyUnityReward(2). A part that isn't a number throws, and Guard logs it.
            var result = target.GetType().GetMethod(call[0]).Invoke(target, call.Skip(1).Select(a => (object)int.Parse(a)).ToArray());
            // Only bool results are printed, e.g. "CheckAdvertisement: True", the text the tests
            // look for.
            if (result is bool answer) Console.WriteLine(call[0] + ": " + answer);
        }
    });

    public static string State() =>
        "active levels: " + Active(Level.Levels) +
        "\nplayer: " + Player.transform.position + " " + Player.transform.localRotation +
        "\nactive weapon: " + Active(Weapons.weapons) +
        "\nobjective: " + Level.showstatment.text +
        "\nsuccess: " + Level.successStatment.text +
        "\nfail: " + Level.failStatment.text +
        "\nHUD on: " + Active(Level.HudSystem) +
        "\nticks played: " + Level.GetComponent<AudioSource>().oneShotsPlayed;

    /// <summary>
    /// Null entries and inactive objects are left out; none active gives an empty string.
    /// </summary>
    static string Active(GameObject[] objects) => string.Join(", ", objects.Where(o => o != null && o.activeSelf).Select(o => o.name));
}
