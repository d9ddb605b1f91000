/*
 * Drives two audio sources: audioMusic keeps playing tracks drawn from misucMix, and audioSound
 * plays one-shot effects from the named AudioMix fields. The volume properties store a level and
 * push it to the matching source, and SetAudio lets other sources play clips at the stored sound
 * level.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource audioMusic;
    public AudioSource audioSound;

    public AudioMix misucMix;
    public AudioMix audioRolling;

    public AudioMix open;
    public AudioMix tap;

    public AudioMix close;
    
    public AudioMix alarm;

    public AudioMix breakItem;

    public float _sound;
    public float _music;

    public float soundVolume
    {
        get
        {
            return _sound;
        }
        // Writing _sound directly skips this line and leaves audioSound at its old volume.
        set
        {
            _sound = value;
            audioSound.volume = _sound;
        }
    }

    public float musicVolume
    {
        get
        {
            return _music;
        }
        set
        {
            _music = value;
            audioMusic.volume = _music;
        }
    }

    /// <summary>
    /// Strips the suffix Unity adds to instantiated copies, so the object keeps its prefab name.
    /// </summary>
    void Awake()
    {
        name = name.Replace("(Clone)", string.Empty);
    }

    // Use this for initialization
    public void Start()
    {
        audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
    }

    // Update is called once per frame
    public void Update()
    {
        // When a track ends, a new clip is drawn from the mix, which keeps music running without
        // repeating one fixed clip.
        if (!audioMusic.isPlaying)
        {
            audioMusic.clip = misucMix.GetClip();
            audioMusic.Play();
        }
    }

    public void SetMusic()
    {
        audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
    }

    public void SetMusic(AudioMix misucMix)
    {
        audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
    }

    public void SetOneShotPlay(AudioSource source, AudioMix audio)
    {
        // soundVolume here scales the one-shot on a source whose own volume may differ; the
        // methods below pass no scale and rely on audioSound's volume.
        source.PlayOneShot(audio.GetClip(), soundVolume);
    }

    public void PlayOneShot(AudioMix audio)
    {
        audioSound.PlayOneShot(audio.GetClip());
    }

    public void AudioOpen()
    {
        audioSound.PlayOneShot(open.GetClip());
    }

    public void AudioClose()
    {
        audioSound.PlayOneShot(close.GetClip());
    }

    public void AudioTap()
    {
        audioSound.PlayOneShot(tap.GetClip());
    }

    public void AudioAlarm()
    {
        audioSound.PlayOneShot(alarm.GetClip());
    }

    public void AudioBreak()
    {
        audioSound.PlayOneShot(breakItem.GetClip());
    }

    public void SetAudio(AudioSource source, AudioMix audio, bool newsound = false)
    {
        // A null mix stops the source; otherwise a playing clip is replaced only when newsound is
        // true.
        if (audio == null)
        {
            source.Stop();
            return;
        }

        if (!source.isPlaying || newsound)
        {
            source.clip = audio.GetClip();
            source.volume = _sound;
            source.Play();
        }
    }
}
