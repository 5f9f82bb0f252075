using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the effect is visible in the editor.
/// </summary>
[ExecuteInEditMode]
[System.SerializableAttribute]
public class CustomImageEffect : MonoBehaviour
{
    public Material EffectMaterial;
    
    [Range(0.0f, 0.1f)]
    public float Magnitude = 0.1f;

    [Range(0.0f, 1.0f)]
    public float SepiaIntensivity = 1.0f;

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        // Without a material the frame is copied to dst unchanged.
        if (EffectMaterial != null)
        {
            Graphics.Blit(src, dst, EffectMaterial);
        }
        else
        {
            Graphics.Blit(src, dst);
        }
    }

    void Update()
    {
        if (EffectMaterial == null)
        {
            return;
        }
        EffectMaterial.SetFloat("_Magnitude", Magnitude);
        EffectMaterial.SetFloat("_SepiaIntensity", SepiaIntensivity);
    }
}
