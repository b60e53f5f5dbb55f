// Does Unity's part for the tutorial scene: builds its objects and sets what the Inspector would set.
using TMPro;
using UnityEngine;

public static class TutorialScene
{
    // Enemies and their bullets sit on their own layers.
    public const int ENEMY = 11, ENEMY_BULLET = 12;

    static Material solid;
    static GameObject prefabs;

    static GameObject prefab(string name)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(prefabs.transform);
        return g;
    }

    static T place<T>(string name, float x, float y, float z = 0f) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g.AddComponent<T>();
    }

    static MeshRenderer quad(string name, float size, float z, Color colour, Texture texture)
    {
        MeshRenderer r = place<MeshRenderer>(name, 0, 0, z);
        r.transform.localScale = new Vector3(size, size, 1);
        r.material = new Material(solid) { color = colour, mainTexture = texture };
        return r;
    }

    static TextMeshPro text(string name, float x, float y, string value = "")
    {
        TextMeshPro t = place<TextMeshPro>(name, x, y, -1f);
        t.text = value;
        return t;
    }

    static GameObject enemy<T>(string name, GameObject bullet, GameObject[] particles) where T : EnemyBaseClass, new()
    {
        GameObject g = prefab(name);
        g.layer = ENEMY;
        g.AddComponent<PolygonCollider2D>();
        T e = g.AddComponent<T>();
        e.SolidColour = e.InvertColour = solid;
        e.bulletPrefab = bullet;
        e.particleSystems = particles;
        return g;
    }

    static AudioClip clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static TutorialController Build()
    {
        Engine.Clear();
        solid = new Material(new Shader()) { name = "SolidColour" };
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject tutorialText = prefab("TutorialText");
        tutorialText.tag = "TutorialText";
        tutorialText.AddComponent<TextMeshPro>();
        tutorialText.AddComponent<TutorialTextController>();
        GameObject controlText = prefab("ControlText");
        controlText.AddComponent<TextMeshPro>().fontSize = 32;
        GameObject line = prefab("Line");
        line.AddComponent<LineRenderer>();

        GameObject bullet = prefab("EnemyBullet");
        bullet.layer = ENEMY_BULLET;
        bullet.AddComponent<PolygonCollider2D>();
        bullet.AddComponent<EnemyBulletController>().SolidColour = solid;
        GameObject[] particles = { prefab("TriangleParticles"), prefab("SquareParticles"), prefab("PentagonParticles") };
        foreach (GameObject p in particles)
        {
            p.AddComponent<DestroyParticles>();
        }
        GameObject[] enemies =
        {
            enemy<TriangleEnemy>("Triangle", bullet, particles),
            enemy<SquareEnemy>("Square", bullet, particles),
            enemy<PentagonEnemy>("Pentagon", bullet, particles),
        };
        Physics2D.IgnoreLayerCollision(ENEMY, ENEMY);
        Physics2D.IgnoreLayerCollision(ENEMY, ENEMY_BULLET);
        Physics2D.IgnoreLayerCollision(ENEMY_BULLET, ENEMY_BULLET);

        // Ink canvases of 1024 pixels over 90 units; enemies start at half that width.
        MeshRenderer red = quad("RedInk", 90, 3, Color.cyan, new Texture2D(1024, 1024));
        MeshRenderer green = quad("GreenInk", 90, 2, Color.magenta, new Texture2D(1024, 1024));
        MeshRenderer blue = quad("BlueInk", 90, 1, Color.yellow, new Texture2D(1024, 1024));

        Camera camera = place<Camera>("Main Camera", 0, 0, -20);
        camera.gameObject.tag = "MainCamera";
        ChromaticAberrationCamera chromatic = camera.gameObject.AddComponent<ChromaticAberrationCamera>();
        chromatic.curShader = new Shader();
        chromatic.NoiseTexture = new Texture2D(64, 64);
        chromatic.distortionFrequency = 1f;
        camera.gameObject.AddComponent<FPSDisplay>();

        text("TimeText", -20, -2);
        text("ScoreText", -20, 2);
        GameObject pauseItems = new GameObject("PauseItems");
        string[] items = { "QualityToggle", "AberrationToggle", "SpinSpeedToggle", "MusicVolumeToggle", "SoundVolumeToggle", "ContinueOption", "QuitOption" };
        for (int i = 0; i < items.Length; i++)
        {
            text(items[i], 0, 12 - i * 4, i == 5 ? "Continue" : i == 6 ? "Quit" : "").transform.SetParent(pauseItems.transform);
        }

        MusicController music = place<MusicController>("MusicController", 0, 0);
        music.musicSource = music.gameObject.AddComponent<AudioSource>();
        music.soundSource = music.gameObject.AddComponent<AudioSource>();
        music.tutorialMusic = clip("TutorialMusic");
        music.hurtSound = clip("Hurt");
        music.lightHurtSound = clip("LightHurt");
        music.shotSound = clip("Shot");
        music.enemySpawnSounds = new AudioClip[] { clip("TriangleSpawn"), clip("SquareSpawn"), clip("PentagonSpawn") };

        CentralAreaController core = place<CentralAreaController>("CentralArea", 0, 0);
        core.SolidColour = solid;
        core.gameObject.layer = 8;
        core.gameObject.AddComponent<CircleCollider2D>().radius = 4.1f;

        ControlController controls = place<ControlController>("ControlController", 40, 0, -9);
        controls.SolidColour = solid;
        controls.controlText = controlText;
        controls.linePrefab = line;

        // Off every enemy's path: enemies only move inwards from 45 units.
        place<ColourMixerController>("ColourMixer", 40, -40).gameObject.AddComponent<CircleCollider2D>().radius = 2f;

        MaskQuadController mask = quad("MaskQuad", 100, -5, Color.black, null).gameObject.AddComponent<MaskQuadController>();

        TutorialController tutorial = place<TutorialController>("GameController", 0, 0);
        tutorial.tutorialTextPrefab = tutorialText;
        tutorial.enemyTypes = enemies;
        tutorial.redLayer = red;
        tutorial.greenLayer = green;
        tutorial.blueLayer = blue;
        tutorial.SolidColour = solid;
        tutorial.maskController = mask;
        return tutorial;
    }
}
