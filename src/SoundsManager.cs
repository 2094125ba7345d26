/*
 * Plays a looping music track and one sound effect at a time through two AudioSources on child
 * objects. It also keeps the master, music and effect volumes, saved in PlayerPrefs. Start sets up
 * the shared static sources once per run and loads the saved volumes. Each setter caps its value
 * at a maximum, applies it and saves it. Playback and the volume setters need those sources, so
 * they depend on Start having run.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {

    public static SoundsManager soundsManager;
    /// <summary>
    /// Static, so only the first SoundsManager to start sets up the shared sources, and later
    /// instances reuse them.
    /// </summary>
    private static bool SOUNDS_ACTIVATED = false;
    private static AudioSource sfx, music;


    [SerializeField] [Range (0f, 1f)] private float masterVol;
    [SerializeField] [Range (0f, 1f)] private float sfxVol;
    [SerializeField] [Range (0f, 1f)] private float musicVol;
    [SerializeField] [Range (0f, 1f)] private float masterMaxVol = 1f;
    [SerializeField] [Range (0f, 1f)] private float sfxMaxVol = 1f;
    [SerializeField] [Range (0f, 1f)] private float musicMaxVol = 1f;

    [SerializeField] private AudioClip tapClip;
    [SerializeField] private AudioClip musicClip;

    private static string[] soundStrings = new string[] { "\uf026", "\uf028" };
    /// <summary>
    /// Picks index 1 when master volume is above zero, else index 0, reading the most recently
    /// awoken instance.
    /// </summary>
    public static string SoundString { get { return soundStrings[soundsManager.masterVol > 0 ? 1 : 0]; } }

    private float VolumeMasterSetting {
        get {
            // With nothing saved, defaults to the cap, or 1 if the cap is higher: a masterMaxVol
            // of 0.8 gives 0.8.
            return PlayerPrefs.GetFloat ("MasterVolume", Mathf.Min (1, masterMaxVol));
        }
        set {
            // Caps the value, so with masterMaxVol at 0.8, setting 1 stores and applies 0.8.
            masterVol = AudioListener.volume = Mathf.Min (value, masterMaxVol);
            PlayerPrefs.SetFloat ("MasterVolume", masterVol);
            PlayerPrefs.Save ();
        }
    }
    private float VolumeMusicSetting {
        get {
            return PlayerPrefs.GetFloat ("MusicVolume", Mathf.Min (1, musicMaxVol));
        }
        set {
            music.volume = musicVol = Mathf.Min (value, musicMaxVol);
            PlayerPrefs.SetFloat ("MusicVolume", musicVol);
            PlayerPrefs.Save ();
        }
    }
    private float VolumeSFXSetting {
        get {
            return PlayerPrefs.GetFloat ("SfxVolume", Mathf.Min (1, sfxMaxVol));
        }
        set {
            sfx.volume = sfxVol = Mathf.Min (value, sfxMaxVol);
            PlayerPrefs.SetFloat ("SfxVolume", sfxVol);
            PlayerPrefs.Save ();
        }
    }

    private void Awake () {
        soundsManager = this;
    }

    private void Start () {
        SetupSources ();
    }

    private void SetupSources () {
        if (!SOUNDS_ACTIVATED) {
            SOUNDS_ACTIVATED = true;

            // Child 0 must hold the music source and child 1 the effects source.
            music = transform.GetChild (0).GetComponent<AudioSource> ();
            sfx = transform.GetChild (1).GetComponent<AudioSource> ();

            // setup the music
            music.clip = musicClip;
            music.loop = music.playOnAwake = true;
            sfx.loop = sfx.playOnAwake = false;
            music.Play ();

            // get the correct sound selection
            AudioListener.volume = masterVol = VolumeMasterSetting;
            music.volume = musicVol = VolumeMusicSetting;
            sfx.volume = sfxVol = VolumeSFXSetting;
        }
    }

    public void PlayMusic () {
        music.Play ();
    }

    public void PauseMusic () {
        music.Pause ();
    }

    public void ResumeMusic () {
        music.UnPause ();
    }

    public void StopMusic () {
        music.Stop ();
    }

    public void PlayTap () {
        PlaySfx (tapClip);
    }

    public void PlaySfx (AudioClip clip) {
        // Stopping first lets a new effect cut off the one already playing.
        sfx.Stop ();
        sfx.clip = clip;
        sfx.Play ();
    }

    public float ToggleMaterVolumeOnOff () {
        // A level above zero toggles to 0, and zero toggles to 1, which the setter then caps. The
        // result is the level actually stored.
        return SetMasterVolume (masterVol > 0 ? 0 : 1);
    }

    public float ToggleMusicVolumeOnOff () {
        return SetMusicVolume (musicVol > 0 ? 0 : 1);
    }

    public float ToggleSfxVolumeOnOff () {
        return SetSfxVolume (sfxVol > 0 ? 0 : 1);
    }

    public float SetMasterVolume (float value) {
        // Returns the capped level that was stored, which may be lower than the value passed in.
        VolumeMasterSetting = value;
        return masterVol;
    }

    public float SetMusicVolume (float value) {
        VolumeMusicSetting = value;
        return musicVol;
    }

    public float SetSfxVolume (float value) {
        VolumeSFXSetting = value;
        return sfxVol;
    }

    public float GetMasterVolume () {
        return masterVol;
    }

    public float GetMusicVolume () {
        return musicVol;
    }

    public float GetSfxVolume () {
        return sfxVol;
    }
}
