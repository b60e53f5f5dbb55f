/*
 * Serves as the base for the scene tests. The constructor points PlayerPrefs at a temp file and
 * rebuilds the scene. The static helpers advance Engine in 1/60 s steps and read its shared static
 * state, which is why test parallelisation is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the tutorial scene as example/ builds it, frame by frame at 60 a second.
public abstract class SceneTest
{
    protected readonly TutorialController tutorial;

    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tutorial-tests", "PlayerPrefs.txt");
        tutorial = TutorialScene.Build();
    }

    protected static void Play(float seconds, string press = null)
    {
        if (press != null)
        {
            // The press is queued before stepping, so the first stepped frame sees it.
            Engine.Press(press);
        }
        // Seconds are rounded to whole frames: 0.1 runs 6 steps, 1f/60f runs 1, and anything under
        // 1/120 runs none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1f / 60f);
        }
    }

    // Plays until done() holds, checked after every frame; fails after max seconds.
    protected static void PlayUntil(Func<bool> done, float max)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < max * 60, "not reached in time");
            Engine.Step(1f / 60f);
        }
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static T First<T>() where T : Component
    {
        // The lambda c => c uses Unity's bool conversion, so missing or destroyed components are
        // skipped.
        return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c);
    }

    protected static IEnumerable<string> Texts
    {
        get { return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TextMeshPro>()).Where(t => t && t.alpha > 0).Select(t => t.text); }
    }

    protected static float Meter { get { return GameObject.Find("HealthMeter").transform.localScale.x; } }

    protected static List<string> Sounds
    {
        get { return Get<MusicController>("MusicController").soundSource.oneShots.Select(c => c.name).ToList(); }
    }

    protected static float[] InkAt(Vector3 p) { return First<GameController>().getColourAtScreenLoc(p.x, p.y); }
}
