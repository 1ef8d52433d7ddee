/*
 * Scrolls a water material's waves every frame, in the editor too. It multiplies the material's
 * WaveSpeed vector by time divided by 20 and by _WaveScale, wraps each component into 0 to 1 and
 * writes the result to _WaveOffset.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
         void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer)
            {
                return;
            }

            // It uses sharedMaterial, so every renderer that shares this material scrolls
            // together.
            Material material = renderer.sharedMaterial;
            if (!material)
            {
                return;
            }

            Vector4 waveSpeed;
            float waveScale;
            float t;

            t = Time.time / 20.0f;
            waveSpeed = material.GetVector("WaveSpeed");
            waveScale = material.GetFloat("_WaveScale");

            Vector4 tWaveScale = waveSpeed * (t * waveScale);
            // Mathf.Repeat keeps each offset between 0 and 1. For example, a product of 2.3
            // becomes 0.3, so the offset never grows without bound.
            Vector4 tWaveOffset = new Vector4(Mathf.Repeat(tWaveScale.x, 1.0f), Mathf.Repeat(tWaveScale.y, 1.0f), Mathf.Repeat(tWaveScale.z, 1.0f), Mathf.Repeat(tWaveScale.w, 1.0f));

            material.SetVector("_WaveOffset", tWaveOffset);
        }
    }
}
