using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game from the start, as example/ joins it, in a data folder of its own.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string DataPath = Directory.CreateTempSubdirectory("birds").FullName;
    private readonly TextWriter m_console = Console.Out;
    private readonly StringWriter m_output = new StringWriter();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Console.SetOut(m_output);
    }

    /// <summary>
    /// Writes a save before the game starts; one not real is what a final save alone leaves.
    /// </summary>
    protected void Saved(SaveData data, bool real = true)
    {
        data.RealSave = real;
        File.WriteAllText(Path.Combine(DataPath, "toripon_save.txt"), JsonUtility.ToJson(data));
    }

    protected static SaveData TutorialDone(params string[] birds)
    {
        return new SaveData { TutorialStepsComplete = 10, TutorialBirdUnlockedShown = true, RareBirdShown = true, BirdIDs = birds.ToList() };
    }

    /// <summary>
    /// Plays the commands, starting the game first if it isn't running, and returns what it printed.
    /// </summary>
    protected string Run(string commands)
    {
        int from = m_output.GetStringBuilder().Length;
        if (!Engine.Running)
        {
            Program.Start();
        }
        foreach (string line in commands.Split('\n'))
        {
            Program.Play(line);
        }
        return m_output.ToString().Substring(from);
    }

    /// <summary>
    /// What show prints after the commands.
    /// </summary>
    protected string Screen(string commands = "")
    {
        string output = Run(commands + "\nshow");
        return output.Substring(output.LastIndexOf("scenes:"));
    }

    protected void Quit()
    {
        Run("quit");
    }

    /// <summary>
    /// Writes a photo as CameraControl does.
    /// </summary>
    protected void Photo(int number)
    {
        Directory.CreateDirectory(Path.Combine(DataPath, "screenshots"));
        File.WriteAllBytes(Path.Combine(DataPath, "screenshots", number + ".png"), new Texture2D(4, 4).EncodeToPNG());
    }

    protected static T Find<T>(string name)
    {
        return Engine.AllObjects.First(g => g.name == name).GetComponent<T>();
    }

    public void Dispose()
    {
        if (Engine.Running)
        {
            Application.Quit();
        }
        Console.SetOut(m_console);
        Directory.Delete(DataPath, true);
    }
}
