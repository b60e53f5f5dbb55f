/*
 * Drives the tutorial scene through simulated play and checks what it shows, plays and loads at
 * each point, from the title to the hand-off to MainScene. Each test replays from the start: it
 * presses Fire1 (or Back) in its first Play call and then advances to a fixed time that lands
 * inside one tutorial state. Several tests poll with PlayUntil and keep a value from the last
 * frame before an object disappears. They then compare the health Meter, the ink under a position,
 * and the texts and sounds present.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tutorial's states, from the title to MainScene, and its pause menu.
public class TutorialTests : SceneTest
{
    [Fact]
    public void TitleCyclesHintsAndSlidesTheGuideIn()
    {
        Play(0.5f);
        Assert.Contains("[Fire] for tutorial", Texts);
        Assert.Contains("[Pause] to skip", Texts);
        Assert.False(Get<MusicController>("MusicController").musicSource.isPlaying);
        // The guide is still sliding in: after half a second it is within 1 unit of x = 20, and by
        // 5.5 seconds it has reached 0.
        Assert.Equal(20f, GameObject.Find("ControlController").transform.position.x, 1f);
        Assert.Null(GameObject.Find("PauseItems"));
        Assert.True(Camera.main.GetComponent<ChromaticAberrationCamera>().enabled);
        Play(5f);
        Assert.Contains("[Fire] for tutorial", Texts);
        Assert.Equal(0f, GameObject.Find("ControlController").transform.position.x);
        Assert.Equal(-25f, GameObject.Find("rotateText").transform.position.x, 3);
    }

    [Fact]
    public void QualityLevelZeroTurnsAberrationOff()
    {
        QualitySettings.SetQualityLevel(0);
        Play(0.1f);
        // The quality level is restored before the assert, so a failing assert cannot leave level
        // 0 set.
        QualitySettings.SetQualityLevel(2);
        Assert.False(Camera.main.GetComponent<ChromaticAberrationCamera>().enabled);
    }

    [Fact]
    public void FireStartsTheTutorial()
    {
        Play(1.5f, "Fire1");
        Assert.DoesNotContain("[Fire] for tutorial", Texts);
        Assert.Null(GameObject.Find("ControlController"));
        Assert.Equal(0f, Get<MeshRenderer>("MaskQuad").material.color.a);
        Assert.Equal("TutorialMusic", Get<MusicController>("MusicController").musicSource.clip.name);
        Assert.Equal("1", Get<TMPro.TextMeshPro>("TimeText").text);
        // Five Ammo objects are expected on the z = -1 plane once the tutorial has started.
        Assert.Equal(5, Engine.Objects.FindAll(g => g.name == "Ammo" && g.transform.position.z == -1f).Count);
        Assert.Contains(Texts, t => t.StartsWith("Welcome to"));
        Assert.DoesNotContain("< CORE", Texts);
        Play(4f);
        // The "< CORE" label is absent at 1.5 seconds and present by 5.5 seconds.
        Assert.Contains("< CORE", Texts);
    }

    [Fact]
    public void BackOnTheTitleSkipsToMainScene()
    {
        Play(0.1f, "Back");
        Assert.Equal("MainScene", Engine.LoadedScene);
    }

    [Fact]
    public void State2HitsTheCoreAndTheAberrationDecays()
    {
        Play(16.1f, "Fire1");
        Assert.Equal(0.8f, Meter, 3);
        Assert.Contains("Hurt", Sounds);
        ChromaticAberrationCamera chromatic = Camera.main.GetComponent<ChromaticAberrationCamera>();
        // The offset is above 0.005 right after the hit and falls below 0.001 within 1.5 seconds.
        Assert.True(chromatic.distortionOffsets.x > 0.005f);
        Play(1.5f);
        Assert.True(chromatic.distortionOffsets.x < 0.001f);
    }

    [Fact]
    public void PentagonOrbitsLeavesInkAndCostsHealthAtTheCore()
    {
        Play(25.5f, "Fire1");
        PentagonEnemy pentagon = First<PentagonEnemy>();
        Vector3 start = pentagon.transform.position;
        Play(1f);
        // The angle is measured from the y axis with Atan2(x, y), so the difference is the orbit's
        // sweep over one second. A result between 7 and 9 degrees means the pentagon turns about 8
        // degrees per second around the origin.
        double turned = Math.Atan2(pentagon.transform.position.x, pentagon.transform.position.y) - Math.Atan2(start.x, start.y);
        Assert.InRange(Math.Abs(turned) / Mathf.Deg2Rad, 7, 9);
        Assert.Equal(new float[] { 0, 0, 1 }, InkAt(start));

        Vector3 last = start;
        float before = 0;
        // While the pentagon exists, its position and the Meter are saved each frame. When it is
        // gone, last and before hold their values from the frame before it was destroyed.
        PlayUntil(() => { if (pentagon) { last = pentagon.transform.position; before = Meter; } return !pentagon; }, 15f);
        Assert.Equal(before - 0.2f, Meter, 3);
        Assert.NotNull(GameObject.Find("PentagonParticles(Clone)"));
        // The ink check is 1.5 units to the right of the pentagon's last position and reads the
        // third component.
        Assert.Equal(1f, InkAt(last + new Vector3(1.5f, 0))[2]);
        Play(2.1f);
        Assert.Null(GameObject.Find("PentagonParticles(Clone)"));
    }

    [Fact]
    public void SquareWeaves()
    {
        Play(30.5f, "Fire1");
        SquareEnemy square = First<SquareEnemy>();
        float widest = 0;
        // Widest tracks the largest |x| until the square drops below y = 25. Staying on the x = 0
        // line would leave it at 0.
        PlayUntil(() => { widest = Math.Max(widest, Math.Abs(square.transform.position.x)); return square.transform.position.y < 25; }, 10f);
        Assert.True(widest > 1f);
        Assert.Equal(1f, InkAt(new Vector3(0, 35))[1]);
    }

    [Fact]
    public void TriangleShootsAndItsBulletsHitTheCore()
    {
        Play(35.1f, "Fire1");
        PlayUntil(() => GameObject.Find("EnemyBullet(Clone)"), 8f);
        Assert.Contains("Shot", Sounds);
        GameObject bullet = GameObject.Find("EnemyBullet(Clone)");
        float before = 0;
        // Same last-frame capture as the pentagon test: each bullet hit should drop the Meter by
        // 0.05, against 0.2 for the pentagon.
        PlayUntil(() => { if (bullet) { before = Meter; } return !bullet; }, 8f);
        Assert.Equal(before - 0.05f, Meter, 3);
        Assert.Contains("LightHurt", Sounds);
    }

    [Fact]
    public void TriangleLearnsToWeaveFromTheMagentaLine()
    {
        Play(50.5f, "Fire1");
        Assert.Equal(1f, InkAt(new Vector3(0, 22))[1]);
        Assert.Equal(1f, InkAt(new Vector3(0, 14))[1]);
        Assert.Equal("5", Get<TMPro.TextMeshPro>("ScoreText").text);
        Play(1f);
        TriangleEnemy triangle = First<TriangleEnemy>();
        float widest = 0;
        PlayUntil(() => { widest = Math.Max(widest, Math.Abs(triangle.transform.position.x)); return triangle.transform.position.y < 12; }, 12f);
        Assert.True(widest > 0.5f);
        GameObject outline = Engine.Objects.Find(g => g.name == "OuterBorder" && g.transform.parent == triangle.transform);
        Assert.Equal(Color.white, outline.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void State8ClosesTheMaskAndLoadsMainScene()
    {
        Play(68f, "Fire1");
        Assert.Contains("Good luck!", Texts);
        Assert.Null(Engine.LoadedScene);
        PlayUntil(() => Engine.LoadedScene != null, 5f);
        Assert.Equal("MainScene", Engine.LoadedScene);
        // The load arrives later than four seconds after the 68-second mark.
        Assert.True(Time.time > 72f);
    }

    [Fact]
    public void PauseMenuChangesSettingsResumesAndQuits()
    {
        Play(2f, "Fire1");
        Play(0.5f, "Back");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(Color.yellow, Get<TMPro.TextMeshPro>("ContinueOption").color);
        Assert.Equal("2", Get<TMPro.TextMeshPro>("TimeText").text);
        Play(0.1f, "Up");
        Play(0.1f, "Up");
        Play(0.1f, "Fire1");
        // The test reads back whatever volume two Ups and a Fire1 produced rather than a fixed
        // value. The source volume is that value over ten, so a volume of 7 gives 0.7.
        int volume = GlobalVariables.musicVolume;
        Assert.Equal("Music Volume: " + volume, Get<TMPro.TextMeshPro>("MusicVolumeToggle").text);
        Assert.Equal(volume / 10f, Get<MusicController>("MusicController").musicSource.volume);

        Play(0.1f, "Back");
        Assert.Null(GameObject.Find("PauseItems"));
        Play(1f);
        // TimeText stayed at "2" while timeScale was 0, and it advances to "3" after resuming.
        Assert.Equal("3", Get<TMPro.TextMeshPro>("TimeText").text);

        Play(0.1f, "Back");
        Play(0.1f, "Down");
        Play(0.1f, "Fire1");
        Assert.Equal("MainScene", Engine.LoadedScene);
        Assert.Equal(1f, Time.timeScale);
        // The volume chosen in the menu must be written to the PlayerPrefs file when quitting.
        Assert.Contains("MusicVolume=" + volume, File.ReadAllText(PlayerPrefs.path));
    }
}
