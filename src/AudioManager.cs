/// <summary>
/// 声音控制
/// </summary>
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
public class AudioManager : MonoBehaviour {
    
    public static AudioManager instance = null;

    public _sounds Music;
    public _sounds[] SFX;
    [HideInInspector]
    public bool SFXisMute;
    [HideInInspector]
    public bool MusicisMute;
	public void Awake()
    {
        //单例
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        // Order matters: the two config methods create the AudioSource components that PlayMusic
        // and PlaySound use.
        ConfigAudio();
        ConfigMusic();
        PlayMusic();
    }
    public void ConfigAudio()
    {
        foreach (_sounds s in SFX)
        {
            // Each SFX entry gets its own AudioSource on this GameObject, copying the clip and its
            // loop, volume and pitch.
            s.audioSource = gameObject.AddComponent<AudioSource>();
            s.audioSource.clip = s.audioClip;
            s.audioSource.loop = s.loop;
            s.audioSource.volume = s.volume;
            s.audioSource.pitch = s.pitch;
        }
        // A saved value of 0 unmutes and 1 mutes; any other value keeps the current flag, which is
        // false by default.
        if (PlayerPrefs.GetInt("SFX") == 0)
        {
            SFXisMute = false;
        }
        else if (PlayerPrefs.GetInt("SFX") == 1)
        {
            SFXisMute = true;
        }
        foreach (_sounds s in SFX)
        {
            s.audioSource.mute = SFXisMute;
        }
    }
    /// <summary>
    /// Flips the mute flag and applies it to every SFX source; the new state is not written to
    /// PlayerPrefs here.
    /// </summary>
    public void AudioSetting()
    {
        if (SFXisMute)
        {
            SFXisMute = false;
        }
        else if (!SFXisMute)
        {
            SFXisMute = true;
        }
        foreach (_sounds s in SFX)
        {
            s.audioSource.mute = SFXisMute;
        }
    }

    public void PlaySound(string soundName)
    {
        // Takes the first entry whose audioName matches; a missing name only logs a warning.
        _sounds s = System.Array.Find(SFX, sound => sound.audioName == soundName);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + soundName + " is  missing!");
            return;
        }
        s.audioSource.Play();
    }
    public void ConfigMusic()
    {
        Music.audioSource = gameObject.AddComponent<AudioSource>();
        Music.audioSource.clip = Music.audioClip;
        Music.audioSource.loop = Music.loop;
        Music.audioSource.pitch = Music.pitch;
        Music.audioSource.volume = Music.volume;
        // Same 0/1 rule as the SFX setting, read from the Music key.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            MusicisMute = false;
        }
        else if (PlayerPrefs.GetInt("Music") == 1)
        {
            MusicisMute = true;
        }
        Music.audioSource.mute = MusicisMute;
    }
    public void PlayMusic()
    {
        Music.audioSource.Play();
    }
    /// <summary>
    /// Toggles mute on the music source only; because it is muted rather than stopped, playback
    /// keeps its position.
    /// </summary>
    public void MusicSettings()
    {
        if (MusicisMute)
        {
            MusicisMute = false;
        }
        else if (!MusicisMute)
        {
            MusicisMute = true;
        }
        Music.audioSource.mute = MusicisMute;
    }
}
