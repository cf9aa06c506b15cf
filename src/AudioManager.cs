/*
 * Gives each configured Sound its own AudioSource when the object wakes, then plays sounds by
 * name. Other scripts find it with FindObjectOfType and call Play, which relies on Awake having
 * filled each source.
 */
using System;
using UnityEngine.Audio;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;

            if (sound.playInAwake)
            {
                sound.source.Play();
            }
        }
    }

   public void Play(string name)
    {
        // Matches the exact name, and the first match wins if names repeat.
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        if (sound == null)
        {
            Debug.LogWarning("Sound: " + name + "not found!");
            return;
        }
        
        sound.source.Play();
    }
}
