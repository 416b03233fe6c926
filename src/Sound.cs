using System;
using UnityEngine;

/// <summary>
/// One clip played through its own AudioSource; AudioManager registers it and calls Update every
/// frame.
/// </summary>
public class Sound
{
    public bool playing = false;
    public bool loop = false;
    public bool interrupts = false;
    public Action<Sound> callback;
    public AudioManager audioManager;
    public AudioSource source;
    public AudioClip clip;

    private bool started = false;

    public Sound(string soundName)
    {
        clip = Resources.Load<AudioClip>(soundName);
    }

    public void Update()
    {
        if (!playing)
            return;

        if (!started)
        {
            // An interrupting sound stops the others of its AudioManager; they end on their next
            // Update.
            if (interrupts)
            {
                foreach (var other in audioManager.sounds)
                {
                    if (other != this)
                        other.source.Stop();
                }
            }
            source.Play();
            started = true;
        }
        else if (!source.isPlaying)
        {
            if (loop)
            {
                source.Play();
            }
            else
            {
                playing = false;
                if (callback != null)
                    callback(this);
                audioManager.sounds.Remove(this);
                UnityEngine.Object.Destroy(source);
            }
        }
    }
}
