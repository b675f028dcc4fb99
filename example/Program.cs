// The host's part, which Unity plays in the game: it builds a scene in code, as the scene file would,
// runs its frames and turns typed lines into button clicks.
// dotnet run --project example -- mission LEVEL GUN | survival GUN
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// Prints a status line after opening and after each typed line. It stops at end of input, or
    /// without a status when Type gives false because a click asked for another scene.
    /// </summary>
    static void Main(string[] args)
    {
        Scene scene = Open(args);
        Console.WriteLine(scene.Status());
        for (string line; (line = Console.ReadLine()) != null && scene.Type(line);)
        {
            Console.WriteLine(scene.Status());
        }
    }

    /// <summary>
    /// Takes the level and the gun as the level screen and the inventory leave them, then builds the
    /// scene and runs its first frame.
    /// </summary>
    public static Scene Open(params string[] args)
    {
        // Any first word but "mission" opens survival. Then args[1] is the gun, not the level.
        // "mission 3 4" sets level 3 and gun 4, and "survival 3" sets gun 3.
        bool mission = args[0] == "mission";
        if (mission)
        {
            LockingManagement.LevelNumber = int.Parse(args[1]);
        }
        // Set before the Scene is made, because its constructor already runs the first frame in
        // which the game master reads them.
        GunManager.Gun = int.Parse(args[mission ? 2 : 1]);
        return new Scene(mission);
    }
}

public class Scene
{
    /// <summary>
    /// Picks the game master and the objects built for it, and stays for the rebuild that a
    /// Restart-style click needs.
    /// </summary>
    readonly bool mission;
    /// <summary>
    /// dynamic lets one piece of code reach the fields of either game master by name at run time. A
    /// name the chosen type lacks throws only when reached.
    /// </summary>
    public dynamic master;
    public FPSPlayer player;
    GameObject[] panels;
    GameObject[] guns;

    public Scene(bool mission)
    {
        this.mission = mission;
        Build();
    }

