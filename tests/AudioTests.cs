/*
 * Checks AudioControler's crossfade, one-shot music, volume and sound picking, and GetWords' word
 * and letter choice. Each test runs set spans of game time through scene and then reads the stub
 * AudioSources' clip, volume, loop and recorded shots. The expected 0.7 is the master volume
 * AudioControler starts with.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AudioControler and SoundLibrary as the scene joins them, and GetWords.
/// </summary>
public class AudioTests : SceneTest
{
    [Fact]
    public void PlayMusicCrossfadesToTheNewClip()
    {
        Launch();
        scene.Run(2);
        AudioControler.instance.PlayMusic(new AudioClip("new"), 2);
        scene.Run(1);
        // The 2 s crossfade is about half done, the new clip near 0.35 and the old one fading, so
        // both fall in this range.
        Assert.All(Playing(), s => Assert.InRange(s.volume, 0.1f, 0.6f));
        // Another 1.1 s takes the fade past its end, so the old source stops and only the new one
        // plays, at 0.7.
        scene.Run(1.1f);
        AudioSource music = Playing().Single();
        Assert.Equal(("new", 0.7f, true), (music.clip.name, music.volume, music.loop));
    }

    [Fact]
    public void PlayMusicOnesPlaysTheClipOnce()
    {
        Launch();
        AudioControler.instance.PlayMusicOnes(new AudioClip("once"), 0.2f);
        // 0.3 s outlasts the 0.2 s fade; loop is false because PlayMusicOnes clears it after
        // PlayMusic.
        scene.Run(0.3f);
        AudioSource music = Playing().Single();
        Assert.Equal(("once", 0.7f, false), (music.clip.name, music.volume, music.loop));
    }

    [Fact]
    public void AVolumeChangeReachesThePlayingMusic()
    {
        Launch();
        scene.Run(2);
        AudioControler.instance.SetVolume(0.3f, AudioControler.AudioChannel.Master);
        Assert.Equal(0.3f, Playing().Single().volume);
    }

    [Fact]
    public void PlaySoundDrawsFromTheNamedGroupOnly()
    {
        Launch();
        for (int i = 0; i < 20; i++)
            AudioControler.instance.PlaySound("clickTrue");
        AudioControler.instance.PlaySound("none");
        var shots = Object.FindObjectsOfType<AudioSource>().SelectMany(s => s.shots).ToArray();
        Assert.Equal(20, shots.Length);
        Assert.All(shots, shot => Assert.Contains(shot.clip.name, new[] { "clickTrue 1", "clickTrue 2" }));
        // A shot's volume is the sound source's 1 times the 0.7 master volume.
        Assert.All(shots, shot => Assert.Equal(0.7f, shot.volume));
        Assert.Null(Object.FindObjectOfType<SoundLibrary>().GetClipFromName("none"));
    }

    [Fact]
    public void GetWordDrawsFromTheCurrentLanguage()
    {
        string[] lists = { "WordsEng", "WordsUA", "WordsRU" };
        // The loop counter is GetWords' static language index itself.
        for (GetWords.NumdLanguage = 0; GetWords.NumdLanguage < 3; GetWords.NumdLanguage++)
        {
            var words = (string[])typeof(GetWords).GetField(lists[GetWords.NumdLanguage],
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Contains(GetWords.GetWord(), words);
        }
    }

    [Fact]
    public void GetLetterStepsThroughTheAlphabetBySeed()
    {
        const string abc = "abcdefghijklmnopqrstuvwxyz";
        GetWords.NumdLanguage = 0;
        GetWords.GetWord();
        int seed = abc.IndexOf(GetWords.GetLetter(0));
        Assert.NotEqual(0, seed);
        // Letter i is the seed's index times i+1, wrapped at 26: with seed 3, i=9 gives 30 % 26 =
        // 4, e; seed 0 would give only a.
        for (int i = 0; i < 30; i++)
            Assert.Equal(abc[seed * (i + 1) % abc.Length].ToString(), GetWords.GetLetter(i));
    }
}
