using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WeaponsTests
{
    [Fact]
    public void OwnsAWeaponExactlyWhenItsPurchaseFlagReadsTrue()
    {
        PlayerPrefs.DeleteAll();
        Engine.Unload();
        GunLockManagemnt locks = new GameObject("Weapons").AddComponent<GunLockManagemnt>();
        locks.MP5 = new GameObject("MP5");
        WeaponBehavior mp5 = locks.MP5.AddComponent<WeaponBehavior>();
        foreach (string weapon in new[] { "M1911", "M8", "XM8", "shotgun", "sniper" })
        {
            GameObject gun = new GameObject(weapon);
            gun.AddComponent<WeaponBehavior>();
            typeof(GunLockManagemnt).GetField(weapon).SetValue(locks, gun);
        }
        Engine.Frame();
        Assert.False(mp5.haveWeapon);
        PlayerPrefs.SetString("Gun3Locked", "True");
        Engine.Frame();
        Assert.True(mp5.haveWeapon);
        Assert.False(locks.sniper.GetComponent<WeaponBehavior>().haveWeapon);
        PlayerPrefs.SetString("Gun3Locked", "true");
        Engine.Frame();
        Assert.False(mp5.haveWeapon);
    }
}
