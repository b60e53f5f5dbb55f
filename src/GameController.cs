/*
 * Enemy layers, which also index the ink textures, enemyTypes and each enemy's particleSystems:
 *   TRILAYER    = 0  triangles, red ink (shown as cyan): an enemy that gathers red shoots more
 *   SQUARELAYER = 1  squares, green ink (shown as magenta): green makes it weave
 *   PENTLAYER   = 2  pentagons, blue ink (shown as yellow): blue makes it orbit
 * Unity layers: 8 the core, 10 a player bullet.
 *
 * The state of a game scene: ink, health, score, ammo and the pause menu. TutorialController
 * derives from it and runs its Start and Update.
 */
using UnityEngine;
using TMPro;

public class GameController : MonoBehaviour
{
    public const int TRILAYER = 0;
    public const int SQUARELAYER = 1;
    public const int PENTLAYER = 2;

    public GameObject tutorialTextPrefab;
    public GameObject[] enemyTypes;
    /// <summary>
    /// Quads whose material's mainTexture is the layer's ink; localScale.x is its world size.
    /// </summary>
    public MeshRenderer redLayer;
    public MeshRenderer greenLayer;
    public MeshRenderer blueLayer;
    public int maxBullets = 5;
    public float bulletRecoverTime = 1f;
    public Material SolidColour;

    protected bool gameActive;
    public bool GameActive { get { return gameActive; } }
    protected bool allowInput;
    protected int health = 100;
    protected int score;
    protected float time;

    protected Texture2D[] textures;
    protected int textureCount;
    protected Texture2D redTexture;
    protected Texture2D greenTexture;
    protected Texture2D blueTexture;
    protected float worldToPixelAddition;
    protected float worldToPixelMultiplier;

    protected int bulletsLeft;
    protected GameObject[] bulletPrefabs;
    protected float timeSinceLastBullet;

    protected TextMeshPro timeText;
    protected TextMeshPro scoreText;
    protected TextMeshPro QualityToggle;
    protected TextMeshPro AberrationToggle;
    protected TextMeshPro SpinSpeedToggle;
    protected TextMeshPro MusicVolumeToggle;
    protected TextMeshPro SoundVolumeToggle;
    protected TextMeshPro ContinueOption;
    protected TextMeshPro QuitOption;
    protected GameObject PauseItems;

    protected MusicController musicController;
    protected ChromaticAberrationCamera chromaticController;
    protected CentralAreaController centralController;
    protected MaskQuadController loadingMaskController;

    private bool inkColours = true;
    private int pauseSelection;

