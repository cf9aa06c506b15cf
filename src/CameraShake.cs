/*
 * Offers a static handle that any script can call to jiggle this object's position briefly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    Vector3 startPos;

    void Awake()
    {
        instance = this;
        startPos = transform.position;

    }

    IEnumerator Shake()
    {
        startPos = transform.position;
        for (int i = 0; i < 3; i++)
        {
            // Makes three random offsets of up to 0.1 units on x and y, each held 0.05 s, about
            // 0.15 s in all; z is kept.
            transform.position = new Vector3(startPos.x + Random.Range(-0.1f, 0.1f), startPos.y + Random.Range(-0.1f, 0.1f), transform.position.z);
            yield return new WaitForSeconds(0.05f);

        }

        transform.position = startPos;
    }

    public void ShakeMe()
    {
        StartCoroutine(Shake());
    }
}
