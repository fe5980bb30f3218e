/*
 * Plays the word-finding game through typed console commands ("click", "wait", "escape") and
 * checks what the scene shows, plays and saves. Each test calls Launch first, which builds a fresh
 * scene from the saved lines it is given. Do then runs commands and asserts that each one returns
 * no error. The checks read labels, shown panels, playing AudioSources and the PlayerPrefs file.
 * WordLetter reads the hidden word's position from the live rows, so clicks hit the word wherever
 * it falls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job played through the typed commands of the console example.
/// </summary>
public class GameTests : SceneTest
{
    // Words have at most 8 letters and start within the first 10 - length places, so the 10th letter is never one.
    const string Miss = "click 1 10";

    /// <summary>
    /// Lives starts at "3" in a new game and drops by one for each miss or each row that reaches
    /// the top.
    /// </summary>
    string Lives => scene.game.lifeCount.text;

    /// <summary>
    /// Waits 3.5 s so rows exist, scores `points` times, then spends all three lives with Miss so
    /// the game-over panel opens.
    /// </summary>
    void LoseAGame(int points)
    {
        Do("click Play", "wait 3.5");
        for (int i = 0; i < points; i++)
            Do("click 1 " + WordLetter(1));
        Do(Miss, Miss, Miss);
    }

    [Fact]
    public void LaunchShowsWhatWasSaved()
    {
        // Records=12 appears as "Score\n12". NumdLanguage=2 shows only the third language image.
        // Volume=0 shows the second sound image and plays the menu music silently.
        Launch("Records=12", "NumdLanguage=2", "Volume=0");
        Assert.Equal("Score\n12", scene.game.recordScore.text);
        Assert.Equal(new[] { false, false, true }, scene.menu.imageLanguage.Select(Scene.Shown));
        Assert.Equal(new[] { false, true }, scene.menu.soundImage.Select(Scene.Shown));
        Assert.Equal(("menu", 0f), (Playing().Single().clip.name, Playing().Single().volume));

        // With no saved lines the prefs file is empty, so the record label stays blank.
        Launch();
        Assert.Equal("", scene.game.recordScore.text);
    }

    [Fact]
    public void PlayStartsAGame()
    {
        Launch();
        Do("click Play", "wait 2");
        Assert.True(Scene.Shown(scene.menu.mainGames));
        Assert.Equal(("3", "0", "Find words in rows"), (Lives, scene.game.score.text, scene.game.textForStudy.text));
        Assert.StartsWith("game ", Playing().Single().clip.name);
        // The first row rises, so its anchored y grows during the next second of play.
        WordsLineController row = Scene.Rows()[0];
        float height = Height(row);
        Do("wait 1");
        Assert.True(Height(row) > height);
    }

    [Fact]
    public void ALetterOfTheWordScores()
    {
        Launch();
        Do("click Play", "wait 1");
        WordsLineController row = Scene.Rows()[0];
        // A hit adds a point, keeps all lives and removes the row.
        Do("click 1 " + WordLetter(1));
        Assert.Equal(("1", "3"), (scene.game.score.text, Lives));
        Assert.DoesNotContain(row, Scene.Rows());

        // Tapped twice just before the top: the row still counts once, in the 0.2 s before it goes.
        Do("wait 1");
        row = Scene.Rows()[0];
        // Runs frame by frame until the row is just below the 400 height where it would cost a
        // life.
        while (Height(row) <= 396)
            scene.Run(Scene.FrameTime);
        // Letter takes a 0-based index, while WordLetter counts from 1.
        var letter = Scene.Letter(row, WordLetter(1) - 1);
        // Both clicks are invoked with no frame between them, so they land while the row is still
        // leaving.
        letter.onClick.Invoke();
        letter.onClick.Invoke();
        scene.Run(Scene.Settle);
        Assert.Equal(("2", "3"), (scene.game.score.text, Lives));
    }

    [Fact]
    public void AMissOrARowAtTheTopCostsALife()
    {
        Launch();
        Do("click Play", "wait 1", Miss);
        Assert.Equal("2", Lives);

        Do("wait 1");
        WordsLineController row = Scene.Rows()[0];
        // The row may sit exactly at 400 without cost. The life goes one frame after it passes
        // 400.
        while (Height(row) <= 400)
            scene.Run(Scene.FrameTime);
        Assert.Equal("2", Lives);
        scene.Run(Scene.FrameTime);
        Assert.Equal("1", Lives);
    }

    [Fact]
    public void TheLastLifeEndsTheGameAndKeepsTheRecord()
    {
        Launch();
        // One point is scored before losing, so 1 becomes the saved record.
        LoseAGame(1);
        Assert.True(Scene.Shown(scene.menu.gameOverPanel));
        Assert.Equal(("1", "1"), (scene.game.scoreGameOver.text, Saved("Records")));
        AudioSource music = Playing().Single(s => s.clip.name == "game over");
        Assert.False(music.loop);

        Do("click Menu");
        // A second game scored 0, which does not beat 1, so the saved record stays 1 and the menu
        // shows it.
        LoseAGame(0);
        Assert.Equal(("0", "1", "Score\n1"), (scene.game.scoreGameOver.text, Saved("Records"), scene.game.recordScore.text));
    }

    [Fact]
    public void BackLeavesTheGameForTheMenu()
    {
        Launch();
        // Back mid-game restores the menu and its music, resets lives to 3 and clears every row.
        Do("click Play", "wait 1", "click Back", "wait 2");
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));
        Assert.False(Scene.Shown(scene.menu.mainGames));
        Assert.Equal(("menu", "3"), (Playing().Single().clip.name, Lives));
        Assert.Empty(Scene.Rows());
    }

    [Fact]
    public void MenuLeavesGameOver()
    {
        Launch();
        LoseAGame(0);
        Do("click Menu", "wait 2");
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));
        Assert.False(Scene.Shown(scene.menu.gameOverPanel));
        Assert.Equal("menu", Playing().Single().clip.name);
    }

    [Fact]
    public void SettingsOpenAndCloseByButtonOrEscape()
    {
        Launch();
        Do("click Settings");
        Assert.True(Scene.Shown(scene.menu.settingPanel));
        Assert.False(Scene.Shown(scene.menu.mainMenuButtons));
        Do("click Close");
        Assert.False(Scene.Shown(scene.menu.settingPanel));
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));

        // Escape closes settings like Close does. The click sound it plays shows on screen until
        // the next escape.
        Do("click Settings", "escape");
        Assert.False(Scene.Shown(scene.menu.settingPanel));
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));
        Assert.Contains("sound: click", scene.Screen());
        Do("escape");
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));
        Assert.DoesNotContain("sound: click", scene.Screen());
    }

    [Fact]
    public void LanguageCyclesAndTheGameFollows()
    {
        Launch();
        Do("click Settings");
        // Languages cycle 0→1→2→0, so four clicks from the start go 1, 2, 0, 1, and each choice is
        // saved at once.
        foreach (int language in new[] { 1, 2, 0, 1 })
        {
            Do("click Language");
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == language), scene.menu.imageLanguage.Select(Scene.Shown));
            Assert.Equal(language.ToString(), Saved("NumdLanguage"));
        }

        Do("click Close", "click Play", "wait 1");
        Assert.Equal("Знайдіть слова в рядках", scene.game.textForStudy.text);
        // Row 1 holds no lowercase Latin letters once language 1 is chosen.
        Assert.DoesNotMatch("row 1 [^:]*:.*[a-z]", scene.Screen());
    }

    [Fact]
    public void SoundTogglesBetweenOnAndOff()
    {
        Launch();
        Do("wait 2", "click Settings");
        // The first click mutes the music to 0 and the second restores 0.7. The volume is saved in
        // invariant culture, for example "0.7".
        foreach (float volume in new[] { 0, 0.7f })
        {
            Do("click Sound");
            Assert.Equal(volume, Playing().Single().volume);
            Assert.Equal(volume.ToString(System.Globalization.CultureInfo.InvariantCulture), Saved("Volume"));
            Assert.Equal(new[] { volume > 0, volume == 0 }, scene.menu.soundImage.Select(Scene.Shown));
        }
    }

    [Fact]
    public void ExitAsksFirst()
    {
        Launch();
        Do("click Exit");
        Assert.True(Scene.Shown(scene.menu.exitPanel));
        Do("click No");
        Assert.False(Scene.Shown(scene.menu.exitPanel));
        Assert.True(Scene.Shown(scene.menu.mainMenuButtons));
        // Quitting happens only after Yes. No just closes the question.
        Assert.False(Engine.Quitted);
        Do("click Exit", "click Yes");
        Assert.True(Engine.Quitted);
    }

    [Fact]
    public void EachWaveRisesFasterAndANewGameStartsAgain()
    {
        Launch();
        Do("click Play", "wait 15");
        WordsLineController[] rows = Scene.Rows();
        // Rows that appear later rise faster than the first one.
        Assert.True(rows.Last().Speed > rows.First().Speed);

        Do("click Back", "click Play", "wait 1");
        // A new game's first row has the first wave's speed again.
        Assert.Equal(rows.First().Speed, Scene.Rows().Single().Speed);
    }

    [Fact]
    public void UnknownCommandsChangeNothing()
    {
        Launch();
        // Each bad command returns a message instead of null, and the screen stays as it was.
        string screen = scene.Screen();
        Assert.Equal("Unknown command: jump", scene.Command("jump"));
        Assert.Equal("There is no button Fly.", scene.Command("click Fly"));
        Assert.Equal("Back is not on screen.", scene.Command("click Back"));
        Assert.Equal("There is no letter 1 in row 1.", scene.Command("click 1 1"));
        Assert.Equal(screen, scene.Screen());
    }
}
