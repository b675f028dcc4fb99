using UnityEngine;

/// <summary>
/// The level screen's script: LevelNumber is the level chosen there, read by GameMaster.
/// </summary>
public class LockingManagement : MonoBehaviour
{
    public static int LevelNumber;
}
