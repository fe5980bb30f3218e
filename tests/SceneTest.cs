using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scene as the console example builds it, with a PlayerPrefs file of its own.
/// </summary>
public abstract class SceneTest
{
    readonly string prefs = Path.GetTempFileName();
    protected Scene scene;

    protected void Launch(params string[] saved)
    {
        File.WriteAllLines(prefs, saved);
        PlayerPrefs.Load(prefs);
        scene = new Scene();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.Null(scene.Command(command));
    }

    protected string Saved(string key) => File.ReadAllLines(prefs).Single(line => line.StartsWith(key + "=")).Split('=')[1];

    protected static AudioSource[] Playing() => Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToArray();

    protected static float Height(WordsLineController row) => ((RectTransform)row.transform).anchoredPosition.y;

    /// <summary>
    /// The first letter of the hidden word in that row, counted from 1 as the commands do.
    /// </summary>
    protected static int WordLetter(int row) => 1 + (int)typeof(WordsLineController)
        .GetField("pozition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scene.Rows()[row - 1]);
}
