/*
 * A black quad over the play area. It fades out over a second to open onto the game, and fades back
 * in to close, then loads the scene it was told to go to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MaskQuadController : MonoBehaviour
{
    public enum GOTO { MAIN_MENU }

    // Scene names indexed by GOTO.
    private static readonly string[] sceneNames = { "MainScene" };

    private bool closing;

    public void openMaskOnCue()
    {
        StartCoroutine(fadeMask(false, null));
    }

    /// <summary>
    /// Called every frame at the end of the tutorial; only the first call starts closing.
    /// </summary>
    public void closeMaskOnCue(GOTO target)
    {
        if (!closing)
        {
            closing = true;
            StartCoroutine(fadeMask(true, sceneNames[(int)target]));
        }
    }

    private IEnumerator fadeMask(bool close, string scene)
    {
        Material mask = GetComponent<MeshRenderer>().material;
        for (float fade = 0f; fade < 1f; fade += Time.deltaTime)
        {
            mask.color = new Color(0, 0, 0, close ? fade : 1f - fade);
            yield return null;
        }
        mask.color = new Color(0, 0, 0, close ? 1f : 0f);
        if (scene != null)
        {
            SceneManager.LoadScene(scene);
        }
    }
}
