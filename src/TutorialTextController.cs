/*
 * Fades a TextMeshPro label in, holds it, then fades it out, using the three durations in times.
 * It then repeats while numRepeats is above zero; at 0 it destroys its object, and negative values
 * never reach 0. startText waits the given delay, then sets the text and starts the cycle;
 * fadeAndDestroy forces the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TutorialTextController : MonoBehaviour
{


    private bool textActive;
    private float timer;
    private int textState;
    public int numRepeats = -1;

    public float[] times = { 0.33f, 1.5f, 0.33f };
    private TextMeshPro tmElement;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (textActive)
        {
            timer += Time.deltaTime;

            if (textState == 0)
            {
                tmElement.alpha = timer / times[0];
            }


            if (textState == 2)
            {
                tmElement.alpha = 1 - (timer / times[2]);
            }

            // On passing a phase's duration the state advances, and timer restarts at 0.
            if (timer > times[textState])
            {
                if (textState < 2)
                {
                    textState++;
                }
                else
                {
                    if (textState == 2 && numRepeats == 0)
                    {
                        textActive = false;
                        Destroy(gameObject);
                    } else {
                        textState = 0;
                        numRepeats--;
                    }   

                    

                }

                timer = 0f;
            }


        }

    }



    public void startText(string text, float delayStart = 0f)
    {


        StartCoroutine(waitForText(text, delayStart));
    }

    IEnumerator waitForText(string text, float delay){

        float waitTime = 0f;
        while (waitTime < delay){
            yield return null;
            waitTime += Time.deltaTime;
        }

        tmElement = GetComponent<TextMeshPro>();
        tmElement.alpha = 0f;
        tmElement.text = text;
        textActive = true;

    }


    public void fadeAndDestroy()
    {
        numRepeats = 0;
        textState = 1;
        // At float.MaxValue the next Update passes times[1] and enters fade-out from full alpha;
        // with numRepeats 0 the object is then destroyed.
        timer = float.MaxValue;
    }
}
