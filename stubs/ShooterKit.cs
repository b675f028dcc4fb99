// Stand-ins for the first-person shooter kit's components that the scripts use, holding only the
// fields they read and set. The player moves, shoots and switches weapons in the kit, not here.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}

public class PlayerWeapons : MonoBehaviour
{
    public int firstWeapon;
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
}

/// <summary>
/// Keeps and logs the fade asked for; it renders nothing and stays in the scene.
/// </summary>
public class LevelLoadFade : MonoBehaviour
{
    public Color fadeColor;
    public float fadeLength;

    public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeIn)
    {
        fadeColor = color;
        this.fadeLength = fadeLength;
        Debug.Log("fade over " + fadeLength + " s");
    }
}