    void Build()
    {
        // Unloading first clears the awake, started and coroutine sets, so a rebuild starts as
        // fresh as the first build. Index 1 is the mission and 2 is survival. levelToLoad is
        // cleared so Type sees only a request made after this build.
        Engine.Unload();
        Application.loadedLevel = mission ? 1 : 2;
        Application.levelToLoad = null;
        GameObject host = new GameObject("GameMaster");
        host.AddComponent<AudioSource>();
        // The cast gives both arms of the conditional one type.
        master = mission ? host.AddComponent<GameMaster>() : (MonoBehaviour)host.AddComponent<GameMaster2>();
        string[] names = { "GamePlayPanel", "PausePanel", "GameOverPanel", "LevelCompletPanel", "Instructions", "LoadingSplash" };
        // The names match public fields of the game master. Survival leaves out LevelCompletPanel,
        // and a field that is missing makes GetField return null and Set throw.
        panels = names.Where(name => mission || name != "LevelCompletPanel").Select(name => new GameObject(name)).ToArray();
        foreach (GameObject panel in panels)
        {
            Set(master, panel.name, panel);
        }
        master.HealthText = new GameObject("HealthText").AddComponent<Text>();
        master.healthimage = new GameObject("HealthBar").AddComponent<Image>();
        GameObject body = new GameObject("Player");
        player = body.AddComponent<FPSPlayer>();
        master.PlayerHealth = player;
        master.WeaponNo = body.AddComponent<PlayerWeapons>();
        body.AddComponent<AudioListener>();
        body.AddComponent<AudioSource>();
        GameObject start = new GameObject("StartPoint");
        // Tests expect the player here, at 10,0,10, once a game starts.
        start.transform.position = new Vector3(10, 0, 10);
        master.StartPoint = start;
        if (mission)
        {
            master.TimerTex = new GameObject("TimerText").AddComponent<Text>();
            master.enemyLeft = new GameObject("EnemyLeftText").AddComponent<Text>();
            GameObject[] spawnPoints = new GameObject[20];
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                spawnPoints[i] = new GameObject("SpawnPoint" + (i + 1));
                // SpawnPoint1 to SpawnPoint20 at x = 0, 5, … 95 and z = 50; index 3 becomes
                // SpawnPoint4 at 15,0,50.
                spawnPoints[i].transform.position = new Vector3(5 * i, 0, 50);
            }
            master.Levels = spawnPoints;
            // Defaults for levels that set none: 90 s shows as 01:30.
            master.TimeLeft = 90f;
            master.totalEnemy = 10;
        }
        else
        {
            // The prefab stays out of the scene and is not counted in fades; the second
            // LevelLoadFade is in the scene.
            master.levelLoadFadeObj = Engine.Prefab("LevelLoadFade");
            master.levelLoadFadeObj.AddComponent<LevelLoadFade>();
            new GameObject("LevelLoadFade").AddComponent<LevelLoadFade>();
        }
        GunLockManagemnt locks = new GameObject("GunLockManagemnt").AddComponent<GunLockManagemnt>();
        // Each gun object matches a public field of GunLockManagemnt by name, and its
        // WeaponBehavior feeds "owned" in Status.
        guns = new[] { "M1911", "MP5", "M8", "XM8", "shotgun", "sniper" }.Select(name => new GameObject(name)).ToArray();
        foreach (GameObject gun in guns)
        {
            gun.AddComponent<WeaponBehavior>();
            Set(locks, gun.name, gun);
        }
        // The first frame runs Awake, Start and Update, so the status read right after Open
        // already shows the game master's starting state.
        Engine.Frame();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    /// <summary>
    /// Runs one typed line: wait SECONDS, hit POINTS, kill COUNT (mission), or a click on the game
    /// master's public method of that name. False when a click asks for a scene that is not here.
    /// </summary>
    public bool Type(string line)
    {
        // Splitting into two parts keeps all the text after the first space as one argument,
        // spaces included. A bare word gives one part, which wait, hit and kill cannot use.
        string[] words = line.Split(' ', 2);
        switch (words[0])
        {
            case "wait":
                // Seconds become whole 0.02 s frames: "wait 1" is 50 frames and "wait 10.8" is
                // 540. A wait below half a frame runs none.
                for (int frames = (int)Math.Round(Number(words[1]) / Engine.frameLength); frames > 0; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "hit":
                player.hitPoints -= Number(words[1]);
                break;
            // Outside a mission, "kill" falls to default and is looked up as a method.
            case "kill" when mission:
                // The cast truncates: "kill 2.9" takes 2.
                master.totalEnemy -= (int)Number(words[1]);
                break;
            default:
                // DeclaredOnly keeps inherited members such as StartCoroutine and GetComponent
                // from being clicked.
                MethodInfo button = master.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (button == null)
                {
                    Console.WriteLine("no button: " + words[0]);
                    break;
                }
                // A one-parameter method gets the rest of the line, or null when there is none.
                button.Invoke(master, button.GetParameters().Length == 1 ? new object[] { words.ElementAtOrDefault(1) } : null);
                // LoadLevel(int) gives the index as a string, so a request for the open scene's
                // own index rebuilds it here. Any other request ends the session. LoadLevel has
                // already unloaded the scene.
                if (Application.levelToLoad == Application.loadedLevel.ToString())
                {
                    Build();
                }
                else if (Application.levelToLoad != null)
                {
                    Console.WriteLine("scene: " + Application.levelToLoad);
                    return false;
                }
                break;
        }
        return true;
    }

    /// <summary>One line of key=value pairs.</summary>
    public string Status()
    {
        Vector3 at = player.transform.position;
        List<string> pairs = new List<string>
        {
            "panel=" + master.PanelName,
            "shown=" + Names(panels.Where(panel => panel.activeSelf).Select(panel => panel.name)),
            "timeScale=" + Format(Time.timeScale),
        };
        if (mission)
        {
            pairs.Add("timer=" + master.TimerTex.text);
        }
        pairs.Add("health=" + master.HealthText.text);
        pairs.Add("bar=" + Format(master.healthimage.fillAmount));
        if (mission)
        {
            pairs.Add("enemies=" + master.enemyLeft.text);
            // Instantiate names each copy with "(Clone)" added, and each GameObject has one
            // Transform, so this counts active enemy copies.
            pairs.Add("spawned=" + UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Enemy(Clone)"));
        }
        pairs.Add("weapon=" + master.WeaponNo.firstWeapon);
        pairs.Add("music=" + (master.GetComponent<AudioSource>().isPlaying ? "playing" : "stopped"));
        // All is true on no sources as well.
        pairs.Add("muted=" + (UnityEngine.Object.FindObjectsOfType<AudioSource>().All(audio => audio.mute) ? "yes" : "no"));
        pairs.Add("player=" + Format(at.x) + "," + Format(at.y) + "," + Format(at.z));
        pairs.Add("owned=" + Names(guns.Where(gun => gun.GetComponent<WeaponBehavior>().haveWeapon).Select(gun => gun.name)));
        if (mission)
        {
            // Range(2, 9) gives 2 to 10, so the keys are L2 to L10. A missing key reads 0 and is
            // left out.
            pairs.Add("unlocked=" + Names(Enumerable.Range(2, 9).Select(level => "L" + level).Where(key => PlayerPrefs.GetInt(key) == 1)));
        }
        else
        {
            pairs.Add("fades=" + UnityEngine.Object.FindObjectsOfType<LevelLoadFade>().Length);
        }
        return string.Join(" ", pairs);
    }

    static string Names(IEnumerable<string> names)
    {
        // "none" keeps a pair from ending in an empty value.
        return names.Any() ? string.Join(",", names) : "none";
    }

    static string Format(float number)
    {
        // At most three decimals with the zeros dropped and a point in every culture: 0.736f gives
        // "0.736" and 1 gives "1".
        return number.ToString("0.###", CultureInfo.InvariantCulture);
    }

    static float Number(string text)
    {
        // Invariant culture, so "26.4" parses the same everywhere.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
