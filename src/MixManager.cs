/*
 * Restores three mixer volumes from player preferences at start and converts each linear level to
 * decibels with 20·log10. When the music slider, effects slider and master toggle are assigned, it
 * shows the saved levels on them. The setters write both the mixer and the same keys, so levels
 * persist between sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MixManager : MonoBehaviour
{

    public AudioMixer SoundMixer;
    public Slider volumeSlider;
    public Slider fxSlider;
    public Toggle masterToogle;
    private float volumeSounds;
    private float volumeFX;
    private float volumeMaster;
    // Start is called before the first frame update
    void Start()
    {
        volumeSounds = PlayerPrefs.GetFloat("VolumeSounds");
        volumeFX = PlayerPrefs.GetFloat("VolumeFX");
        volumeMaster = PlayerPrefs.GetFloat("VolumeMaster");
        // An unset key reads as 0, so 0 is treated as never saved and replaced by full volume, 1
        // (0 dB). A level dropped to zero is stored by the setters as 0.00014, so it survives
        // here.
        if (PlayerPrefs.GetFloat("VolumeSounds") == 0f)
        {
            volumeSounds = 1f;
            PlayerPrefs.SetFloat("VolumeSounds", volumeSounds);
        }
        if (PlayerPrefs.GetFloat("VolumeFX") == 0f)
        {
            volumeFX = 1f;
            PlayerPrefs.SetFloat("VolumeFX", volumeFX);
        }
        if (PlayerPrefs.GetFloat("VolumeMaster") == 0f)
        {
            volumeMaster = 1f;
            PlayerPrefs.SetFloat("VolumeMaster", volumeMaster);
        }

        SoundMixer.SetFloat("VolumeSounds", Mathf.Log10(volumeSounds) * 20);
        SoundMixer.SetFloat("VolumeFX", Mathf.Log10(volumeFX) * 20);
        SoundMixer.SetFloat("VolumeMaster", Mathf.Log10(volumeMaster) * 20);

        if(volumeSlider != null)
        {
            volumeSlider.value = volumeSounds;
        }
        if (fxSlider != null)
        {
            fxSlider.value = volumeFX;
        }
        if (masterToogle != null)
        {
            // Only the two exact values written by DisabeSound set the toggle; any other stored
            // level leaves it unchanged.
            if (volumeMaster == 0.00014f) { masterToogle.isOn = false; }
            if (volumeMaster == 1f) { masterToogle.isOn = true; }
        }
    }
    public void SetVolumeSound(float soundLvl)
    {
        // log10(0) is negative infinity, so zero is replaced by 0.00014, which gives about -77 dB.
        if (soundLvl == 0f)
        {
            soundLvl = 0.00014f;
        }
        SoundMixer.SetFloat("VolumeSounds", Mathf.Log10(soundLvl) * 20);
        PlayerPrefs.SetFloat("VolumeSounds", soundLvl);
    }
    public void SetFXSound(float fxLvl)
    {
        if (fxLvl == 0f)
        {
            fxLvl = 0.00014f;
        }
        SoundMixer.SetFloat("VolumeFX", Mathf.Log10(fxLvl) * 20);
        PlayerPrefs.SetFloat("VolumeFX", fxLvl);
    }

    public void DisabeSound(bool isMute)
    {
        // A false value drops master to 0.00014 (about -77 dB); true restores 1, which is 0 dB.
        if (isMute == false)
        {
            SoundMixer.SetFloat("VolumeMaster", Mathf.Log10(0.00014f) * 20);
            PlayerPrefs.SetFloat("VolumeMaster", 0.00014f);
        }
        if (isMute == true)
        {
            SoundMixer.SetFloat("VolumeMaster", Mathf.Log10(1) * 20);
            PlayerPrefs.SetFloat("VolumeMaster", 1);
        }

    }
}
