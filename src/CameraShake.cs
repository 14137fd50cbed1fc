/*
 * Coroutine that jitters the camera's local x and y by up to 2 × magnitude each frame for duration
 * seconds, keeping z, then sets localPosition back to the position saved at the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public IEnumerator Shake(float duration, float magnitude)
    {

        Vector3 originalPos = transform.position;

        float elapsed = 0.0f;


        while (elapsed < duration)
        {
            float x = Random.Range(-2f, 2f) * magnitude;
            float y = Random.Range(-2f, 2f) * magnitude;

            transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }


        transform.localPosition = originalPos;

    }
}
