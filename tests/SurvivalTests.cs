/*
 * Survival tests open the second game master with only a gun and drive it like the mission tests.
 * Their expectations are that a death offers a rewarded video 2 s later and that a finished video
 * revives with a new fade. The pause, settings and leave buttons are expected to behave as in a
 * mission.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class SurvivalTests : Play
{
    [Fact]
    public void StartsFrozenBehindTheInstructionsAndShowsHealth()
    {
        // fades=1 counts the LevelLoadFade the host puts in the scene, not the one on the prefab
        // outside it.
        Has(Open("survival", "3"), "shown=GamePlayPanel,Instructions", "timeScale=0", "weapon=3", "fades=1");
        Assert.True(GoogleMobileAdsScript.Instance.interstitialLoaded && GoogleMobileAdsScript.Instance.rewardBasedVideoLoaded);
        // 30 hits of 100 leave health 70 and a bar of 0.7.
        Has(Type("ClickHereToContinue", "hit 30", "wait 0.02"), "shown=GamePlayPanel", "timeScale=1", "health=70", "bar=0.7");
    }

    [Fact]
    public void GunsOneToFiveBecomeTheFirstWeaponAndSixAndSevenKeepTheScenes()
    {
        for (int gun = 1; gun <= 7; gun++)
        {
            // Guns 6 and 7 leave firstWeapon at its default 0.
            Has(Open("survival", gun.ToString()), "weapon=" + (gun < 6 ? gun : 0));
        }
    }

    [Fact]
    public void DeathOffersARewardedVideoTwoSecondsLaterOnAFrozenMutedGameOver()
    {
        // A skipped video leaves the player dead, so the game-over state stays readable.
        Advertisement.outcome = ShowResult.Skipped;
        Open("survival", "1");
        // 100 − 95 leaves 5 points and a death. At 1.9 s no video has been offered yet.
        Has(Type("ClickHereToContinue", "hit 95", "wait 1.9"), "panel=GamePlayPanel");
        Assert.Equal(0, Logged("Unity ad shown: rewardedVideo"));
        Has(Type("wait 0.2"), "panel=GameOverPanel", "shown=GameOverPanel", "timeScale=0", "muted=yes", "health=5");
        Assert.Equal(1, Logged("Unity ad shown: rewardedVideo"));
    }

    [Fact]
    public void AFinishedVideoRevivesEachDeathWithANewFade()
    {
        Open("survival", "1");
        // The opening fade is kept to show later that a revival replaced it.
        LevelLoadFade opening = Object.FindObjectOfType<LevelLoadFade>();
        Type("ClickHereToContinue");
        for (int death = 1; death <= 2; death++)
        {
            // Each death with a finished video revives at full health on the start point. Exactly
            // one fade stays in the scene each time.
            Has(Type("hit 95", "wait 2.2"), "panel=GamePlayPanel", "shown=GamePlayPanel", "timeScale=1", "health=100", "muted=no", "player=10,0,10", "fades=1");
        }
        Assert.Equal(2, Logged("Unity ad shown: rewardedVideo"));
        LevelLoadFade fade = Object.FindObjectOfType<LevelLoadFade>();
        Assert.NotSame(opening, fade);
        // The fade that is left was asked for over 2.2 s in black.
        Assert.Equal((2.2f, Color.black), (fade.fadeLength, fade.fadeColor));
    }

    [Fact]
    public void PauseSettingsLeaveContinueAndAddWorkAsInTheMission()
    {
        Open("survival", "1");
        Has(Type("ClickHereToContinue", "PausedHere", "wait 0.02"), "shown=PausePanel", "timeScale=0", "muted=yes");
        Has(Type("Resume", "wait 0.02"), "shown=GamePlayPanel", "timeScale=1", "muted=no");
        Has(Type("SettingClicked"), "timeScale=0", "muted=yes");
        Has(Type("SettingBackClicked"), "timeScale=1", "muted=no");
        Has(Type("SettingClicked", "Continue"), "timeScale=1");
        Type("add https://example.org");
        Has(Type("Restart"), "shown=GamePlayPanel,Instructions", "timeScale=0");
        Assert.False(scene.Type("MenuBack"));
        // In survival MenuBack asks for MainMenu, so Type gives false.
        Assert.Equal("MainMenu", Application.levelToLoad);
        Assert.Equal(3, Logged("Unity ad shown"));
        Assert.Equal(1, Logged("open URL: https://example.org"));
    }
}
