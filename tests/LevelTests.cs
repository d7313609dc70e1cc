/*
 * Checks that saved level and weapon values select the matching level, player spot, intro and
 * weapon, and that level 1 and the first weapon are used when nothing is saved. Some tests read
 * the console output returned by Run.Start, while others build the scene, advance the engine and
 * inspect objects, covering the typed objective, HUD toggling and a disabled manager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void SavedLevelIsSetUpWithTheSavedWeapon()
    {
        var output = Run.Start("level=3", "weapon=1");
        Assert.Contains("active levels: Level3\n", output);
        // The saved level counts from one while the lists count from zero, so level=3 maps to
        // index 2.
        Assert.True(Scene.Level.Levels[2].GetComponent<LevelIntro>().enabled);
        Assert.Equal(Scene.Level.Playerpositions[2].transform.position, Scene.Player.transform.position);
        Assert.Equal(Scene.Level.Playerpositions[2].transform.localRotation, Scene.Player.transform.localRotation);
        Assert.Contains("active weapon: Weapon1\n", output);
    }

    [Fact]
    public void NothingSavedStartsLevelOneWithTheFirstWeapon()
    {
        var output = Run.Start();
        Assert.Contains("active levels: Level1\n", output);
        Assert.Contains("active weapon: Weapon0\n", output);
    }

    [Fact]
    public void SavedLevelAboveTheLastSwitchesEveryLevelOffAndStopsTheSetUp()
    {
        var output = Run.Start("level=11", "weapon=1");
        // The out-of-range level is expected to throw, and all three weapons still being on shows
        // that set-up stopped before a weapon was chosen.
        Assert.Contains("Error: IndexOutOfRangeException", output);
        Assert.Contains("active levels: \n", output);
        Assert.Contains("active weapon: Weapon0, Weapon1, Weapon2\n", output);
    }

    [Fact]
    public void NullEntryOfAnotherLevelIsSkipped()
    {
        Scene.Build(new[] { "level=2", "weapon=2" });
        Scene.Level.Levels[5] = null;
        Engine.Run(1);
        Assert.Equal(new[] { "Level2" }, Scene.Level.Levels.Where(l => l != null && l.activeSelf).Select(l => l.name));
        Assert.True(Scene.Weapons.weapons[2].activeSelf);
    }

    [Fact]
    public void ObjectiveIsTypedALetterEveryFiftyMillisecondsWithATick()
    {
        const string objective = "Learn to attach the tractor to other vehicles and take it to the destination point.";
        Scene.Build(new[] { "level=2" });
        Engine.Run(1);
        // A range rather than an exact count allows for how many ticks the first run covers.
        Assert.InRange(Scene.Level.showstatment.text.Length, 16, 20);
        Engine.Run(5);
        Assert.Equal(objective, Scene.Level.showstatment.text);
        // Exactly one sound is played per typed letter.
        Assert.Equal(objective.Length, Scene.Level.GetComponent<AudioSource>().oneShotsPlayed);
        Assert.Equal("Let’s see how you work under time pressure.", Scene.Level.successStatment.text);
        Assert.Equal(" Begin again with more skills", Scene.Level.failStatment.text);
    }

    [Fact]
    public void ClosingTheObjectiveShowsTheLevelsHud() =>
        Assert.Contains("HUD on: Hud3\n", Run.Start("level=3", "CloseObjective"));

    [Fact]
    public void PlayerDeathHidesTheLevelsHud() =>
        Assert.Contains("HUD on: \n", Run.Start("level=3", "CloseObjective", "PlayerDies"));

    [Fact]
    public void DisabledLevelMangerGetsNeitherCallback()
    {
        Scene.Build(new[] { "level=3" });
        Engine.Run(1);
        // Once the component is disabled, closing the objective must not turn the HUD on, and
        // player death must not turn it off.
        Scene.Level.enabled = false;
        Scene.Press("CloseObjective");
        Assert.False(Scene.Level.HudSystem[2].activeSelf);
        Scene.Level.HudSystem[2].SetActive(true);
        Scene.Press("PlayerDies");
        Assert.True(Scene.Level.HudSystem[2].activeSelf);
    }
}
