/*
 * Runs one round of the word game, keeping score and lives only as the text of their UI labels and
 * parsing them back on each change. StartGame sets 3 lives and a score of 0, starts the GameTime
 * spawning coroutine and shows a prompt in the language chosen by GetWords.NumdLanguage. When
 * lives sum to zero, ChangeLifeCount calls MenuController.StopGames, which calls StopGame to halt
 * spawning, call Dead on every word line and store a new best score under "Records".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    public Text recordScore;
    public Text scoreGameOver;
    public Text score;
    public Text lifeCount;
    public Text textForStudy;
    public GameObject textLine;
    public Transform canvas;
    public Transform Spawn;
    public float  timeBetween = 5;
    private void Start()
    {
        // With no stored record the label stays blank; otherwise it shows the saved best score.
        if (!PlayerPrefs.HasKey("Records"))
            recordScore.text = string.Empty;
        else
            recordScore.text = "Score\n" + PlayerPrefs.GetInt("Records");
    }

    public void StartGame () {
        SetLifeCount(3);
        score.text = "0";

        StartCoroutine("GameTime");

        switch (GetWords.NumdLanguage)
        {
            case 0: textForStudy.text = "Find words in rows"; break;
            case 1: textForStudy.text = "Знайдіть слова в рядках"; break;
            case 2: textForStudy.text = "Найдите слова в строках"; break;
            default: break;
        }
        textForStudy.GetComponent<Animator>().SetTrigger("StartGameTriger");
    }

    public void StopGame()
    {
        StopCoroutine("GameTime");

        WordsLineController[] list = FindObjectsOfType<WordsLineController>();

        foreach (WordsLineController curr in list)
            curr.Dead();

        // PlayerPrefs.GetInt returns 0 for a missing key, so any positive score becomes the first
        // record.
        int recordPoint = int.Parse(score.text);

        if (recordPoint > PlayerPrefs.GetInt("Records"))
        {
            PlayerPrefs.SetInt("Records", recordPoint);
            recordScore.text = "Score\n" + recordPoint;
            PlayerPrefs.Save();
        }
            
        scoreGameOver.text = recordPoint.ToString();
    }

    public void SetScore(int points)
    {
        score.text = (int.Parse(score.text) + points).ToString();
    }

    public void SetLifeCount(int count)
    {
        lifeCount.text = count.ToString();
    }
    
    public void ChangeLifeCount(int lifecount)
    {
        int result = int.Parse (lifeCount.text) + lifecount;
        lifeCount.text = result.ToString();

        // MenuController.StopGames then reads this same label to choose between the main menu and
        // the game-over panel.
        if (result == 0)
            FindObjectOfType<MenuController>().StopGames();
    }

    IEnumerator GameTime()
    {
        float timeRespaun = timeBetween;
        yield return new WaitForSeconds(1);
        while (true)
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject newtextLine = Instantiate(textLine, Spawn.position, Spawn.rotation, canvas);
                newtextLine.transform.localScale = new Vector3(1, 1, 1);
                
                // Lines move faster as the interval shrinks: an interval of 5 gives 200 - 175 =
                // 25, and the 0.25 floor gives 191.25.
                newtextLine.GetComponent<WordsLineController>().Speed = 200 - timeRespaun * 35;
                // Spawns within a batch are a quarter of the interval apart, for example 1.25 s at
                // 5.
                yield return new WaitForSeconds(timeRespaun * 0.25f);
            }
        // Each batch of five lines lowers the interval by 0.05, kept between 0.25 and timeBetween,
        // so starting from 5 it reaches the floor after about 95 batches.
        timeRespaun = Mathf.Clamp(timeRespaun -0.05f,0.25f,timeBetween);
        yield return new WaitForSeconds(timeRespaun * 0.1f);
    }
    }
}
