/*
 * Shows a scrolling row of letter buttons that hides one word among filler letters. Start labels
 * the buttons Button0 to Button{countButtons-1} and wires each one to Succses or Missed, and
 * Update moves the row up each frame. Clicking a word letter scores a point, while clicking a
 * filler letter or letting the row pass y 400 costs a life. isDead makes only the first outcome
 * count, and then the row is destroyed 0.2 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordsLineController : MonoBehaviour
{
    public Image backgroundImage;
    public float Speed = 1;
    private RectTransform myposition;
    public int countButtons = 10;
    /// <summary>
    /// Holds 12 slots, so countButtons must not exceed 12.
    /// </summary>
    RectTransform[] buttons = new RectTransform[12];
    private GameController GM;
    private bool isDead;
    private int pozition;
    private int wordLength;

    void Start ()
    {
        myposition = GetComponent<RectTransform>();
        string word = GetWords.GetWord();
        wordLength = word.Length;
        // The integer Random.Range excludes its maximum, so the word always fits. With 10 buttons
        // and a 4-letter word the start is 0 to 5, and the word ends by index 8 at the latest.
        pozition = Random.Range(0, countButtons - wordLength);
        bool IsWord = false;
        for (int i = 0; i < countButtons; i++)
        {

            buttons[i] = myposition.FindChild(string.Format("Button{0}",i)).GetComponent<RectTransform>();
            if (!IsWord)
            {
                if (i < pozition)
                {
                    buttons[i].GetComponentInChildren<Text>().text = GetWords.GetLetter(i);
                    buttons[i].GetComponent<Button>().onClick.AddListener(Missed);
                }
                else
                    IsWord = true;
            }
            if (IsWord)
            {
                // Indexes before pozition get filler letters, then wordLength word letters follow,
                // and any buttons after them get filler again.
                if (i - pozition < wordLength)
                {
                    buttons[i].GetComponentInChildren<Text>().text = word[i - pozition].ToString();
                    buttons[i].GetComponent<Button>().onClick.AddListener(Succses);
                }
                else
                {
                    buttons[i].GetComponentInChildren<Text>().text = GetWords.GetLetter();
                    buttons[i].GetComponent<Button>().onClick.AddListener(Missed);
                }

            }
        }
       GM = FindObjectOfType<GameController>();
    }
    void Update()
    {
        if ((myposition.anchoredPosition.y > 400f)&&(!isDead))
        {
            Missed();
        }
        // Moves upward at twice Speed units per second, independent of frame rate.
        myposition.anchoredPosition = new Vector2(myposition.anchoredPosition.x, myposition.anchoredPosition.y + Speed * Time.deltaTime*2);
    }
    private void Succses()
    {
        // A row counts once, though it stays 0.2 s before it is destroyed.
        if (isDead)
            return;
        isDead = true;
        AudioControler.instance.PlaySound("clickTrue");
        // Centers the highlight on the word at 79 units per button, shifted back 27 for even
        // lengths. For example, pozition 2 with length 4 gives 79*4-27=289.
        var pos = wordLength % 2 == 0 ? 27 : 0;
        backgroundImage.rectTransform.anchoredPosition = new Vector2(backgroundImage.rectTransform.anchoredPosition.x - pos + 79f *(pozition + wordLength/2), backgroundImage.rectTransform.anchoredPosition.y);
        // Widens the highlight by 0.1 per letter.
        backgroundImage.transform.localScale = new Vector3(0.1f*wordLength, 1f, 1f);
        backgroundImage.color = GetRandColor();
        GM.SetScore(1);
        Delete();
    }
    private void Missed()
    {
        if (isDead)
            return;
        isDead = true;
        AudioControler.instance.PlaySound("clickFalse");
        backgroundImage.rectTransform.anchoredPosition = new Vector2(0f, backgroundImage.rectTransform.anchoredPosition.y);
        // Stretches the highlight across the whole row.
        backgroundImage.transform.localScale = new Vector3(0.1f * countButtons, 1f, 1f);
        backgroundImage.color = Color.red;
        Delete();
        GM.ChangeLifeCount(-1);
    }
    private Vector4 GetRandColor()
    {
        // Picks one of five colours, each with 0.8 alpha.
        switch (Random.Range(0, 5))
        {
            case 0:
                return new Vector4(0.458f, 1, 0f, 0.8f);
            case 1:
                return new Vector4(0.894f, 0f, 1f, 0.8f);
            case 2:
                return new Vector4(0f, 0.988f, 1, 0.8f);
            case 3:
                return new Vector4(0.964f, 1f, 0, 0.8f);
            case 4:
                return new Vector4(1, 0.658f, 0, 0.8f);
            case 5:
                return new Vector4(1, 0, 0, 0.8f);
        }
            return new Vector4(0.8f, 0.29f, 0.23f, 0.8f);
    }
    private void Delete()
    {
        Destroy(this.gameObject, 0.2f);
    }
    public void Dead()
    {
        Destroy(this.gameObject);
    }
}