    /// <summary>
    /// Sets textures to the three ink layers in layer order and clears them to no ink.
    /// </summary>
    protected void clearColourTextures()
    {
        textures = new Texture2D[] { redTexture, greenTexture, blueTexture };
        foreach (Texture2D texture in textures)
        {
            for (int x = 0; x < texture.width; x++)
            {
                for (int y = 0; y < texture.height; y++)
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            texture.Apply();
        }
    }

    private int worldToPixel(float world)
    {
        return (int)((world + worldToPixelAddition) * worldToPixelMultiplier);
    }

    // Red, green and blue ink at a world point, from 0 to 1; points off the canvas read its edge.
    public float[] getColourAtScreenLoc(float x, float y)
    {
        int px = Mathf.Clamp(worldToPixel(x), 0, redTexture.width - 1);
        int py = Mathf.Clamp(worldToPixel(y), 0, redTexture.height - 1);
        return new float[] { redTexture.GetPixel(px, py).a, greenTexture.GetPixel(px, py).a, blueTexture.GetPixel(px, py).a };
    }

    // Paints a filled circle of ink, radius in pixels; pixels off the canvas are skipped.
    public void createCircleAtWorldLoc(float x, float y, int layer, int radius)
    {
        Texture2D texture = textures[layer];
        int cx = worldToPixel(x);
        int cy = worldToPixel(y);
        for (int i = -radius; i <= radius; i++)
        {
            for (int j = -radius; j <= radius; j++)
            {
                if (i * i + j * j <= radius * radius && cx + i >= 0 && cx + i < texture.width && cy + j >= 0 && cy + j < texture.height)
                {
                    texture.SetPixel(cx + i, cy + j, Color.white);
                }
            }
        }
    }

    // A splash of the enemy's ink where it died; a kill by bullet scores.
    public void enemyDestroyedAt(Vector2 position, int layer, bool byBullet)
    {
        createCircleAtWorldLoc(position.x, position.y, layer, 25);
        if (byBullet)
        {
            score++;
        }
    }

    public void centralPlanetHit(int damage)
    {
        health -= damage;
        centralController.setHealth(health);
        musicController.playHurtSound(damage >= 20);
        for (int i = 0; i < 3; i++)
        {
            chromaticController.distortionOffsets[i] += GlobalVariables.getInitialAberration(i);
        }
    }

    public void enemyFired()
    {
        musicController.playShotSound();
    }

    // Ammo shapes in a row right of the core, where the "< Ammo" hint points.
    protected void createBulletPrefabs()
    {
        for (int i = 0; i < maxBullets; i++)
        {
            bulletPrefabs[i] = new RegularPolygonCreator("Ammo", 3, 0.6f, SolidColour, Color.white).gameObject;
            bulletPrefabs[i].transform.position = new Vector3(22.0f - i * 2.0f, 0, -1.0f);
        }
    }

    public void setAberration(bool on)
    {
        chromaticController.enabled = on;
        AberrationToggle.text = "Aberration: " + (on ? "On" : "Off");
    }

    // Switches the layers between the ink colours (cyan, magenta, yellow) and the light colours.
    public void changeColourMixing()
    {
        inkColours = !inkColours;
        redLayer.material.color = inkColours ? Color.cyan : Color.red;
        greenLayer.material.color = inkColours ? Color.magenta : Color.green;
        blueLayer.material.color = inkColours ? Color.yellow : Color.blue;
    }

    protected void pauseGame()
    {
        Time.timeScale = 0f;
        PauseItems.SetActive(true);
        pauseSelection = 5;
        updatePauseTexts();
    }

    /// <summary>
    /// Polled while paused: Up and Down select, Fire1 changes the selected setting, Continue or Back
    /// resumes, Quit leaves the tutorial.
    /// </summary>
    public void checkPause()
    {
        if (Input.GetButtonDown("Up"))
        {
            pauseSelection = (pauseSelection + 6) % 7;
        }
        else if (Input.GetButtonDown("Down"))
        {
            pauseSelection = (pauseSelection + 1) % 7;
        }
        else if (Input.GetButtonDown("Back") || (Input.GetButtonDown("Fire1") && pauseSelection == 5))
        {
            Time.timeScale = 1f;
            PauseItems.SetActive(false);
            return;
        }
        else if (Input.GetButtonDown("Fire1"))
        {
            switch (pauseSelection)
            {
                case 0:
                    QualitySettings.SetQualityLevel((QualitySettings.GetQualityLevel() + 1) % QualitySettings.names.Length);
                break;

                case 1:
                    setAberration(!chromaticController.enabled);
                break;

                case 2:
                    GlobalVariables.spinSpeed = GlobalVariables.spinSpeed % 5 + 1;
                break;

                case 3:
                    GlobalVariables.musicVolume = (GlobalVariables.musicVolume + 1) % 11;
                    musicController.updateVolume();
                break;

                case 4:
                    GlobalVariables.soundVolume = (GlobalVariables.soundVolume + 1) % 11;
                break;

                case 6:
                    ((TutorialController)this).quitTutorial();
                return;
            }
        }
        updatePauseTexts();
    }

    // Each toggle shows its setting; the selected item is yellow.
    private void updatePauseTexts()
    {
        QualityToggle.text = "Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()];
        SpinSpeedToggle.text = "Spin Speed: " + GlobalVariables.spinSpeed;
        MusicVolumeToggle.text = "Music Volume: " + GlobalVariables.musicVolume;
        SoundVolumeToggle.text = "Sound Volume: " + GlobalVariables.soundVolume;

        TextMeshPro[] items = { QualityToggle, AberrationToggle, SpinSpeedToggle, MusicVolumeToggle, SoundVolumeToggle, ContinueOption, QuitOption };
        for (int i = 0; i < items.Length; i++)
        {
            items[i].color = i == pauseSelection ? Color.yellow : Color.white;
        }
    }
}
