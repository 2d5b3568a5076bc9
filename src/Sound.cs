using UnityEngine;

/// <summary>
/// Plays the music and the sound effects, from the clips under Resources/Sound, through two audio
/// sources on a hidden object.
/// </summary>
public class Sound
{
    private const string RESOURCES_SOUND_PATH = "Sound/";

    private static Sound instance;

    private GameObject host;
    private AudioSource bgmSource;
    private AudioSource seSource;

    public static Sound GetInstance()
    {
        if (instance == null || !instance.host)
        {
            instance = new Sound();
        }
        return instance;
    }

    private Sound()
    {
        // A plain class cannot hold components, so a hidden object carries the audio sources.
        host = new GameObject("Sound");
        Object.DontDestroyOnLoad(host);
        bgmSource = host.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = host.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Loops the named music; asking again for the music already playing keeps it going.
    /// </summary>
    public void PlayBgm(string clipName)
    {
        AudioClip clip = Resources.Load<AudioClip>(RESOURCES_SOUND_PATH + clipName);
        if (bgmSource.isPlaying && bgmSource.clip == clip)
        {
            return;
        }
        bgmSource.clip = clip;
        bgmSource.Play();
    }

    public void PlaySe(string clipName)
    {
        AudioClip clip = Resources.Load<AudioClip>(RESOURCES_SOUND_PATH + clipName);
        if (clip != null)
        {
            seSource.PlayOneShot(clip);
        }
    }

    public void MuteBgm(bool mute)
    {
        bgmSource.mute = mute;
    }

    public void MuteSe(bool mute)
    {
        seSource.mute = mute;
    }
}
