using UnityEngine;

/// <summary>
/// The inventory scene's script: Gun is the gun chosen there, read by the scene's game master.
/// </summary>
public class GunManager : MonoBehaviour
{
    public static int Gun;
}
