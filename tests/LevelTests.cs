/*
 * Each test starts a level scene with Play.Start, drives it with Play.Do commands such as click,
 * press, release and wait, and checks the HUD, buttons and spawned objects. The "Result" and
 * "PlayerHealt" PlayerPrefs keys are written directly between steps, and the level reacts to them.
 * Kills move the kill bar and win the level, and health moves the health bar and loses it. Reload
 * timers follow Base's defaults: 60 seconds for mines and the volley, 80 for repair.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game, the level's buttons, win and loss.
public class LevelTests
{
    [Fact]
    public void LevelStartsWithItsHudAndShowsTheLevelName()
    {
        // A "Result" of 3 stored before the start does not reach the kill counter, which still
        // reads 0 at first.
        PlayerPrefs.SetInt("Result", 3);
        Play.Start("Level3");
        Assert.Equal("SHIP HEALTH X 4", Play.Text("ShipHealth"));
        Assert.Equal("LEVEL 3", Play.Text("LevelText"));
        Assert.Equal("0 / 7", Play.Text("Kills"));
        Assert.Equal("100 / 100", Play.Text("Health"));
        // Exactly one active panel whose name begins with "Sky" must exist after the start.
        Assert.Single(Scenes.panels, panel => panel.name.StartsWith("Sky") && panel.activeSelf);
        // There is no animation state yet; the level name is shown later, in the "LevelShow" state
        // seen after five seconds.
        Assert.Null(Play.Find<Animator>("LevelText").state);

        PlayerPrefs.SetInt("Result", 2);
        PlayerPrefs.SetFloat("PlayerHealt", 60);
        Play.Do("wait 5");
        Assert.Equal("2 / 7", Play.Text("Kills"));
        // The kill bar scales by kills over the target, so 2 / 7 is about 0.2857.
        Assert.Equal(2 / 7f, GameObject.Find("KillBar2").transform.localScale.x, 4);
        Assert.Equal("100 / 60", Play.Text("Health"));
        // Health 60 of 100 gives a bar scale of 0.6, while the text puts 100 first and 60 second.
        Assert.Equal(0.6f, GameObject.Find("HealthBar2").transform.localScale.x, 4);
        Assert.Equal("LevelShow", Play.Find<Animator>("LevelText").state);
        Play.Do("wait 8.1");
        // The level name is gone 13.1 seconds after the start.
        Assert.Null(GameObject.Find("LevelText"));
    }

    [Fact]
    public void FireLaunchesAShellOnlyWhenReloaded()
    {
        Play.Start("Level1");
        // Clicked at once, the cannon has not reloaded, so no shell tagged "PTail" appears.
        Play.Do("click Fire");
        Assert.Empty(GameObject.FindGameObjectsWithTag("PTail"));
        // After one second the first click fires; the second comes during the reload and adds no
        // shell.
        Play.Do("wait 1;click Fire;click Fire");
        GameObject shell = Assert.Single(GameObject.FindGameObjectsWithTag("PTail"));
        Assert.Equal(120, shell.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.NotNull(GameObject.Find("Flash(Clone)"));
        Assert.Equal("Fire", Play.Find<Animator>("Cannon").state);
        Assert.True(Play.Find<AudioSource>("Game").isPlaying);
        // The Fire image is white while reloading and yellow again one second later.
        Assert.Equal(Color.white, Play.Find<Image>("Fire").color);
        Play.Do("wait 1");
        Assert.Equal(Color.yellow, Play.Find<Image>("Fire").color);
    }

    [Fact]
    public void VolleyNeedsTheBarrelRaisedAndFiresSixStepsOfThree()
    {
        Play.Start("Level1");
        // After 61 seconds the volley has reloaded, yet with the barrel not raised the click fires
        // nothing and leaves the button enabled.
        Play.Do("wait 61;click FireAll;wait 2");
        Assert.Empty(GameObject.FindGameObjectsWithTag("PTail"));
        Assert.True(Play.Find<Button>("FireAll").enabled);

        // Holding Up for one second raises the barrel; 0.55 seconds after the click six shells are
        // out.
        Play.Do("press Up;wait 1;release Up;click FireAll;wait 0.55");
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("PTail").Length);
        Play.Do("wait 1");
        Rigidbody[] shells = GameObject.FindGameObjectsWithTag("PTail").Select(shell => shell.GetComponent<Rigidbody>()).ToArray();
        // The 18 shells fly at three speeds, 80, 90 and 100, rounded to whole units.
        Assert.Equal(new[] { 80.0, 90, 100 }, shells.Select(shell => System.Math.Round(shell.velocity.magnitude)).Distinct().OrderBy(speed => speed));
        Assert.Equal(18, shells.Length);
        Assert.False(Play.Find<Button>("FireAll").enabled);
        // The 60-second reload, counted from the click 1.55 seconds earlier, leaves 58.45, which
        // shows as "58".
        Assert.Equal("58", Play.Text("VolleyReload"));
    }

    [Fact]
    public void MineReplacesTheLastOneAndReloads()
    {
        Play.Start("Level1");
        Play.Do("wait 61;click CreateNusret");
        GameObject mine = Assert.Single(GameObject.FindGameObjectsWithTag("PMine"));
        // The mine is placed at (130, 0.1, 100) facing along -z.
        Assert.Equal(new Vector3(130, 0.1f, 100), mine.transform.position);
        Assert.Equal(-1, mine.transform.forward.z, 4);
        Assert.False(Play.Find<Button>("CreateNusret").enabled);
        Assert.Equal("60", Play.Text("MineReload"));
        Play.Do("wait 61;click CreateNusret");
        // A second mine 61 seconds later replaces the first, so one is left but it is a new
        // object.
        Assert.NotSame(mine, Assert.Single(GameObject.FindGameObjectsWithTag("PMine")));
    }

    [Fact]
    public void RepairAddsTwentyUpToAHundredAndDoesNothingAtAHundred()
    {
        Play.Start("Level1");
        // At full health the repair click does nothing and the button stays enabled.
        Play.Do("wait 81;click RepairHealt");
        Assert.True(Play.Find<Button>("RepairHealt").enabled);

        PlayerPrefs.SetFloat("PlayerHealt", 50);
        Play.Do("click RepairHealt");
        Assert.Equal(70, PlayerPrefs.GetFloat("PlayerHealt"));
        Assert.Equal("+20", Play.Text("RepairPopup"));
        Assert.False(Play.Find<Button>("RepairHealt").enabled);
        Assert.Equal("80", Play.Text("RepairReload"));
        float y = GameObject.Find("RepairPopup").transform.position.y;
        Play.Do("wait 1");
        // The popup rises 20 units per second and is gone 2.1 seconds after it appeared.
        Assert.Equal(y + 20, GameObject.Find("RepairPopup").transform.position.y, 1);
        Play.Do("wait 1.1");
        Assert.Null(GameObject.Find("RepairPopup"));

        PlayerPrefs.SetFloat("PlayerHealt", 90);
        // The 80-second reload has run out after 1 + 1.1 + 79 seconds; 90 plus 20 is capped at
        // 100, so the popup shows the 10 actually added.
        Play.Do("wait 79;click RepairHealt");
        Assert.Equal(100, PlayerPrefs.GetFloat("PlayerHealt"));
        Assert.Equal("+10", Play.Text("RepairPopup"));
    }

    [Fact]
    public void CameraButtonAlternatesTheCameras()
    {
        Play.Start("Level1");
        Play.Do("click ChanceCam");
        // Each click swaps which of the two cameras is shown.
        Assert.Equal((false, true), (Play.Shown("Camera1"), Play.Shown("Camera2")));
        Play.Do("click ChanceCam");
        Assert.Equal((true, false), (Play.Shown("Camera1"), Play.Shown("Camera2")));
    }

    [Fact]
    public void ControlsButtonAlternatesArrowsAndStick()
    {
        Play.Start("Level1");
        Play.Do("click ChanceJoystick");
        Assert.Equal((true, false), (Play.Shown("jy01"), Play.Shown("jy02")));
        // The existing controller object follows the shown control, jy01 or jy02.
        Assert.Equal((true, false), (GameObject.Find("jy01Controller") != null, GameObject.Find("jy02Controller") != null));
        Play.Do("click ChanceJoystick");
        Assert.Equal((false, true), (Play.Shown("jy01"), Play.Shown("jy02")));
        Assert.Equal((false, true), (GameObject.Find("jy01Controller") != null, GameObject.Find("jy02Controller") != null));
    }

    [Fact]
    public void PauseHoldsTimeUntilResumed()
    {
        Play.Start("Level1");
        // Pausing right after firing must also freeze the shell in flight.
        Play.Do("wait 1;click Fire;click GameStop");
        Transform shell = GameObject.FindGameObjectsWithTag("PTail")[0].transform;
        Vector3 at = shell.position;
        float time = Time.time;
        Play.Do("wait 2");
        Assert.True(Play.Shown("ResumePanel"));
        // While paused, the time scale is 0 and neither Time.time nor the shell's position moves.
        Assert.Equal((0f, time, at), (Time.timeScale, Time.time, shell.position));
        Play.Do("click GameStopGo;wait 0.5");
        Assert.False(Play.Shown("ResumePanel"));
        Assert.Equal(1, Time.timeScale);
        // After resuming, the shell has moved 62.4 units, which is 0.52 seconds at 120 units per
        // second.
        Assert.Equal(at.z + 62.4f, shell.position.z, 1);
    }

    [Fact]
    public void ReachingTheTargetPaysOnceUnlocksTheNextLevelAndSaves()
    {
        Play.Start("Level1");
        string[] leftovers = { "WSplash", "Exp01", "PLTail" };
        foreach (string tag in leftovers)
        {
            // Tagged objects left in the scene must all be removed when the level is won.
            new GameObject(tag).tag = tag;
        }
        PlayerPrefs.SetInt("Result", 5);
        Play.Do("wait 1");
        Assert.True(Play.Shown("FinishPanel"));
        Assert.Equal("YOU HAVE WON 50 GOLD", Play.Text("Coins"));
        Assert.Equal(0, Time.timeScale);
        // The 50 gold is added to the starting 15, giving 65.
        Assert.Equal(65, Base.instance.gameCoins);
        Assert.DoesNotContain(leftovers, tag => GameObject.Find(tag));

        // Restarting the menu from the same save folder shows that the coins and the unlock were
        // saved.
        Play.Start("Menu", Application.persistentDataPath);
        Assert.Equal(65, Base.instance.gameCoins);
        Assert.True(Play.Find<Button>("Level2").enabled);
        // Winning Level1 unlocks Level2 and no later level.
        Assert.False(Play.Find<Button>("Level3").enabled);
    }

    [Fact]
    public void OnlyLevelsUpToTheNinthUnlockANextOne()
    {
        Play.Start("Level9");
        PlayerPrefs.SetInt("Result", 13);
        Play.Do("wait 0.1");
        // Winning Level9 sets the last entry of the ten-entry levels array.
        Assert.True(Base.instance.levels[9]);
        Play.Do("load Level10");
        PlayerPrefs.SetInt("Result", 14);
        Play.Do("wait 0.1");
        Assert.Equal("YOU HAVE WON 500 GOLD", Play.Text("Coins"));
        // Level9 paid 450 and Level10 paid 500, on top of the starting 15.
        Assert.Equal(15 + 450 + 500, Base.instance.gameCoins);
    }

    [Fact]
    public void NoHealthLeftLosesTheLevel()
    {
        Play.Start("Level1");
        PlayerPrefs.SetFloat("PlayerHealt", 0);
        // Within 0.1 seconds of health reaching 0, the lost panel is shown and time stops.
        Play.Do("wait 0.1");
        Assert.True(Play.Shown("LostPanel"));
        Assert.Equal(0, Time.timeScale);
    }
}
