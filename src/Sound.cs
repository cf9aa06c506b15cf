/*
 * Holds inspector settings for one named sound. AudioManager copies them into the source it
 * creates on wake.
 */
using UnityEngine.Audio;
using UnityEngine;
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;
     [Range(0.1f, 3f)]
    public float pitch;
    public bool loop;
    public bool playInAwake;
    [HideInInspector]
    public AudioSource source;
}
