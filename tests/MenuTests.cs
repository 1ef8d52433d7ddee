/*
 * Tests drive the menu scene. Level buttons open only unlocked levels and load them behind a
 * loading panel. The upgrade, info and level buttons slide panels in and out, as seen in their
 * animator states. Interstitial ads are limited to one per minute by Base.adsTime, which survives
 * a restart.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu scene.
public class MenuTests
{
    [Fact]
    public void OpenLevelButtonsLoadTheirSceneAndLockedOnesDoNothing()
    {
        Play.Start();
        // Index 2 is Level3, so its lock disappears while Level2 stays locked.
        Base.instance.levels[2] = true;
        Play.Do("load Menu");
        Assert.True(Play.Find<Button>("Level1").enabled);
        Assert.Null(GameObject.Find("Lock3"));
        Assert.NotNull(GameObject.Find("Lock4"));
        Assert.False(Play.Find<Button>("Level2").enabled);
        Play.Do("click Level2");
        // A locked button leaves the menu scene loaded.
        Assert.Equal("Menu", PlayerLoop.scene);

        // The loading panel is taken from Scenes.panels because GameObject.Find only finds active
        // objects, and it is still hidden here.
        GameObject menu = GameObject.Find("GameMenu"), loading = Scenes.panels.Find(panel => panel.name == "Loading");
        Play.Do("click Level3");
        Assert.Equal("Level3", PlayerLoop.scene);
        Assert.False(menu.activeSelf);
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void EachMenuButtonShowsItsPanelAndHidesTheOthers()
    {
        Play.Start("Level1");
        Play.Do("click GameStop;load Menu");
        // Loading the menu from a paused level restores the time scale to 1.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("LevelIn UpgradeOut InfoOut", Open(null));
        Assert.Equal("LevelOut UpgradeIn InfoOut", Open("UpgradeOpen"));
        Assert.Equal("LevelOut UpgradeOut InfoIn", Open("InfoOpen"));
        Assert.Equal("LevelIn UpgradeOut InfoOut", Open("LevelOpen"));
    }

    static string Open(string button)
    {
        if (button != null)
        {
            Play.Do("wait 0.3;click " + button);
            Assert.True(Play.Find<AudioSource>("MenuAnim").isPlaying);
        }
        // Returns the three panels' animator states joined by spaces, such as "LevelIn UpgradeOut
        // InfoOut".
        return string.Join(" ", new[] { "GameMenu", "UpgradePanel", "InfoPanel" }.Select(panel => Play.Find<Animator>(panel).state));
    }

    [Fact]
    public void AnAdShowsOnlyAWholeMinuteAfterTheLastOne()
    {
        Play.Start();
        int shown = InterstitialAd.shown;
        Play.Do("click ShowAds;click ShowAds");
        Assert.Equal(shown + 1, InterstitialAd.shown);
        // 59 seconds after the last ad is too soon; 61 seconds is enough.
        Base.instance.adsTime = System.DateTime.Now.AddSeconds(-59);
        Play.Do("click ShowAds");
        Assert.Equal(shown + 1, InterstitialAd.shown);
        Base.instance.adsTime = System.DateTime.Now.AddSeconds(-61);
        Play.Do("click ShowAds");
        Assert.Equal(shown + 2, InterstitialAd.shown);

        Play.Start("Menu", Application.persistentDataPath);
        // The restarted menu loads an adsTime no more than ten seconds old.
        Assert.InRange((System.DateTime.Now - Base.instance.adsTime).TotalSeconds, 0, 10);
    }
}
