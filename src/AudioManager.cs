/*
 * Keeps a set of Sound objects tied to this component. NewSound builds one, RegisterSound links it
 * back and gives it its own AudioSource, and Update ticks every registered sound once per frame.
 * Main looks the instance up on the main camera at each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public HashSet<Sound> sounds = new HashSet<Sound>();

    public static AudioManager Main => Camera.main.GetComponent<AudioManager>();

    public Sound PlayNewSound(string soundName, bool loop = false, bool interrupts = false, Action<Sound> callback = null)
    {
        var newSound = NewSound(soundName, loop, interrupts, callback);
        newSound.playing = true;
        return newSound;
    }

    public Sound NewSound(string soundName, bool loop = false, bool interrupts = false, Action<Sound> callback = null)
    {
        var newSound = new Sound(soundName);
        RegisterSound(newSound);

        newSound.loop = loop;
        newSound.interrupts = interrupts;
        newSound.callback = callback;

        return newSound;
    }

    public void RegisterSound(Sound sound)
    {
        sounds.Add(sound);
        sound.audioManager = this;

        // A sound without a source gets a new AudioSource on this GameObject, loaded with the
        // sound's clip.
        if (sound.source == null)
        {
            var theSource = gameObject.AddComponent<AudioSource>();
            theSource.clip = sound.clip;
            sound.source = theSource;
        }
    }

    private void Update()
    {
        // Looping over a copy lets a sound's Update change the set without breaking the
        // enumeration.
        sounds.ToList().ForEach((Sound sound) =>
        {
            sound.Update();
        });
    }
}
