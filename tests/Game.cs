using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start program on a fresh copy of the game data, in a folder whose path holds a hyphen,
/// and reads what it prints.
/// </summary>
public class Game
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "my-game-" + Guid.NewGuid().ToString("N"));
    public string Data => Path.Combine(Folder, "Assets_GameData");

    public Game()
    {
        string repo = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repo, "Assets_GameData"))) repo = Path.GetDirectoryName(repo);
        foreach (string file in Directory.GetFiles(Path.Combine(repo, "Assets_GameData"), "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(Data, Path.GetRelativePath(Path.Combine(repo, "Assets_GameData"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
    }

    /// <summary>Types the commands into a run of the scene and returns all it printed.</summary>
    public string Run(string scene, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = Folder, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        if (scene != null) start.ArgumentList.Add(scene);
        using Process process = Process.Start(start);
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("Error", output);
        return output;
    }

    /// <summary>Each value that show printed for the object at path, such as its text or color.</summary>
    public static string[] Get(string output, string path, string attribute) =>
        Regex.Matches(output, "^" + Regex.Escape(path) + " .*?" + attribute + "=(\"[^\"]*\"|\\S+)", RegexOptions.Multiline)
            .Select(m => m.Groups[1].Value.Trim('"')).ToArray();

    /// <summary>The palette window's action (CreatePallete by default) confirmed with the name typed.</summary>
    public static string[] PaletteAction(string name, string action = "0") =>
        new[] { "click Canvas/PalletWindow/PalletListButton/" + action, "type Canvas/WarningWindow/Input " + name, "click Canvas/WarningWindow/Yes" };

    /// <summary>Runs the scene in this process, capturing what it prints.</summary>
    public static string InProcess(Action act)
    {
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { act(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    public static Color Pixel(string png, int x)
    {
        var texture = new Texture2D(1, 1);
        texture.LoadImage(File.ReadAllBytes(png));
        return texture.GetPixel(x, 0);
    }
}
