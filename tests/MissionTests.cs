using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : Play
{
    [Fact]
    public void StartsLevelThreeFrozenWithItsEnemiesAtTheFirstSpawnPoints()
    {
        Has(Open("mission", "3", "4"), "panel=GamePlayPanel", "shown=GamePlayPanel,Instructions", "timeScale=0",
            "timer=03:20", "enemies=9", "spawned=9", "weapon=4", "player=10,0,10");
        Vector3[] spawned = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Enemy(Clone)").Select(t => t.position).ToArray();
        Assert.Equal(((GameObject[])scene.master.Levels).Take(9).Select(point => point.transform.position), spawned);
        Has(Type("wait 1"), "timer=03:20");
        Assert.True(GoogleMobileAdsScript.Instance.interstitialLoaded && GoogleMobileAdsScript.Instance.rewardBasedVideoLoaded);
    }
}
