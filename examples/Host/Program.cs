// The host: does Unity's part for the game in src/. It builds the scenes (Scenes.cs), runs frames of
// 1/60 s and takes the players' input from commands typed on standard input, one a line:
//   press NAME | release NAME | axis NAME VALUE | wait SECONDS | show
// What plays on the speakers and each scene load is printed when it happens, with the time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        Run(Console.In);
    }

    /// <summary>Builds scene "Menu" and runs its first frame.</summary>
    public static void Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Engine.Step();
    }

    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            switch (words[0])
            {
                case "press": Input.SetButton(words[1], true); break;
                case "release": Input.SetButton(words[1], false); break;
                case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "wait":
                    for (int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
                    {
                        Engine.Step();
                    }
                    break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
    }

    /// <summary>Prints each active object: position, turn, parent, and what it shows.</summary>
    private static void Show()
    {
        Console.WriteLine($"[{Time.unscaledTime:0.00}] show");
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Transform t = g.transform;
            Vector3 right = t.rotation * Vector3.right;
            float angle = MathF.Round(Mathf.Atan2(right.y, right.x) * Mathf.Rad2Deg);
            string line = $"  {g.name} {t.position}" + (angle != 0 ? $" turned {angle}" : "") + (t.parent != null ? " in " + t.parent.gameObject.name : "");
            if (t.localScale.ToString() != Vector3.one.ToString())
            {
                line += $" scale {t.localScale}";
            }
            Text text = g.GetComponent<Text>();
            SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
            CanvasGroup group = g.GetComponent<CanvasGroup>();
            line += (text != null ? $" text \"{text.text}\"" + Colour(text.color) : "") + (sprite != null ? $" sprite {sprite.sprite?.name}" + Colour(sprite.color) : "") + (group != null ? $" alpha {group.alpha:0.00}" : "");
            Console.WriteLine(line);
        }
    }

    private static string Colour(Color colour) => colour.ToString() == Color.white.ToString() ? "" : " colour " + colour;
}
