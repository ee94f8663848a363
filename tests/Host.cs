using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// Static state (singletons, the stand-in's scene) lives for the whole test process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host as the README's start command does, in its own save folder, and types commands.
/// </summary>
public sealed class Host : IDisposable
{
    public string SaveFolder { get; } = Path.Combine(Path.GetTempPath(), "classroom-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>The locale the host runs in (LC_ALL), when set.</summary>
    public string Culture { get; set; }

    public Host()
    {
        Directory.CreateDirectory(SaveFolder);
    }

    public void WriteSave(string fileName, string json) => File.WriteAllText(Path.Combine(SaveFolder, fileName), json);

    public string ReadSave(string fileName) => File.ReadAllText(Path.Combine(SaveFolder, fileName));

    /// <summary>Runs the commands in one start of the game; returns what it printed.</summary>
    public string Run(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "example.dll")}\" --seed 1")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = SaveFolder;
        if (Culture != null) start.Environment["LC_ALL"] = Culture;
        using var process = Process.Start(start);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.True(process.ExitCode == 0, $"exit code {process.ExitCode}\n{output}\n{error.Result}");
        return output;
    }

    public void Dispose()
    {
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }
}
