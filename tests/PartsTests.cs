/*
 * Each test builds the scene, then advances it with the base class's fixed-step Play. It works on
 * one component at a time, either through its public members or by placing objects at chosen
 * coordinates. The assertions read back engine state: labels, materials, text alpha, meter scale
 * and ink colours. Assert.True and Assert.False on a Unity object use its bool conversion, so
 * Assert.False(obj) means the object was destroyed.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scene's parts, called as the tutorial calls them.
public class PartsTests : SceneTest
{
    [Fact]
    public void SlashTogglesTheFpsReadout()
    {
        Play(0.5f);
        Assert.Empty(Engine.Labels);
        Play(0.1f, "Slash");
        // A single label must appear, shaped like "16.7 ms (60 fps)"; the regex checks only the
        // format, not the numbers.
        Assert.Matches(new Regex(@"^\d+\.\d ms \(\d+ fps\)$"), Assert.Single(Engine.Labels));
        Play(0.1f, "Slash");
        Assert.Empty(Engine.Labels);
    }

    [Fact]
    public void ColourMixerDestroysWhatEntersAndSwitchesTheMixing()
    {
        Play(0.1f);
        GameObject thing = new GameObject("Thing");
        thing.AddComponent<CircleCollider2D>();
        // Placed at (40, -40), which this test expects to lie inside the colour mixer's trigger so
        // that one more tenth of a second destroys it.
        thing.transform.position = new Vector3(40, -40);
        Play(0.1f);
        Assert.False(thing);
        Assert.Equal(Color.red, tutorial.redLayer.material.color);
        Assert.Equal(Color.blue, tutorial.blueLayer.material.color);
    }

    [Fact]
    public void AberrationFeedsTheMaterialAndIsRebuiltAfterDisable()
    {
        Play(0.1f);
        ChromaticAberrationCamera chromatic = Camera.main.GetComponent<ChromaticAberrationCamera>();
        chromatic.distortionOffsets = new Vector3(0.5f, 0.25f, 0.125f);
        Play(1f / 60f);
        Material material = Graphics.lastMaterial;
        Assert.Equal(chromatic.distortionOffsets.x, material.GetFloat("redOffset"));
        Assert.Equal(chromatic.distortionOffsets.z, material.GetFloat("blueOffset"));
        Assert.Equal(0.07f, material.GetFloat("distortionTime"), 4);
        Assert.Same(chromatic.NoiseTexture, material.GetTexture("_NoiseTexture"));

        chromatic.enabled = false;
        // Disabling the camera component must destroy the material it built, which the Unity bool
        // conversion then reports as false.
        Assert.False(material);
        chromatic.enabled = true;
        Play(1f / 60f);
        // After re-enabling, the next rendered frame builds a fresh material, which still carries
        // the same noise texture.
        Assert.NotSame(material, Graphics.lastMaterial);
        Assert.Same(chromatic.NoiseTexture, Graphics.lastMaterial.GetTexture("_NoiseTexture"));

        chromatic.enabled = false;
        // With no shader to build from, the next frame renders with no material, so lastMaterial
        // reads null.
        chromatic.curShader = null;
        chromatic.enabled = true;
        Play(1f / 60f);
        Assert.Null(Graphics.lastMaterial);
    }

    [Fact]
    public void TutorialTextFadesHoldsRepeatsAndFadesAway()
    {
        TutorialTextController text = Object.Instantiate(tutorial.tutorialTextPrefab, Vector3.zero, Quaternion.identity).GetComponent<TutorialTextController>();
        text.numRepeats = 1;
        text.startText("twice", 0.5f);
        // Play rounds to whole frames: 24 frames here leave the text invisible, and by 0.9 s (54
        // frames) it counts in Texts, which only lists alpha above zero.
        Play(0.4f);
        Assert.DoesNotContain("twice", Texts);
        Play(0.5f);
        Assert.Contains("twice", Texts);
        Play(3f);
        // At 3.9 s the text object still exists; by 5.4 s it has removed itself.
        Assert.True(text);
        Play(1.5f);
        Assert.False(text);

        text = Object.Instantiate(tutorial.tutorialTextPrefab, Vector3.zero, Quaternion.identity).GetComponent<TutorialTextController>();
        text.startText("forever");
        Play(1f);
        text.fadeAndDestroy();
        Play(0.45f);
        Assert.False(text);
    }

    [Fact]
    public void CoreMeterFollowsHealthAndClampsAtZero()
    {
        Play(0.1f);
        CentralAreaController core = Get<CentralAreaController>("CentralArea");
        core.setHealth(50);
        // Meter reads the HealthMeter's x scale, so 50 health shows as half scale and any negative
        // health shows as zero.
        Assert.Equal(0.5f, Meter);
        core.setHealth(-10);
        Assert.Equal(0f, Meter);
        Assert.Equal(41, GameObject.Find("HealthMeter").GetComponent<MeshFilter>().mesh.vertices.Length);
    }

    [Fact]
    public void EnemyIsPlacedAimedHitAndDestroyed()
    {
        Play(0.1f);
        GameObject square = Object.Instantiate(tutorial.enemyTypes[GameController.SQUARELAYER]);
        EnemyBaseClass enemy = square.GetComponent<EnemyBaseClass>();
        enemy.startEnemy(tutorial, 90f, 30f);
        // With 90 and 30 passed, the square sits at x = 30 and its up axis points along negative
        // x.
        Assert.Equal(30f, square.transform.position.x, 3);
        Assert.Equal(-1f, square.transform.up.x, 3);
        Assert.Equal(4, square.GetComponent<PolygonCollider2D>().GetTotalPointCount());

        // One frame after destroyEnemy(true), the square is gone, a particle clone exists, and
        // green ink ([0, 1, 0]) lies at the square's spot.
        enemy.destroyEnemy(true);
        Play(1f / 60f);
        Assert.False(square);
        Assert.NotNull(GameObject.Find("SquareParticles(Clone)"));
        Assert.Equal(new float[] { 0, 1, 0 }, InkAt(new Vector3(30, 0)));

        GameObject pentagon = Object.Instantiate(tutorial.enemyTypes[GameController.PENTLAYER]);
        // A hit on the pentagon, which was never started, leaves the object alive but removes its
        // EnemyBaseClass component.
        pentagon.GetComponent<EnemyBaseClass>().enemyHit();
        Play(1f / 60f);
        Assert.True(pentagon);
        Assert.Null(pentagon.GetComponent<EnemyBaseClass>());
    }

    [Fact]
    public void EnemyIgnoresTriggersUntilFadedInThenDiesToAPlayerBullet()
    {
        Play(0.1f, "Fire1");
        GameObject square = Object.Instantiate(tutorial.enemyTypes[GameController.SQUARELAYER]);
        square.GetComponent<EnemyBaseClass>().startEnemy(tutorial, 90f, 30f, 0f);
        GameObject bullet = new GameObject("PlayerBullet") { layer = 10 };
        bullet.AddComponent<CircleCollider2D>();
        bullet.transform.position = square.transform.position;
        // The bullet overlaps the square from the start, but both survive the first half second.
        // Toggling the bullet off and on afterwards makes it enter the trigger again, and that
        // contact kills both and scores 1.
        Play(0.5f);
        Assert.True(square && bullet);

        bullet.SetActive(false);
        Play(1f);
        bullet.SetActive(true);
        Play(2f / 60f);
        Assert.False(square);
        Assert.False(bullet);
        Assert.Equal("1", Get<TMPro.TextMeshPro>("ScoreText").text);
    }

    [Fact]
    public void InkOffTheCanvasIsSkippedOrReadAtTheEdge()
    {
        Play(0.1f);
        tutorial.createCircleAtWorldLoc(44.9f, -44.9f, GameController.PENTLAYER, 10);
        // A read past the canvas at (60, -60) is expected to return the pentagon's blue near that
        // corner, and the opposite corner at (60, 60) returns all zeros.
        Assert.Equal(new float[] { 0, 0, 1 }, tutorial.getColourAtScreenLoc(60f, -60f));
        Assert.Equal(new float[] { 0, 0, 0 }, tutorial.getColourAtScreenLoc(60f, 60f));
    }
}
