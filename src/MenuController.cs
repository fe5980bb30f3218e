/*
 * Drives the menu screens by sliding RectTransform panels between an on-screen position of 0 and
 * offsets of ±1000 on x or ±1250 on y, usually starting one slide out and one slide in at the same
 * time. StartGames and StopGames hand off to GameController and MusicControler on the same
 * GameObject. Language index and master volume are saved in PlayerPrefs under "NumdLanguage" and
 * "Volume", and Start restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour {

    public RectTransform mainMenuButtons;
    public RectTransform mainGames;
    public RectTransform settingPanel;
    public RectTransform exitPanel;
    public RectTransform gameOverPanel;
    public RectTransform[] imageLanguage;
    public RectTransform[] soundImage;

    public void StartGames()
    {
        GetComponent<MusicControler>().PlayRandSound();
        StartCoroutine(AnimateBannerByX(mainMenuButtons, 0, -1000));
        StartCoroutine(AnimateBannerByX(mainGames, 1000, 0));
        GetComponent<GameController>().StartGame();
    }

    public void StopGames()
    {
        GetComponent<GameController>().StopGame();
        StartCoroutine(AnimateBannerByX(mainGames, 0, 1000));

        // Lives above zero mean the round stopped with lives left, so the main menu returns; at
        // zero, which is how ChangeLifeCount reaches here, the game-over panel slides in.
        if (int.Parse(GetComponent<GameController>().lifeCount.text)>0)
        {
            StartCoroutine(AnimateBannerByX(mainMenuButtons, -1000, 0));
            GetComponent<MusicControler>().PlayMenuSound();
        }
        else
        {
            GetComponent<MusicControler>().PlayOneSound();
            StartCoroutine(AnimateBannerByX(gameOverPanel, 1000, 0));
        }
    }

    public void MainMenuActive()
    {
        StartCoroutine(AnimateBannerByX(gameOverPanel, 0, 1000));
        StartCoroutine(AnimateBannerByX(mainMenuButtons, -1000, 0));
        GetComponent<MusicControler>().PlayMenuSound();
    }

    public void SettingsPanel(bool status)
    {
        if (status == true)
        {
            StartCoroutine(AnimateBannerByX(mainMenuButtons, 0, -1000));
            StartCoroutine(AnimateBannerByY(settingPanel, -1250, 0));
        }
        else
        {
            StartCoroutine(AnimateBannerByY(settingPanel, 0, -1250));
            StartCoroutine(AnimateBannerByX(mainMenuButtons, -1000, 0));
        }
    }

    public void ChangeLanguageButton()
    {
        // Cycles the language index 0→1→2→0, so 2 wraps to 0.
        int result = GetWords.NumdLanguage == 2 ? 0 : GetWords.NumdLanguage + 1;
        // The current language image slides out to the left and the next one slides in from the
        // right, so imageLanguage needs at least three entries.
        StartCoroutine(AnimateBannerByX(imageLanguage[GetWords.NumdLanguage], 0, -1000));
        StartCoroutine(AnimateBannerByX(imageLanguage[result], 1000, 0));
        GetWords.NumdLanguage = result;
        PlayerPrefs.SetInt("NumdLanguage", GetWords.NumdLanguage);
        PlayerPrefs.Save();
    }

    public void ChangeSound()
    {
        // Toggles master volume between 0.7 and 0: |0.7 - 0.7| = 0 and |0 - 0.7| = 0.7; any other
        // value v becomes |v - 0.7|, so 0.2 gives 0.5.
        AudioControler.instance.SetVolume(Mathf.Abs(AudioControler.instance.GetVolume(AudioControler.AudioChannel.Master)-0.7f),
            AudioControler.AudioChannel.Master);
        PlayerPrefs.SetFloat("Volume", AudioControler.instance.GetVolume(AudioControler.AudioChannel.Master));
        PlayerPrefs.Save();
        // Reads which icon is showing from its x position, where 0 means on screen.
        if (soundImage[0].anchoredPosition.x ==0)
        {

            StartCoroutine(AnimateBannerByX(soundImage[0], 0, -1000));
            StartCoroutine(AnimateBannerByX(soundImage[1], 1000, 0));
        }
        else
        {
            StartCoroutine(AnimateBannerByX(soundImage[1], 0, -1000));
            StartCoroutine(AnimateBannerByX(soundImage[0], 1000, 0));
        }
    }

    public void Exit()
    {
        StartCoroutine(AnimateBannerByX(mainMenuButtons, 0, -1000));
        StartCoroutine(AnimateBannerByY(exitPanel, 1250, 0));
    }

    public void ExitYes()
    {
        Application.Quit();
    }

    public void ExitNo()
    {
        StartCoroutine(AnimateBannerByY(exitPanel, 0, 1250));
        StartCoroutine(AnimateBannerByX(mainMenuButtons, -1000, 0));
    }

    void Start ()
    {
        if (PlayerPrefs.HasKey("Volume"))
        {
            float volume = PlayerPrefs.GetFloat("Volume");
            AudioControler.instance.SetVolume(volume, AudioControler.AudioChannel.Master);

            // Exactly 0 counts as muted and brings in soundImage[1], the same icon ChangeSound
            // shows after switching from 0.7 to 0.
            if (volume == 0)
            {
                StartCoroutine(AnimateBannerByX(soundImage[0], 0, -1000));
                StartCoroutine(AnimateBannerByX(soundImage[1], 1000, 0));
            }
            else
            {
                StartCoroutine(AnimateBannerByX(soundImage[1], 0, -1000));
                StartCoroutine(AnimateBannerByX(soundImage[0], 1000, 0));
            }
        }

        GetComponent<MusicControler>().PlayMenuSound();
        // GetInt gives 0 when the key is unset.
        GetWords.NumdLanguage = PlayerPrefs.GetInt("NumdLanguage");
        // Steps back one index because ChangeLanguageButton advances one, so a stored 0 becomes 2
        // and then returns to 0; that call also slides the image in and saves the value again.
        GetWords.NumdLanguage = GetWords.NumdLanguage == 0 ? 2 : GetWords.NumdLanguage - 1;
        ChangeLanguageButton();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The settings panel at y 0 means it is open; only then does Escape play a click and
            // close it.
            if (settingPanel.anchoredPosition.y == 0)
            {
                AudioControler.instance.PlaySound("click");
                SettingsPanel(false);
            }
        }
    }

    IEnumerator AnimateBannerByX(RectTransform banner, int from, int to)
    {
        float speed = 3;
        float animatePercent = 0;

        // At a speed of 3 the slide lasts about a third of a second; the last step can push the
        // percent past 1, but Mathf.Lerp clamps t to [0,1], so the banner ends exactly at the
        // target.
        while (animatePercent <= 1)
        {
            animatePercent += Time.deltaTime * speed;

            banner.anchoredPosition = new Vector2(Mathf.Lerp(from, to, animatePercent), banner.anchoredPosition.y);
            yield return null;
        }
    }

    IEnumerator AnimateBannerByY(RectTransform banner, int from, int to)
    {
        float speed = 3;
        float animatePercent = 0;

        while (animatePercent <= 1)
        {
            animatePercent += Time.deltaTime * speed;

            // Same timing as AnimateBannerByX, moving only y and keeping x.
            banner.anchoredPosition = new Vector2(banner.anchoredPosition.x, Mathf.Lerp(from, to, animatePercent));
            yield return null;
        }
    }
}
