/*
 * Keeps a single sound player across scene loads and gives each configured Sound its own
 * AudioSource. That source takes the Sound's mixer group, clip, volume and pitch. Play looks a
 * sound up by name and starts it.
 */
using System;
using UnityEngine.Audio;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;

    public AudioMixer SoundMixer;
    private float volumeSounds;


    void Awake()
    { 
        // A later AudioManager destroys its own object and returns before it can add sources or
        // survive a scene load.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        foreach(Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.outputAudioMixerGroup = s.Mix;
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }
    }
    private void Start()
    {

    }

    public void Play(string Name)
    {
        // Array.Find returns the first match, so of two sounds sharing a name only the first ever
        // plays; no match gives null.
        Sound s = Array.Find(sounds, Sound => Sound.name == Name);

        if(s == null)
        {
            Debug.LogWarning("Sound: " + Name + "not found");
            return;
        }
        s.source.Play();
    }

}
