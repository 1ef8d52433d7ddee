using System.IO;
using System.Linq;
using UnityEngine;

// The scripts keep static instances, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A player on the example's scenes, as its commands drive it.
static class Play
{
    // The saves of the last run are cleared when this run begins.
    static readonly string saves = Path.Combine(Path.GetTempPath(), "naval-defence-tests");

    static Play()
    {
        if (Directory.Exists(saves))
        {
            Directory.Delete(saves, true);
        }
    }

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(saves, System.Guid.NewGuid().ToString())).FullName;
    }

    // A fresh start on the scene, saving in a new folder unless one is given.
    public static void Start(string scene = "Menu", string folder = null)
    {
        PlayerLoop.Quit();
        Application.persistentDataPath = folder ?? NewFolder();
        Random.InitState(1);
        Scenes.Register();
        Program.Open(scene);
    }

    // Commands as the example reads them, separated by ';'; returns what they print.
    public static string Do(string commands)
    {
        StringWriter output = new StringWriter();
        Program.Play(new StringReader(commands.Replace(';', '\n')), output);
        return output.ToString();
    }

    public static T Find<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public static T[] All<T>() where T : class
    {
        return Object.FindObjectsOfType<T>();
    }

    // Yaw and pitch of the object's forward axis, in whole degrees.
    public static (double, double) Angles(string name)
    {
        Vector3 forward = GameObject.Find(name).transform.forward;
        return (System.Math.Round(System.Math.Atan2(forward.x, forward.z) * 180 / System.Math.PI), System.Math.Round(-System.Math.Asin(forward.y) * 180 / System.Math.PI));
    }

    public static bool Shown(string panel)
    {
        return Scenes.panels.Find(shown => shown.name == panel).activeInHierarchy;
    }

    // Runs until the condition holds, for at most the given seconds; tells whether it held.
    public static bool Until(System.Func<bool> condition, float seconds = 120)
    {
        for (int frames = 0; !condition() && frames < seconds * 50; frames++)
        {
            PlayerLoop.Run(0.02f);
        }
        return condition();
    }
}
