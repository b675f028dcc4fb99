/*
 * Keeps the haveWeapon flag on six weapon objects in step with stored PlayerPrefs strings,
 * rechecking them every frame.
 */
using UnityEngine;

public class GunLockManagemnt : MonoBehaviour
{

    public GameObject M1911;
    public GameObject MP5;
    public GameObject M8;
    public GameObject XM8;
    public GameObject shotgun;
    public GameObject sniper;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Keys Gun2Locked to Gun7Locked map to M1911, MP5, shotgun, M8, XM8 and sniper, in that
        // order. Only the exact string "True" grants a weapon; a missing key returns an empty
        // string and removes it. Each object needs a WeaponBehavior component.
        if (PlayerPrefs.GetString("Gun2Locked") == "True")
        {

            M1911.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            M1911.GetComponent<WeaponBehavior>().haveWeapon = false;
        }



        if (PlayerPrefs.GetString("Gun3Locked") == "True")
        {

            MP5.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            MP5.GetComponent<WeaponBehavior>().haveWeapon = false;
        }


        if (PlayerPrefs.GetString("Gun4Locked") == "True")
        {

            shotgun.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            shotgun.GetComponent<WeaponBehavior>().haveWeapon = false;
        }

        if (PlayerPrefs.GetString("Gun5Locked") == "True")
        {

            M8.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            M8.GetComponent<WeaponBehavior>().haveWeapon = false;
        }

        if (PlayerPrefs.GetString("Gun6Locked") == "True")
        {

            XM8.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            XM8.GetComponent<WeaponBehavior>().haveWeapon = false;
        }


        // Gun7Locked, the last key, controls the sniper.
        if (PlayerPrefs.GetString("Gun7Locked") == "True")
        {

            sniper.GetComponent<WeaponBehavior>().haveWeapon = true;
        }

        else
        {

            sniper.GetComponent<WeaponBehavior>().haveWeapon = false;
        }
    }
}
