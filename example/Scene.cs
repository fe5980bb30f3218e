// Does Unity's part for the console example and the tests: builds in code the scene that the scripts'
// fields imply, with blank placeholder art and sound, runs its frames, takes commands and shows the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Every Engine.Step advances this much game time, so Run turns seconds into whole frames:
    /// Settle, 0.5 s, is 25 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    // Long enough for the menu's slides to finish.
    public const float Settle = 0.5f;

    public readonly MenuController menu;
    public readonly GameController game;
    /// <summary>
    /// Keyed by name across all panels, which is how a click command finds its button; a second
    /// Click with a used name would replace the first entry.
    /// </summary>
    readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    public Scene()
    {
        var controllers = new GameObject("Controllers", typeof(MenuController), typeof(GameController), typeof(MusicControler));
        menu = controllers.GetComponent<MenuController>();
        game = controllers.GetComponent<GameController>();
        // Named blank clips stand in for the music, so Screen can report which theme plays by its
        // name.
        controllers.GetComponent<MusicControler>().musicTheme = new[] { "menu", "game 1", "game 2", "game over" }
            .Select(name => new AudioClip(name)).ToArray();
        var audio = new GameObject("Audio", typeof(SoundLibrary), typeof(AudioControler));
        // Each group gets two clips named by its ID plus 1 or 2, which lets the tests see which
        // group a sound came from.
        audio.GetComponent<SoundLibrary>().soundGroups = new[] { "click", "clickTrue", "clickFalse" }
            .Select(id => new SoundLibrary.SoundGroup { groupID = id, group = new[] { new AudioClip(id + " 1"), new AudioClip(id + " 2") } })
            .ToArray();

        RectTransform canvas = Ui("Canvas", null);
        menu.mainMenuButtons = Ui("Main menu", canvas);
        game.recordScore = Label("Record", menu.mainMenuButtons);
        Click("Play", menu.mainMenuButtons, menu.StartGames);
        Click("Settings", menu.mainMenuButtons, () => menu.SettingsPanel(true));
        Click("Exit", menu.mainMenuButtons, menu.Exit);

        // A panel counts as on screen only at exactly 0,0, so this offset starts the game panel
        // hidden; settings and exit likewise start below and above the screen.
        menu.mainGames = Ui("Game", canvas, 1000);
        game.score = Label("Score", menu.mainGames);
        game.lifeCount = Label("Lives", menu.mainGames);
        game.textForStudy = Label("Study", menu.mainGames, typeof(Animator));
        Click("Back", menu.mainGames, menu.StopGames);

        menu.gameOverPanel = Ui("Game over", canvas, 1000);
        game.scoreGameOver = Label("Score", menu.gameOverPanel);
        Click("Menu", menu.gameOverPanel, menu.MainMenuActive);

        menu.settingPanel = Ui("Settings", canvas, 0, -1250);
        Click("Language", menu.settingPanel, menu.ChangeLanguageButton);
        Click("Sound", menu.settingPanel, menu.ChangeSound);
        Click("Close", menu.settingPanel, () => menu.SettingsPanel(false));
        // All three language images start off screen; Screen lists whichever ones the menu moves
        // to 0,0.
        menu.imageLanguage = new[] { "English", "Ukrainian", "Russian" }.Select(name => Ui(name, menu.settingPanel, 1000)).ToArray();
        menu.soundImage = new[] { Ui("Sound on", menu.settingPanel), Ui("Sound off", menu.settingPanel, 1000) };

        menu.exitPanel = Ui("Exit", canvas, 0, 1250);
        Click("Yes", menu.exitPanel, menu.ExitYes);
        Click("No", menu.exitPanel, menu.ExitNo);

        // The row that GameController copies, kept out of the scene like a prefab.
        RectTransform row = Ui("Row", null, 0, 0, typeof(WordsLineController));
        WordsLineController line = row.GetComponent<WordsLineController>();
        // Ten matches the buttons built below, the 1 to 10 range Command accepts and the ten
        // letters Screen reads per row.
        line.countButtons = 10;
        line.backgroundImage = Ui("Background", row, 0, 0, typeof(Image)).GetComponent<Image>();
        for (int i = 0; i < line.countButtons; i++)
            Label("Letter", Ui("Button" + i, row, 0, 0, typeof(Button)));
        game.textLine = row.gameObject;
        game.canvas = canvas;
        game.Spawn = Ui("Spawn", canvas, 0, -400);

        // Load replaces any earlier scene with these three roots; the row, under none of them,
        // stays out as the template. The first frame of Run calls Awake and Start.
        Engine.Load(controllers, audio, canvas.gameObject);
        Run(Settle);
    }

    static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, params System.Type[] components)
    {
        // RectTransform is added so the GameObject constructor makes the transform a
        // RectTransform, which this cast needs.
        var item = (RectTransform)new GameObject(name, components.Append(typeof(RectTransform)).ToArray()).transform;
        item.parent = parent;
        item.anchoredPosition = new Vector2(x, y);
        return item;
    }

    static Text Label(string name, Transform parent, params System.Type[] components) =>
        Ui(name, parent, 0, 0, components.Append(typeof(Text)).ToArray()).GetComponent<Text>();

    void Click(string name, Transform panel, System.Action action)
    {
        buttons[name] = Ui(name, panel, 0, 0, typeof(Button)).GetComponent<Button>();
        buttons[name].onClick.AddListener(action);
    }

    /// <summary>
    /// Exact comparison: a panel still sliding, even at 0,-3, counts as hidden.
    /// </summary>
    public static bool Shown(RectTransform item) => item.anchoredPosition.x == 0 && item.anchoredPosition.y == 0;

    /// <summary>
    /// The rows on screen, the highest first.
    /// </summary>
    public static WordsLineController[] Rows() => Object.FindObjectsOfType<WordsLineController>()
        .OrderByDescending(row => ((RectTransform)row.transform).anchoredPosition.y).ToArray();

    /// <summary>
    /// Index is zero-based; a missing ButtonN makes FindChild return null and GetComponent then
    /// throws.
    /// </summary>
    public static Button Letter(WordsLineController row, int index) => row.transform.FindChild("Button" + index).GetComponent<Button>();

    public void Run(float seconds)
    {
        // The count is rounded, so wait 1.5 runs 75 frames and a wait under 0.01 s runs none; a
        // quit stops it early.
        for (int frame = 0; frame < System.Math.Round(seconds / FrameTime) && !Engine.Quitted; frame++)
            Engine.Step(FrameTime);
    }

    /// <summary>
    /// Carries out one command, then lets game time run on. Returns why it could not, or null.
    /// </summary>
    public string Command(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Every command but wait runs Settle; for those the last condition fails at its first
        // test, so TryParse never overwrites this.
        float seconds = Settle;
        if (words is ["click", string name])
        {
            if (!buttons.ContainsKey(name))
                return "There is no button " + name + ".";
            if (!Shown((RectTransform)buttons[name].transform.parent))
                return name + " is not on screen.";
            buttons[name].onClick.Invoke();
        }
        else if (words is ["click", string row, string letter] && int.TryParse(row, out int r) && int.TryParse(letter, out int k))
        {
            WordsLineController[] rows = Rows();
            // Row and letter are 1-based: click 2 3 presses Button2 of the second-highest row.
            if (r < 1 || r > rows.Length || k < 1 || k > 10)
                return "There is no letter " + k + " in row " + r + ".";
            Letter(rows[r - 1], k - 1).onClick.Invoke();
        }
        else if (words is ["escape"])
            Engine.PressKey(KeyCode.Escape);
        else if (!(words is ["wait", string time] && float.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            return "Unknown command: " + line;
        // Time runs after the action so what it starts can settle; an escape press is seen during
        // the first of these frames.
        Run(seconds);
        return null;
    }

    /// <summary>
    /// The panels shown with what is shown on them, the rows, the music playing, and the sounds played since the last call.
    /// </summary>
    public string Screen()
    {
        var screen = new StringBuilder();
        foreach (RectTransform panel in new[] { menu.mainMenuButtons, menu.mainGames, menu.gameOverPanel, menu.settingPanel, menu.exitPanel })
            if (Shown(panel))
            {
                screen.AppendLine("== " + panel.gameObject.name + " ==");
                // Enumerating a transform gives only its direct children, so nothing nested below
                // a panel's items is listed.
                foreach (RectTransform item in panel)
                    if (Shown(item))
                    {
                        string name = item.gameObject.name;
                        Text text = item.GetComponent<Text>();
                        // A text item shows as name: text with line breaks flattened, a button as
                        // [name], anything else, such as a language image, by name alone.
                        screen.AppendLine(text != null ? name + ": " + text.text.Replace('\n', ' ') : item.GetComponent<Button>() != null ? "[" + name + "]" : name);
                    }
            }
        // Rows are numbered highest first from 1, the same numbering click ROW LETTER uses.
        WordsLineController[] rows = Rows();
        for (int r = 0; r < rows.Length; r++)
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "row {0} (height {1:0}): {2}", r + 1, ((RectTransform)rows[r].transform).anchoredPosition.y,
                string.Join(" ", Enumerable.Range(0, 10).Select(k => Letter(rows[r], k).GetComponentInChildren<Text>().text))));
        foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
        {
            // Only Play marks a source as playing, so one-shot sounds appear only in the sound
            // lines below.
            if (source.isPlaying)
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "music: {0} at {1:0.00}, {2}", source.clip.name, source.volume, source.loop ? "looping" : "once"));
            foreach (var shot in source.shots)
                screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} at {1:0.00}", shot.clip.name, shot.volume));
            source.shots.Clear();
        }
        return screen.ToString();
    }
}
