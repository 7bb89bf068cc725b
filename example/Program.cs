/*
 * Drives the game from text commands: Main sets the save folder, registers the scenes, loads
 * StartScreen and hands each input line to Run. Run matches the words against the command forms
 * and turns them into Engine calls. Only tap, wait and key advance frames, so game time passes
 * only through those commands. Screen reads the live scene back with Camera.main's world-to-screen
 * mapping, which the tap forms also use, so a position that screen prints can be typed back as tap
 * X Y.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: plays the engine's part. It loads StartScreen, then reads commands from standard input
/// until its end or until the game quits. The save folder comes from the GAME_SAVE_DIR setting, by
/// default the current directory.
/// </summary>
public static class Program
{
    const string Usage = "commands: tap X Y (screen pixels, 720 x 1280) | tap NAME | wait SECONDS | key Escape | screen";

    public static void Main()
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Application.persistentDataPath;
        Scenes.Register();
        Engine.LoadScene("StartScreen");
        Console.WriteLine(Usage);
        string line;
        // QuitRequested is checked before each read, so a quit during one command ends the loop
        // without waiting for another line.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        // RemoveEmptyEntries absorbs extra spaces. A blank line gives no words, matches no branch
        // and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        KeyCode key;
        // A three-word tap whose coordinates don't both parse, such as tap 10 abc, fails every
        // branch and prints the usage.
        if (words.Length == 3 && words[0] == "tap" && Number(words[1], out x) && Number(words[2], out y))
        {
            Engine.Tap(new Vector2(x, y));
        }
        else if (words.Length == 2 && words[0] == "tap")
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                Console.WriteLine("no active object is named " + words[1]);
                return;
            }
            // The object's world position becomes screen pixels, so a tap by name takes the same
            // path as a tap by pixels at its centre.
            Engine.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
        }
        else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out x))
        {
            // Wait runs seconds / 0.02 frames, rounded: wait 1 gives 50 frames and wait 0.005
            // gives none.
            Engine.Wait(x);
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
        {
            Engine.Key(key);
        }
        else if (words.Length == 1 && words[0] == "screen")
        {
            Screen();
        }
        else if (words.Length > 0)
        {
            Console.WriteLine(Usage);
        }
    }

    /// <summary> The scene's name, every active label's text, every active tagged object and the buttons in view. </summary>
    static void Screen()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject obj in Engine.Active().ToList())
        {
            string text = obj.GetComponent<GUIText>()?.text ?? obj.GetComponent<TextMesh>()?.text;
            Vector3 at = Camera.main.WorldToScreenPoint(obj.transform.position);
            if (text != null)
            {
                Console.WriteLine("label " + obj.name + ": " + text);
                continue;
            }
            // An untagged object is listed only if it has a collider and a screen x from 0 to 720;
            // only x is tested. An upgrade button at world x 18.4 maps to x 2200 while the camera
            // is at x 0, so it stays hidden.
            if (obj.tag == "Untagged" && (obj.collider2D == null || at.x < 0 || at.x > 720))
            {
                continue;
            }
            string tag = obj.tag == "Untagged" ? "" : " [" + obj.tag + "]";
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            // White is the SpriteRenderer default, so a colour is printed only when it has
            // changed.
            string colour = sprite == null || sprite.color.Equals(Color.white) ? "" : " " + sprite.color;
            string off = obj.renderer != null && !obj.renderer.enabled ? " (off)" : "";
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} at {2:0} {3:0}{4}{5}", obj.name, tag, at.x, at.y, colour, off));
        }
    }

    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
