using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs and ad services that are ready and finish their videos,
/// opens its scene through the example, and reads the log and the status line.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();
    protected Scene scene;

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.ready = true;
        Advertisement.outcome = ShowResult.Finished;
        GoogleMobileAdsScript.Instance = new GoogleMobileAdsScript();
        Console.SetOut(log);
    }

    protected string Open(params string[] args)
    {
        scene = Program.Open(args);
        return scene.Status();
    }

    /// <summary>Types the lines and gives the status line after the last.</summary>
    protected string Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.True(scene.Type(line));
        }
        return scene.Status();
    }

    protected static void Has(string status, params string[] pairs)
    {
        foreach (string pair in pairs)
        {
            Assert.Contains(pair, status.Split(' '));
        }
    }

    protected int Logged(string line)
    {
        return log.ToString().Split(Environment.NewLine).Count(logged => logged == line);
    }
}
