// Plays the tutorial scene at 60 frames a second and prints what the screen would show.
// Arguments: presses as Button@seconds (Fire1, Back, Up, Down, or a KeyCode name such as Slash),
// and the seconds to run (120 unless given); it stops early when the scene asks for another scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    static int oneShotsShown;

    public static void Main(string[] args)
    {
        float seconds = 120f;
        List<(string button, int frame)> presses = new List<(string, int)>();
        foreach (string arg in args)
        {
            string[] parts = arg.Split('@');
            if (parts.Length == 2)
            {
                presses.Add((parts[0], (int)Math.Round(float.Parse(parts[1], CultureInfo.InvariantCulture) * 60)));
            }
            else
            {
                seconds = float.Parse(arg, CultureInfo.InvariantCulture);
            }
        }

        TutorialScene.Build();
        for (int frame = 1; frame <= seconds * 60 && Engine.LoadedScene == null; frame++)
        {
            List<string> pressed = presses.Where(p => p.frame == frame).Select(p => p.button).ToList();
            pressed.ForEach(Engine.Press);
            Engine.Step(1f / 60f);
            if (pressed.Count > 0 || frame % 60 == 0)
            {
                show(frame / 60f, pressed);
            }
        }
        Console.WriteLine(Engine.LoadedScene == null ? "Stopped." : "Scene asked for: " + Engine.LoadedScene);
    }

    static string f(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static void show(float time, List<string> pressed)
    {
        Console.WriteLine($"== {f(time)} s, timeScale {f(Time.timeScale)}" + (pressed.Count > 0 ? ", pressed " + string.Join(" ", pressed) : ""));
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && g.transform.position.z < 50))
        {
            TextMeshPro t = g.GetComponent<TextMeshPro>();
            if (t && t.text != "" && t.alpha > 0)
            {
                Console.WriteLine($"  text \"{t.text.Replace("\n", "\\n")}\" at {g.transform.position} colour {(int)(t.color.r * 255):X2}{(int)(t.color.g * 255):X2}{(int)(t.color.b * 255):X2} alpha {f(t.alpha)}");
            }
            EnemyBaseClass enemy = g.GetComponent<EnemyBaseClass>();
            if (enemy)
            {
                Console.WriteLine($"  enemy {enemy.GetType().Name} at {g.transform.position}, outline {f(Engine.Objects.First(o => o.name == "OuterBorder" && o.transform.parent == g.transform).GetComponent<MeshRenderer>().material.color.r)}");
            }
        }
        Console.WriteLine("  ammo " + Engine.Objects.Count(g => g.name == "Ammo" && g.transform.position.z < 50));
        Engine.Labels.ForEach(l => Console.WriteLine("  label " + l));
        GameObject meter = GameObject.Find("HealthMeter");
        if (meter)
        {
            Console.WriteLine("  core meter " + f(meter.transform.localScale.x));
        }
        string ink = "";
        foreach (string layer in new[] { "RedInk", "GreenInk", "BlueInk" })
        {
            GameObject quad = GameObject.Find(layer);
            Texture2D texture = quad ? (Texture2D)quad.GetComponent<MeshRenderer>().material.mainTexture : null;
            int painted = 0;
            for (int x = 0; texture && x < texture.width; x++)
            {
                for (int y = 0; y < texture.height; y++)
                {
                    painted += texture.GetPixel(x, y).a > 0 ? 1 : 0;
                }
            }
            ink += $" {layer} {painted}";
        }
        Console.WriteLine("  ink pixels:" + ink);
        GameObject musicObject = GameObject.Find("MusicController");
        if (musicObject)
        {
            MusicController music = musicObject.GetComponent<MusicController>();
            List<AudioClip> shots = music.soundSource.oneShots;
            Console.WriteLine("  music " + (music.musicSource.isPlaying ? music.musicSource.clip.name + " at volume " + f(music.musicSource.volume) : "stopped")
                + "; sounds: " + string.Join(" ", shots.Skip(oneShotsShown).Select(c => c.name)));
            oneShotsShown = shots.Count;
        }
        GameObject mask = GameObject.Find("MaskQuad");
        if (mask)
        {
            Console.WriteLine("  mask alpha " + f(mask.GetComponent<MeshRenderer>().material.color.a));
        }
    }
}
