/*
 * Renders the camera image through a shader-driven effect that shifts colour channels and wobbles
 * them over time. A hidden material is built from the assigned shader on first use. Each rendered
 * frame it receives the per-channel offsets, a growing time value, the frequency and a noise
 * texture before the image is blitted through it. With no shader set, the image is copied
 * unchanged. The material is destroyed on disable and rebuilt on the next access.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChromaticAberrationCamera : MonoBehaviour
{
    public Shader curShader;
    public Vector3 distortionOffsets;
    public float distortionFrequency;
    public Texture2D NoiseTexture;

    private Material curMaterial;
    private float time;

    Material material
    {
        get
        {
            // HideAndDontSave keeps the material out of the scene and out of saved assets, so only
            // OnDisable ever destroys it.
            if (curMaterial == null)
            {
                curMaterial = new Material(curShader)
                {
                    hideFlags = HideFlags.HideAndDontSave
                };
            }
            return curMaterial;
        }
    }

    private void Start()
    {
        // Turning the component off here means OnRenderImage is never called on hardware that
        // lacks image effect support.
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (curShader != null)
        {
            material.SetTexture("_NoiseTexture", NoiseTexture);
        }
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        // If OnDisable destroyed the material, a fresh one is built without the noise texture,
        // because Start does not run again.
        if (curShader != null && material.GetTexture("_NoiseTexture") == null)
        {
            material.SetTexture("_NoiseTexture", NoiseTexture);
        }

        if (curShader != null)
        {
            // The x, y and z components of distortionOffsets feed the red, green and blue offsets.
            material.SetFloat("redOffset", distortionOffsets[0]);
            material.SetFloat("greenOffset", distortionOffsets[1]);
            material.SetFloat("blueOffset", distortionOffsets[2]);

            // Time advances by half the fixed timestep on every rendered frame, not by real frame
            // time; with a fixedDeltaTime of 0.02 it gains 0.01 per frame.
            material.SetFloat("distortionTime", time += Time.fixedDeltaTime * 0.5f);
            material.SetFloat("distortionFrequency", distortionFrequency);

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            // Without a shader the frame is still copied, so the destination never goes blank.
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    private void Update()
    {

    }

    void OnDisable()
    {
        if (curMaterial)
        {
            // DestroyImmediate is used because the component also runs in edit mode, where
            // deferred Destroy is not allowed.
            DestroyImmediate(curMaterial);
        }
    }
}
