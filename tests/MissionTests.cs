using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MissionTests : Play
{
    [Fact]
    public void StartsLevelThreeFrozenWithItsEnemiesAtTheFirstSpawnPoints()
    {
        // Level 3 with gun 4 opens frozen behind the instructions: 03:20 is 200 s, nine enemies
        // are spawned, and the player stands on the start point the host placed at 10,0,10.
        Has(Open("mission", "3", "4"), "panel=GamePlayPanel", "shown=GamePlayPanel,Instructions", "timeScale=0",
            "timer=03:20", "enemies=9", "spawned=9", "weapon=4", "player=10,0,10");
        Vector3[] spawned = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Enemy(Clone)").Select(t => t.position).ToArray();
        // The nine enemies are expected at the first nine spawn points in order, x = 0, 5, … 40 at
        // z = 50.
        Assert.Equal(((GameObject[])scene.master.Levels).Take(9).Select(point => point.transform.position), spawned);
        Has(Type("wait 1"), "timer=03:20");
        Assert.True(GoogleMobileAdsScript.Instance.interstitialLoaded && GoogleMobileAdsScript.Instance.rewardBasedVideoLoaded);
    }

    [Theory]
    [InlineData("8", "timer=05:50", "player=10,0,10")]
    [InlineData("16", "timer=01:30", "player=0,0,0")]
    public void LevelsThatSetNoEnemyCountKeepTheScenes(string level, string timer, string player)
    {
        // Level 8 sets a timer of 05:50 but no enemy count, so the host's 10 stay. Level 16 sets
        // neither, so the host's 90 s shows as 01:30 and the player stays at the origin.
        Has(Open("mission", level, "1"), timer, player, "enemies=10", "spawned=10");
    }

    [Fact]
    public void GunsOneToSevenBecomeTheFirstWeaponAndOthersKeepTheScenes()
    {
        for (int gun = 1; gun <= 8; gun++)
        {
            // Gun 8 leaves firstWeapon at its default 0.
            Has(Open("mission", "1", gun.ToString()), "weapon=" + (gun < 8 ? gun : 0));
        }
    }

    [Fact]
    public void MusicPlaysOnlyWhenMusicOnIsExactlyTrue()
    {
        // With no MusicOn key, and then with "true", the music stays stopped; only "True" starts
        // it.
        Has(Open("mission", "1", "1"), "music=stopped");
        PlayerPrefs.SetString("MusicOn", "true");
        Has(Open("mission", "1", "1"), "music=stopped");
        PlayerPrefs.SetString("MusicOn", "True");
        Has(Open("mission", "1", "1"), "music=playing");
    }

    [Fact]
    public void ContinuingFromTheInstructionsHidesThemAndRunsTheGame()
    {
        Open("mission", "1", "1");
        Has(Type("ClickHereToContinue"), "shown=GamePlayPanel", "timeScale=1");
    }

    [Fact]
    public void PlayShowsHealthTimerAndEnemiesLeft()
    {
        Open("mission", "3", "1");
        // 100 − 26.4 leaves 73.6 hit points, which shows as health 73 and bar 0.736. Nine enemies
        // less two is 7. 10.8 s is 540 frames, taking 200 s to 189.2, shown as 03:09. After
        // SettingClicked the clock is frozen, so 5 more seconds change nothing.
        Has(Type("ClickHereToContinue", "hit 26.4", "kill 2", "wait 10.8"), "health=73", "bar=0.736", "timer=03:09", "enemies=7");
        Has(Type("SettingClicked", "wait 5"), "timer=03:09");
    }

    [Fact]
    public void DyingBelowFivePointOneEndsTheGameWithOneInterstitial()
    {
        Open("mission", "3", "1");
        // 100 − 94.8 leaves 5.2, still above 5.1, so play goes on. The next 0.2 leaves 5.0, which
        // ends the game.
        Has(Type("ClickHereToContinue", "hit 94.8", "wait 0.02"), "panel=GamePlayPanel");
        Has(Type("hit 0.2", "wait 1"), "panel=GameOverPanel", "shown=GameOverPanel", "timeScale=0", "muted=yes");
        Assert.Equal(1, Logged("Google interstitial shown"));
        Assert.True(GoogleMobileAdsScript.Instance.interstitialLoaded);
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGameOnlyWhileEnemiesRemain()
    {
        Open("mission", "1", "1");
        // 120.1 s runs past level 1's 120 s while its enemies remain.
        Has(Type("ClickHereToContinue", "wait 120.1"), "panel=GameOverPanel");
        Open("mission", "1", "1");
        // The two kills end level 1's enemies before the clock runs out. Completion comes at 121.1
        // s, after it has, with the timer shown as -01:-01.
        Has(Type("ClickHereToContinue", "wait 119", "kill 2", "wait 2.1"), "panel=LevelCompletPanel", "timer=-01:-01");
    }

    [Fact]
    public void KillingTheLastEnemyCompletesTheLevelTwoSecondsLaterAndUnlocksTheNext()
    {
        Open("mission", "3", "1");
        // Completion waits 2 s after the last kill: nothing at 1.9 s, then the complete panel at
        // 2.1 s with the next level, L4, unlocked.
        Has(Type("ClickHereToContinue", "kill 9", "wait 1.9"), "panel=GamePlayPanel", "unlocked=none");
        Has(Type("wait 0.2"), "panel=LevelCompletPanel", "shown=LevelCompletPanel", "timeScale=0", "unlocked=L4");
        Assert.Equal(1, Logged("Google interstitial shown"));
    }

    [Theory]
    [InlineData("9", "19", "unlocked=L10")]
    [InlineData("10", "19", "unlocked=none")]
    public void OnlyLevelsBelowTenUnlockALevel(string level, string enemies, string unlocked)
    {
        Open("mission", level, "1");
        // Status reads only the keys L2 to L10. Level 9 sets L10, and level 10 sets none of them.
        Has(Type("ClickHereToContinue", "kill " + enemies, "wait 2.1"), "panel=LevelCompletPanel", unlocked);
    }

    [Fact]
    public void PauseFreezesAndMutesBehindAnAdAndResumeUndoesIt()
    {
        Open("mission", "1", "1");
        // The pause holds the timer at level 1's 02:00 through "wait 1" and shows one ad without a
        // placement.
        Has(Type("ClickHereToContinue", "PausedHere", "wait 1"), "panel=PausePanel", "shown=PausePanel", "timeScale=0", "muted=yes", "timer=02:00");
        Assert.Equal(1, Logged("Unity ad shown"));
        // One frame runs after Resume before muted is read.
        Has(Type("Resume", "wait 0.02"), "shown=GamePlayPanel", "timeScale=1", "muted=no");
    }

    [Fact]
    public void SettingsFreezeAndMuteThenRunAndUnmute()
    {
        Open("mission", "1", "1");
        Has(Type("ClickHereToContinue", "SettingClicked"), "panel=GamePlayPanel", "timeScale=0", "muted=yes");
        Has(Type("SettingBackClicked"), "timeScale=1", "muted=no");
    }

    [Fact]
    public void LeavingShowsAnAdAndLoadsTheSceneAskedFor()
    {
        Open("mission", "3", "1");
        // Restart rebuilds level 3 through the host, so the kills and the second of play are gone.
        Has(Type("ClickHereToContinue", "kill 2", "wait 1", "Restart"), "shown=GamePlayPanel,Instructions", "timeScale=0", "timer=03:20", "enemies=9", "spawned=9");
        foreach (string button in new[] { "MenuBack", "OnGun" })
        {
            // Each of these clicks asks for a scene by name, so Type gives false, with timeScale
            // back at 1.
            Assert.False(scene.Type(button));
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal("Inventory", Application.levelToLoad);
        // Three placement-free ads: one each for Restart, MenuBack and OnGun.
        Assert.Equal(3, Logged("Unity ad shown"));
    }

    [Fact]
    public void AFinishedRewardedVideoRevivesFromGameOver()
    {
        Open("mission", "3", "1");
        // 96 hits leave 4 points. One frame ends the game, then the video's Finished outcome
        // reaches the callback a frame after Show.
        Type("ClickHereToContinue", "hit 96", "wait 0.02", "ShowRewardedAd");
        // The two frames of "wait 0.04" carry the callback's revival: full health, sound on, and
        // the player back on the start point.
        Has(Type("wait 0.04"), "panel=GamePlayPanel", "shown=GamePlayPanel", "timeScale=1", "health=100", "muted=no", "player=10,0,10");
    }

    [Fact]
    public void ASkippedOrFailedVideoOrAGoogleOneDoesNotRevive()
    {
        foreach (ShowResult outcome in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.outcome = outcome;
            Open("mission", "3", "1");
            Has(Type("ClickHereToContinue", "hit 96", "wait 0.02", "ShowRewardedAd", "wait 0.04"), "panel=GameOverPanel", "health=4");
        }
        // With no Unity ad ready, the click falls to the Google rewarded video, which is shown
        // once and then requested again.
        Advertisement.ready = false;
        Has(Type("ShowRewardedAd", "wait 0.04"), "panel=GameOverPanel");
        Assert.Equal(1, Logged("Google rewarded video shown"));
        Assert.True(GoogleMobileAdsScript.Instance.rewardBasedVideoLoaded);
    }

    [Fact]
    public void ContinueRunsTimeAndAddOpensTheUrl()
    {
        Open("mission", "1", "1");
        Has(Type("Continue"), "timeScale=1");
        // The text after the first space reaches the one-parameter add method whole, URL included.
        Type("add https://example.org");
        Assert.Equal(1, Logged("open URL: https://example.org"));
    }
}
