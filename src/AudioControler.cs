using System.Collections;
using UnityEngine;

public class AudioControler : MonoBehaviour {

    public enum AudioChannel { Master }

    public static AudioControler instance;

    // The "on" value that MenuController.ChangeSound toggles against 0.
    float masterVolume = 0.7f;
    AudioSource[] musicSources;
    int activeMusicSourceIndex;
    AudioSource soundSource;
    SoundLibrary library;
    int crossfadeCount;

    void Awake()
    {
        instance = this;
        library = GetComponent<SoundLibrary>();
        musicSources = new AudioSource[] { gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>() };
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    // Master is the one channel, so it sets the music and the sounds alike.
    public void SetVolume(float volume, AudioChannel channel)
    {
        masterVolume = volume;
        musicSources[activeMusicSourceIndex].volume = masterVolume;
    }

    public float GetVolume(AudioChannel channel)
    {
        return masterVolume;
    }

    public void PlayMusic(AudioClip clip, float fadeDuration)
    {
        activeMusicSourceIndex = 1 - activeMusicSourceIndex;
        musicSources[activeMusicSourceIndex].clip = clip;
        musicSources[activeMusicSourceIndex].loop = true;
        musicSources[activeMusicSourceIndex].volume = 0;
        musicSources[activeMusicSourceIndex].Play();
        StartCoroutine(AnimateMusicCrossfade(fadeDuration));
    }

    // Plays the clip once, not looping.
    public void PlayMusicOnes(AudioClip clip, float fadeDuration)
    {
        PlayMusic(clip, fadeDuration);
        musicSources[activeMusicSourceIndex].loop = false;
    }

    // A name with no group plays nothing.
    public void PlaySound(string soundName)
    {
        AudioClip clip = library.GetClipFromName(soundName);
        if (clip != null)
            soundSource.PlayOneShot(clip, masterVolume);
    }

    IEnumerator AnimateMusicCrossfade(float duration)
    {
        // Only the newest crossfade goes on: a newer one takes over from wherever this one stands.
        int crossfade = ++crossfadeCount;
        AudioSource fadeIn = musicSources[activeMusicSourceIndex];
        AudioSource fadeOut = musicSources[1 - activeMusicSourceIndex];
        float fadeOutFrom = fadeOut.volume;
        float percent = 0;

        while (percent < 1 && crossfade == crossfadeCount)
        {
            percent += Time.deltaTime / duration;
            fadeIn.volume = Mathf.Lerp(0, masterVolume, percent);
            fadeOut.volume = Mathf.Lerp(fadeOutFrom, 0, percent);
            yield return null;
        }
        if (crossfade == crossfadeCount)
            fadeOut.Stop();
    }
}
