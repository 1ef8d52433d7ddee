/*
 * The start: does the host's part of the Unity player for the game. It registers the scenes,
 * loads Menu and plays the commands read from standard input, one a line (see README). An
 * optional first argument is the folder the game saves in.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text: Main sets the save folder if one is given, then registers the scenes,
/// opens Menu and hands standard input to Play. Register runs first because Open loads a scene by
/// the name Register gave it. Play splits each line into words and maps the first word to one
/// PlayerLoop call. Show prints a snapshot of what is visible: scene and time, shown panels, texts,
/// buttons, gauges, bodies, animator states, playing sounds, saved prefs, and Base's coins and open
/// levels. A malformed command prints the usage line and the loop goes on.
/// </summary>
public static class Program
{
    const string Usage = "commands: click NAME, press NAME, drag NAME X Y, release NAME, axis NAME VALUE, key NAME, wait SECONDS, load SCENE, show, quit";

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            // Set before any scene is built, so every script of every scene sees the chosen
            // folder.
            Application.persistentDataPath = args[0];
        }
        Scenes.Register();
        Open("Menu");
        Play(Console.In, Console.Out);
    }

    public static void Play(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops doubled spaces, so a blank line gives an empty array;
            // FirstOrDefault then yields null, and case null skips the line.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null: break;
                    case "click": PlayerLoop.Click(words[1]); break;
                    case "press": PlayerLoop.Press(words[1]); break;
                    // "drag Knob 10 -5" gives Vector2(10, -5).
                    case "drag": PlayerLoop.Drag(words[1], new Vector2(Number(words[2]), Number(words[3]))); break;
                    case "release": PlayerLoop.Release(words[1]); break;
                    case "axis": PlayerLoop.SetAxis(words[1], Number(words[2])); break;
                    // An unknown key name makes Enum.Parse throw ArgumentException, which is
                    // caught below.
                    case "key": PlayerLoop.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                    // "wait 1.5" runs the loop for 1.5 seconds of game time.
                    case "wait": PlayerLoop.Run(Number(words[1])); break;
                    case "load": Open(words[1]); break;
                    case "show": Show(output); break;
                    // Returning ends Play, and with it Main; the end of input does the same.
                    case "quit": return;
                    default: output.WriteLine(Usage); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is System.Collections.Generic.KeyNotFoundException)
            {
                output.WriteLine(Usage);
            }
        }
    }

    // Loads the scene and runs its first frame.
    public static void Open(string scene)
    {
        PlayerLoop.Load(scene);
        PlayerLoop.Run(0.02f);
    }

    static float Number(string word)
    {
        // InvariantCulture makes "0.5" parse with a decimal point whatever the machine's locale
        // is.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // What a player would see and hear.
    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + PlayerLoop.scene + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + ", time scale " + Time.timeScale);
        // The truth test skips destroyed panels; activeInHierarchy counts a panel under a hidden
        // parent as hidden.
        output.WriteLine("shown: " + string.Join(", ", Scenes.panels.Where(panel => panel && panel.activeInHierarchy).Select(panel => panel.name)));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            output.WriteLine("text " + text.gameObject.name + ": " + text.text);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            // Yellow only on an exact match of all four colour fields; any other colour prints as
            // white.
            output.WriteLine("button " + button.gameObject.name + (button.enabled ? "" : " disabled") + (button.image.color.Equals(Color.yellow) ? ", yellow" : ", white"));
        }
        // Find gives null when a name is missing, so the gauges print only in a level scene, where
        // all three exist.
        GameObject health = GameObject.Find("HealthBar1"), kills = GameObject.Find("KillBar1"), cannon = GameObject.Find("Cannon");
        if (health && kills && cannon)
        {
            Vector3 aim = cannon.transform.forward;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "bars: health {0:F2}, kills {1:F2}", health.transform.localScale.x, kills.transform.localScale.x));
            // Yaw is atan2(x, z): a forward of (1, 0, 1) gives 45. Pitch is minus asin(y): a
            // forward of (0, 0.5, 0.866) gives -30, so a raised barrel shows a negative pitch.
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "cannon: yaw {0:F1}, pitch {1:F1}", Math.Atan2(aim.x, aim.z) * 180 / Math.PI, (0 - Math.Asin(aim.y)) * 180 / Math.PI));
        }
        GameObject knob = GameObject.Find("Knob"), water = GameObject.Find("Water");
        if (knob)
        {
            Vector2 at = knob.GetComponent<Image>().rectTransform.anchoredPosition;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "knob at {0:F1}, {1:F1}", at.x, at.y));
        }
        if (water)
        {
            Vector4 offset = water.GetComponent<Renderer>().sharedMaterial.GetVector("_WaveOffset");
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "water: wave offset ({0:F3}, {1:F3}, {2:F3}, {3:F3})", offset.x, offset.y, offset.z, offset.w));
        }
        // The Weapon tag is left out so the player's own collider is not listed; ships, shells,
        // mines and planes are.
        foreach (Collider body in UnityEngine.Object.FindObjectsOfType<Collider>().Where(body => body.tag != "Weapon"))
        {
            // An enemy ship's health bar, while its canvas is shown.
            Transform canvas = Enumerable.Range(0, body.transform.childCount).Select(body.transform.GetChild).FirstOrDefault(child => child.gameObject.name == "HealthCanvas" && child.gameObject.activeSelf);
            // Child 0 of the canvas is the bar, whose x scale is printed. No shown canvas gives
            // null, which tests false, so nothing is added to the line.
            output.WriteLine(body.gameObject.name + " " + body.tag + " at " + body.transform.position + (canvas ? string.Format(CultureInfo.InvariantCulture, ", health bar {0:F2}", canvas.GetChild(0).localScale.x) : ""));
        }
        // An animator that was never played has a null state and is skipped.
        foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>().Where(animator => animator.state != null))
        {
            output.WriteLine("animator " + animator.gameObject.name + ": " + animator.state);
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(source => source.isPlaying))
        {
            output.WriteLine("sound " + source.gameObject.name + ": " + source.clip.name);
        }
        output.WriteLine("Result " + PlayerPrefs.GetInt("Result") + ", PlayerHealt " + PlayerPrefs.GetFloat("PlayerHealt"));
        // Level 1 is always listed; levels[i] for i from 1 to 9 opens level i + 1, so levels[1]
        // true prints " 2".
        output.WriteLine("coins " + Base.instance.gameCoins + ", open levels: 1" + string.Concat(Enumerable.Range(1, 9).Where(i => Base.instance.levels[i]).Select(i => " " + (i + 1))));
    }
}
