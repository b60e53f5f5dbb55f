/*
 * Runs a scripted tutorial on top of GameController: a title prompt waits for Fire to begin or
 * Back to return to MainScene, then a chain of timed steps shows hints, spawns one demo enemy at a
 * time, changes health and lays ink. Each setupStateN sets tutorialState to N, zeroes waitTime and
 * picks waitTarget, so the next Update reaches processStateN, which counts frame time and calls
 * the next setup once waitTarget is reached. While gameActive, Update also cycles texture uploads,
 * refills ammo and refreshes the time and score text. Outside pause it decays the chromatic
 * offsets; the last step closes the mask towards the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class TutorialController : GameController
{
    /// <summary>
    /// Start does not look this up, unlike loadingMaskController; processState0 opens it and
    /// processState8 closes it.
    /// </summary>
    public MaskQuadController maskController;
    /// <summary>
    /// 0 is the title prompt and 1 to 8 are the timed steps; only the setupState methods change it.
    /// </summary>
    private int tutorialState;
    /// <summary>
    /// Seconds since the current step's setup; the step advances once this reaches waitTarget, e.g.
    /// step 1 uses 16 so step 2 starts about 16 s after Fire.
    /// </summary>
    private float waitTime;
    private float waitTarget;

    // Start is called before the first frame update
    private void Start()
    {
        loadingMaskController = GameObject.Find("MaskQuad").GetComponent<MaskQuadController>();

        redTexture = (Texture2D)redLayer.material.mainTexture;
        greenTexture = (Texture2D)greenLayer.material.mainTexture;
        blueTexture = (Texture2D)blueLayer.material.mainTexture;

        bulletsLeft = maxBullets;
        // Allocated before createBulletPrefabs so the array exists to be filled; checkBulletStates
        // indexes every slot from 0 to maxBullets - 1.
        bulletPrefabs = new GameObject[maxBullets];
        createBulletPrefabs();

        timeText = GameObject.Find("TimeText").GetComponent<TextMeshPro>();

        clearColourTextures();


        // These two title prompts keep the default numRepeats of -1, which never counts down to 0,
        // so they loop until processState0 calls fadeAndDestroy on them.
        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(15.0f, -25.0f, -9.0f), Quaternion.identity);
        temp.GetComponent<TutorialTextController>().startText("[Fire] for tutorial");
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Right;


        temp = Instantiate(tutorialTextPrefab, new Vector3(-15.0f, -25.0f, -9.0f), Quaternion.identity);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Left;
        temp.GetComponent<TutorialTextController>().startText("[Pause] to skip");

        

        QualityToggle = GameObject.Find("QualityToggle").GetComponent<TextMeshPro>();
        AberrationToggle = GameObject.Find("AberrationToggle").GetComponent<TextMeshPro>();
        SpinSpeedToggle = GameObject.Find("SpinSpeedToggle").GetComponent<TextMeshPro>();
        MusicVolumeToggle = GameObject.Find("MusicVolumeToggle").GetComponent<TextMeshPro>();
        SoundVolumeToggle = GameObject.Find("SoundVolumeToggle").GetComponent<TextMeshPro>();
        ContinueOption = GameObject.Find("ContinueOption").GetComponent<TextMeshPro>();
        QuitOption = GameObject.Find("QuitOption").GetComponent<TextMeshPro>();

        // With a layer scale of 100 and a 512-pixel texture this gives 50 and 5.12 pixels per
        // world unit.
        worldToPixelAddition = redLayer.transform.localScale.x / 2.0f;
        worldToPixelMultiplier = redTexture.width / redLayer.transform.localScale.x;

        musicController = GameObject.Find("MusicController").GetComponent<MusicController>();
        

        // disable music
        musicController.stopMusic();





        scoreText = GameObject.Find("ScoreText").GetComponent<TextMeshPro>();

        // Stays false until Fire starts the tutorial.
        allowInput = false;

        chromaticController = Camera.main.GetComponent<ChromaticAberrationCamera>();

        // Begins at zero; setupState2 adds to these offsets and Update decays them.
        chromaticController.distortionOffsets = Vector3.zero;

        // Aberration is on for every quality level except 0.
        setAberration(QualitySettings.GetQualityLevel() == 0 ? false : true);

        // GameObject.Find does not return inactive objects, so the pause menu is found while still
        // active and only then hidden.
        PauseItems = GameObject.Find("PauseItems");
        PauseItems.SetActive(false);

    }

    // Update is called once per frame
    private void Update()
    {
        // Dispatches to the current step's process method; each one only counts time and may call
        // the next setup.
        switch (tutorialState)
        {
            case 0:
                processState0();
            break;

            case 1:
                processState1();
            break;

            case 2:
                processState2();
            break;

            case 3:
                processState3();
            break;

            case 4:
                processState4();
            break;

            case 5:
                processState5();
            break;

            case 6:
                processState6();
            break;

            case 7:
                processState7();
            break;

            case 8:
                processState8();
            break;

        }



        if (gameActive)
        {

            // Applies one texture per frame in turn, so with 3 textures the indices run 1, 2, 0, 1
            // and each is uploaded every third frame.
            if (++textureCount >= textures.Length)
            {
                textureCount = 0;
            }

            textures[textureCount].Apply();

            checkBulletStates();



            time += Time.deltaTime;

            // The cast truncates, so 12.9 seconds shows as 12.
            timeText.text = "" + (int) time;
            scoreText.text = "" + score;
        }
    

        // A time scale of zero is treated as paused, and checkPause handles input then.
        if (Time.timeScale > 0.0f)
        {
            // Each frame every offset is multiplied by fade amount times fixedDeltaTime and
            // clamped at 0; with 45 and 0.02 the factor is 0.9, so 1.0 becomes 0.9 then 0.81. The
            // factor does not depend on frame duration, so the decay is per rendered frame.
            chromaticController.distortionOffsets[0] = Mathf.Max(chromaticController.distortionOffsets[0] * (GlobalVariables.getAberrationFadeAmount() * Time.fixedDeltaTime), 0);
            chromaticController.distortionOffsets[1] = Mathf.Max(chromaticController.distortionOffsets[1] * (GlobalVariables.getAberrationFadeAmount() * Time.fixedDeltaTime), 0);
            chromaticController.distortionOffsets[2] = Mathf.Max(chromaticController.distortionOffsets[2] * (GlobalVariables.getAberrationFadeAmount() * Time.fixedDeltaTime), 0);

            // Back pauses once the tutorial runs; on the title it skips (processState0).
            if (allowInput && Input.GetButtonDown("Back"))
            {
                pauseGame();
            }
        } else {
            checkPause();
        }

    }

    

    /// <summary>
    /// Restores at most one bullet per call once more than bulletRecoverTime has passed, then
    /// places the icons: the first bulletsLeft at z=-1 and the rest at z=50. With 5 slots and 3
    /// left, indices 0 to 2 go to -1 and 3 to 4 to 50.
    /// </summary>
    private void checkBulletStates(){


        timeSinceLastBullet += Time.deltaTime;

        // While ammo is full the timer keeps growing, so the first shot after a long wait is
        // refilled on the next frame.
        if (bulletsLeft < maxBullets && timeSinceLastBullet > bulletRecoverTime)
        {
            bulletsLeft++;
            timeSinceLastBullet = 0f;
        }


        for (int i = 0; i < maxBullets; i++)
        {
            if (i < bulletsLeft)
            {
                bulletPrefabs[i].transform.position = new Vector3(bulletPrefabs[i].transform.position.x, bulletPrefabs[i].transform.position.y, -1.0f);
            } else {
                bulletPrefabs[i].transform.position = new Vector3(bulletPrefabs[i].transform.position.x, bulletPrefabs[i].transform.position.y, 50.0f);
            }
        }
    }

    private void processState0()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            // The tagged texts are collected before setupState1 creates the new hints, so only the
            // title prompts fade here.
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("TutorialText"))
            {
                item.GetComponent<TutorialTextController>().fadeAndDestroy();
            }

            Destroy(GameObject.Find("ControlController"));
            
            maskController.openMaskOnCue();


            setupState1();
            allowInput = true;
            gameActive = true;

            musicController.startTutorialMusic();


        } else if (Input.GetButtonDown("Back")) {
            // Back on the title leaves at once; once allowInput is true Update uses Back to pause
            // instead.
            SceneManager.LoadScene("MainScene");
        }
    }

    /// <summary>
    /// Hints are staggered by their delays (0, 3, 5, 9, 13 s) and shown once each; the last starts
    /// at 13 s and its 0.33 + 1.5 + 0.33 s fade cycle ends near 15.2 s, before the 16 s target.
    /// </summary>
    private void setupState1()
    {
        tutorialState = 1;
        waitTime = 0f;
        waitTarget = 16f;


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, 10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Welcome to\nCentral Limit Theorem!");


        temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Your goal is simple - protect your CORE", 3f);


        temp = Instantiate(tutorialTextPrefab, new Vector3(-25.0f, 0.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("CORE >", 5.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Right;

        temp = Instantiate(tutorialTextPrefab, new Vector3(25.0f, 0.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("< CORE", 5.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Left;


        temp = Instantiate(tutorialTextPrefab, new Vector3(-25.0f, 2.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Score >", 9.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Right;

        temp = Instantiate(tutorialTextPrefab, new Vector3(-25.0f, -2.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Time >", 9.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Right;

        temp = Instantiate(tutorialTextPrefab, new Vector3(25.0f, 0.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("< Ammo", 9.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Left;


        temp = Instantiate(tutorialTextPrefab, new Vector3(-25.0f, 0.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Health >", 13.0f);
        temp.GetComponent<TextMeshPro>().alignment = TextAlignmentOptions.Right;


        temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("If an enemy makes it to\n your CORE you lose health", 13f);



    }


    /// <summary>
    /// Steps 1 to 7 all follow this pattern: accumulate frame time and call the next setup on
    /// reaching waitTarget.
    /// </summary>
    private void processState1()
    {
        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState2();
        }

    }



    private void setupState2()
    {
        tutorialState = 2;
        waitTime = 0f;
        waitTarget = 8f;

        // Looked up only on first use.
        if (centralController == null)
        {
            centralController = GameObject.Find("CentralArea").GetComponent<CentralAreaController>();
        }

        // Demonstrates damage: health drops by 20, the hurt sound plays and the aberration kick is
        // added, which Update then fades out.
        health -= 20;
        centralController.setHealth(health);
        
        musicController.playHurtSound(true);
        chromaticController.distortionOffsets[0] += GlobalVariables.getInitialAberration(0);
        chromaticController.distortionOffsets[1] += GlobalVariables.getInitialAberration(1);
        chromaticController.distortionOffsets[2] += GlobalVariables.getInitialAberration(2);


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Each enemy has a unique behaviour", 3f);





    }


    private void processState2()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState3();
        }
        


    }


    private void setupState3()
    {

        waitTime = 0f;
        waitTarget = 5f;
        tutorialState = 3;

        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Yellow Pentagons ORBIT");
        temp.GetComponent<TextMeshPro>().color = new Color(1,1,0,0);


        // enemyTypes is indexed by layer: pentagons orbit, squares weave, triangles shoot, matching
        // the hints.
        GameObject enemy = Instantiate(enemyTypes[PENTLAYER]);
        enemy.GetComponent<EnemyBaseClass>().startEnemy(this, -75f, worldToPixelAddition, 4f, 8f);
        musicController.playEnemySpawnSounds(PENTLAYER);


       

    }


    private void processState3()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState4();
        }



    }


    private void setupState4()
    {

        waitTime = 0f;
        waitTarget = 5f;
        tutorialState = 4;

        // Setups 4, 5 and 6 each rewrite health to 80 and push it to the central area, undoing any
        // damage from the demo enemies.
        health = 80;
        centralController.setHealth(health);


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Magenta Squares WEAVE");
        temp.GetComponent<TextMeshPro>().color = new Color(1,0,1,0);

        // Spawns the square-layer enemy with a second argument of 0, between the -75 and 75 used
        // for the pentagon and triangle.
        GameObject enemy = Instantiate(enemyTypes[SQUARELAYER]);
        enemy.GetComponent<EnemyBaseClass>().startEnemy(this, 0f, worldToPixelAddition, 4f, 12f);
        musicController.playEnemySpawnSounds(SQUARELAYER);


    }


    private void processState4()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState5();
        }



    }


    private void setupState5()
    {

        waitTime = 0f;
        waitTarget = 7f;
        tutorialState = 5;

        health = 80;
        centralController.setHealth(health);


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Cyan Triangles SHOOT\nBullets only hit your turret");
        temp.GetComponent<TextMeshPro>().color = new Color(0,1,1,0);

        GameObject enemy = Instantiate(enemyTypes[TRILAYER]);
        enemy.GetComponent<EnemyBaseClass>().startEnemy(this, 75f, worldToPixelAddition, 4f, 14f);
        musicController.playEnemySpawnSounds(TRILAYER);


    }


    private void processState5()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState6();
        }



    }



    private void setupState6()
    {

        waitTime = 0f;
        waitTarget = 10f;
        tutorialState = 6;

        health = 80;
        centralController.setHealth(health);


        // Runs alongside step 6: the first mark lands at 7 s and the last at 7 + 4 × 0.55 = 9.2 s,
        // before the 10 s target moves on to step 7.
        StartCoroutine(addMoreInk());


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Be careful!");



        // Shares the position of "Be careful!", which finishes its 2.16 s cycle before this one
        // starts at 4 s.
        temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Enemies LEARN behaviours by\ncrossing ink left in play", 4f);



    }


    private void processState6()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState7();
        }

    }




    /// <summary>
    /// Lays five square-layer marks through enemyDestroyedAt in a column at x=0 from y=22 down to
    /// y=14, 2 units and 0.55 s apart.
    /// </summary>
    private IEnumerator addMoreInk()
    {


        yield return new WaitForSeconds(7f);

        enemyDestroyedAt(new Vector2(0,22.0f), SQUARELAYER, true);
        
        yield return new WaitForSeconds(0.55f);

        enemyDestroyedAt(new Vector2(0,20.0f), SQUARELAYER, true);
        
        yield return new WaitForSeconds(0.55f);

        enemyDestroyedAt(new Vector2(0,18.0f), SQUARELAYER, true);
        
        yield return new WaitForSeconds(0.55f);

        enemyDestroyedAt(new Vector2(0,16.0f), SQUARELAYER, true);
        
        yield return new WaitForSeconds(0.55f);

        enemyDestroyedAt(new Vector2(0,14.0f), SQUARELAYER, true);


    }


    private void setupState7()
    {

        waitTime = 0f;
        waitTarget = 12f;
        tutorialState = 7;


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        // TextMeshPro rich text colours only the word WEAVE magenta.
        ttc.startText("That triangle learned to\n<color=#FF00FF>WEAVE</color> from the magenta ink", 6.0f);


        // Spawns a triangle at 0, the same second argument the square used.
        GameObject enemy = Instantiate(enemyTypes[TRILAYER]);
        enemy.GetComponent<EnemyBaseClass>().startEnemy(this, 0.0f, worldToPixelAddition, 4f, 14f);
        musicController.playEnemySpawnSounds(TRILAYER);



    }


    private void processState7()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            setupState8();
        }

    }


    private void setupState8()
    {

        waitTime = 0f;
        waitTarget = 8f;
        tutorialState = 8;


        GameObject temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        TutorialTextController ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        // The first hint's cycle ends at 2.16 s, before "Good luck!" appears at 4 s in the same
        // spot.
        ttc.startText("Survive as long as you can", 0f);



        temp = Instantiate(tutorialTextPrefab, new Vector3(0.0f, -10.0f, -1.0f), Quaternion.identity);
        ttc = temp.GetComponent<TutorialTextController>();
        ttc.numRepeats = 0;
        ttc.startText("Good luck!", 4f);



    }


    private void processState8()
    {

        waitTime += Time.deltaTime;

        if (waitTime >= waitTarget)
        {
            // Nothing resets waitTime or tutorialState here, so this call is repeated on every
            // later frame until the scene changes.
            maskController.closeMaskOnCue(MaskQuadController.GOTO.MAIN_MENU);
        }

    }



    public void quitTutorial()
    {
        // Time.timeScale is global and carries into the loaded scene, so a zero from pausing would
        // otherwise persist.
        Time.timeScale = 1.0f;
        // Saves before loading, since loading MainScene replaces this scene.
        GlobalVariables.SAVE_STATE();
        SceneManager.LoadScene("MainScene");
    }


}
