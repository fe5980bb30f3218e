/*
 * Picks tracks from musicTheme: the first for the menu, the last played once, and a random middle
 * one.
 */
using UnityEngine;

public class MusicControler : MonoBehaviour {

    public AudioClip[] musicTheme;

    public void PlayMenuSound() 
    {
        AudioControler.instance.PlayMusic(musicTheme[0],2);
    }

    public void PlayOneSound()
    {
        AudioControler.instance.PlayMusicOnes(musicTheme[musicTheme.Length-1],0.2f);
    }

    public void PlayRandSound()
    {
        // The integer Random.Range excludes its maximum, so it picks from 1 to Length-2; with 4
        // themes that means 1 or 2.
        AudioControler.instance.PlayMusic(musicTheme[Random.Range(1, musicTheme.Length-1)],2);
    }

}
