using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts the example host in a folder of its own, as a player starts the game, and reads what it
/// prints and saves.
/// </summary>
public sealed class Game : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("drift").FullName;

    /// <summary>All that the last run printed.</summary>
    public string Output { get; private set; }

    /// <summary>
    /// Runs the host; what was printed at start ([0]) and in each step after it, each ending with
    /// the screen that followed.
    /// </summary>
    public string[] Run(params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        args.ToList().ForEach(start.ArgumentList.Add);
        using Process host = Process.Start(start);
        Output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.Equal(0, host.ExitCode);
        return Regex.Split(Output, @"(?<=^(?:> |  ).*\n)(?=[^ ])", RegexOptions.Multiline);
    }

    /// <summary>Saved values as the game saves them, one KEY=VALUE a line.</summary>
    public void Save(params string[] values)
    {
        File.WriteAllLines(Path.Combine(folder, "ObscuredPrefs.txt"), values);
    }

    public string Saved(string key)
    {
        string file = Path.Combine(folder, "ObscuredPrefs.txt");
        return File.Exists(file) ? File.ReadLines(file).FirstOrDefault(line => line.StartsWith(key + "="))?.Substring(key.Length + 1) : null;
    }

    /// <summary>The open panels of a screen.</summary>
    public static string[] Panels(string screen)
    {
        return Regex.Matches(screen, @"^  (\w+Panel)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
    }

    /// <summary>The showroom cars on a screen.</summary>
    public static string[] Cars(string screen)
    {
        return Regex.Matches(screen, @"^  (Car\d):", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }
}
