using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes the local position around the origin, so the parent should sit where the camera rests;
/// the Z value is kept.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // Puts the camera back at rest, (0, 0, z), around which it shakes, once time runs out, so
        // overlapping shakes finish centred too.
        transform.localPosition = new Vector3(0, 0, originalPos.z);
    }
}
