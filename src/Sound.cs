using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One entry of the AudioManager: the clip played under its name, its mixer group, volume and pitch,
/// and the AudioSource made for it.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public AudioMixerGroup Mix;
    public float volume;
    public float pitch;

    [HideInInspector]
    public AudioSource source;
}
