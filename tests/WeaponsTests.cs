/*
 * Checks that PlayerPrefs purchase flags set mid-run change the owned weapons reported in
 * survival.
 */
using UnityEngine;
using Xunit;

public class WeaponsTests : Play
{
    [Fact]
    public void OwnsAWeaponExactlyWhenItsPurchaseFlagReadsTrue()
    {
        Has(Open("survival", "1"), "owned=none");
        PlayerPrefs.SetString("Gun3Locked", "True");
        PlayerPrefs.SetString("Gun7Locked", "true");
        // Only Gun3's exact "True" counts; Gun7's lowercase "true" does not.
        Has(Type("wait 0.02"), "owned=MP5");
    }
}
