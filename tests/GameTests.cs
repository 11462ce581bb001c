/*
 * Runs the built game as a child dotnet process, with a fresh temporary folder for each test so
 * that the saved best starts empty. Game writes one command line to standard input and collects
 * the screen printed after it, up to that screen's blank line. Tap finds a screen point with a
 * regex and sends it as a tap. The expected coordinates follow from the camera's 20 pixels per
 * world unit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The start, run as a player runs it, in a folder of its own for the saved best.
public class Game : IDisposable
{
    public readonly Process process;
    public string Screen;

    public Game(string folder)
    {
        process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Moth.dll")) { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true });
        // Collects the menu screen that is printed before any input.
        Send(null);
    }

    // Reads the screen, up to its blank line, that the command gives.
    public string Send(string command)
    {
        if (command != null)
            process.StandardInput.WriteLine(command);
        Screen = "";
        // Stops at the blank line, or at the end of the stream once the process has exited.
        for (string line; !string.IsNullOrEmpty(line = process.StandardOutput.ReadLine());)
            Screen += line + "\n";
        return Screen;
    }

    // Taps the point X Y on the line that the pattern finds.
    public string Tap(string pattern = "Window at X Y lit", int times = 1)
    {
        for (int i = 0; i < times; i++)
            Send("tap " + Regex.Match(Screen, pattern.Replace("X Y", @"(\d+ \d+)")).Groups[1].Value);
        return Screen;
    }

    public void Dispose()
    {
        process.StandardInput.Close();
        process.WaitForExit();
    }
}

public class GameTests
{
    /// <summary>
    /// Three windows in a row, only the first one lit, each showing a single lamp.
    /// </summary>
    const string Lit = @"Window at 240 100 lit lamp \d\ntap Window at 480 100 dark lamp \d\ntap Window at 720 100 dark lamp \d\n";
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    Game Play()
    {
        var game = new Game(folder);
        game.Send("press Play");
        // Waits 13 frames before any tap, because a tap right after loading is ignored.
        game.Send("wait 0.2");
        return game;
    }

    // A score equal to the best is saved too: its file is gone when the run ties it.
    [Fact]
    public void MenuShowsVersionAndLoadsSavedBest()
    {
        using (Game first = Play())
        {
            Assert.Contains("Highscore: 0\n", first.Screen);
            first.Tap();
            first.Send("tap 480 100");
            // With the file removed, only a run that ties the best of 1 can create it again.
            File.Delete(Path.Combine(folder, "HighestScore"));
            first.Send("wait 0.2");
            first.Tap();
        }
        using var second = new Game(folder);
        Assert.Contains("text v 1.0.0\n", second.Screen);
        Assert.Contains("Highscore: 1\n", second.Send("press Play"));
    }

    [Fact]
    public void PlayShowsGameWithFirstWindowLit()
    {
        using var game = new Game(folder);
        Assert.Matches(@"^scene 1\ncanvas GameUI\ntext Score: 0\ntext Highscore: 0\n.*\ncanvas Game\ntap " + Lit, game.Send("press Play"));
    }

    [Fact]
    public void ExitEndsWithCodeZero()
    {
        // No using here, because the process ends on its own.
        var game = new Game(folder);
        game.Send("press Exit");
        Assert.True(game.process.WaitForExit(10000));
        Assert.Equal(0, game.process.ExitCode);
    }

    [Fact]
    public void TapOnLitWindowScoresAndFlapsMothAfterGrace()
    {
        using var game = new Game(folder);
        game.Send("press Play");
        // A tap on the first frame after Play changes nothing.
        Assert.Equal(game.Screen, game.Tap());
        game.Send("wait 0.2");
        // The moth moves to the tapped window's screen point, with its wings open and its click
        // shown. Seven frames later the wings are closed again.
        Assert.Matches("text Score: 1\ntext Highscore: 1\n(.*\n)*MothObject at 240 100 openWings MothClick scale 1\n", game.Tap());
        Assert.Contains("MothObject at 240 100 closeWings scale 1\n", game.Send("wait 0.1"));
    }

    [Theory]
    [InlineData("480 100")] // a dark window
    [InlineData("360 100")] // a gap
    [InlineData("960 100")] // the fake window
    public void TapOffLitWindowRestartsAndKeepsBest(string point)
    {
        using Game game = Play();
        game.Tap();
        // After a miss the score is 0, the best stays 1, and the three-window layout with the fake
        // window returns.
        Assert.Matches(@"text Score: 0\ntext Highscore: 1\n(.*\n)*tap " + Lit + "tap FakeWindow at 960 100\n", game.Send("tap " + point));
        game.Send("wait 0.2");
        Assert.Contains("text Score: 1\n", game.Tap());
    }

    [Fact]
    public void PauseStopsTapsUntilResume()
    {
        using Game game = Play();
        // The pause canvas replaces GameUI, and the moth sits at its start: world (6, -4), screen
        // 600 20.
        Assert.Matches("^scene 1\ncanvas Pause\nbutton Resume\ncanvas Game\n(.*\n)*MothObject at 600 20 ", game.Tap("PauseButton at X Y"));
        // This tap is ignored while paused, so the score is still 0 after Resume.
        game.Tap();
        Assert.Matches("^scene 1\ncanvas GameUI\ntext Score: 0\n", game.Send("press Resume"));
        Assert.Contains("text Score: 1\n", game.Tap());
    }

    [Fact]
    public void EachThresholdPassedAddsWindowOnceAndRaisesWorth()
    {
        using Game game = Play();
        game.Tap(times: 10);
        Assert.Contains("FakeWindow at 960", game.Send("wait 0.1"));
        // The eleventh point passes the first threshold: the windows are respaced, a fourth one
        // appears and the moth shrinks to 0.72.
        game.Tap();
        Assert.Matches(@"tap Window at 217 100 lit(.*\n)*tap FakeWindow at 908 100\ntap Window at 736 100 dark lamp \d\nMothObject .* scale 0.72\n", game.Send("wait 0.1"));
        // The O key prints the window count, now 4, ahead of the screen.
        Assert.StartsWith("4\n", game.Send("key O"));
        // Starting from 11, fifteen taps worth 2 each give 41, seventeen worth 3 each give 92, and
        // one worth 4 gives 96.
        Assert.Contains("text Score: 41\n", game.Tap(times: 15));
        Assert.Contains("tap Window at 231 100 lit", game.Send("wait 0.1"));
        Assert.Contains("text Score: 92\n", game.Tap(times: 17));
        Assert.Matches(@"255 100 lit(.*\n)*tap FakeWindow at 793 100\ntap Window at 524 100 dark lamp \d\ntap Window at 614 100 dark lamp \d\ntap Window at 703 100 dark lamp \d\nMothObject .* scale 0.373\n", game.Send("wait 0.1"));
        Assert.Contains("text Score: 96\n", game.Tap());
        Assert.Matches(@"tap FakeWindow.*\ntap Window at \d+ 100 lit", game.Send("wait 2"));
        // A death brings back level 1, and with its threshold the first level's layout.
        game.Tap("FakeWindow at X Y");
        game.Send("wait 0.2");
        Assert.Contains("text Score: 11\n", game.Tap(times: 11));
        Assert.Contains("tap Window at 217 100 lit", game.Send("wait 0.1"));
    }

    [Fact]
    public void WindowsSwitchEveryTwoSecondsAndShowOneLamp()
    {
        using Game game = Play();
        // Play's 13 frames plus 109 here make about 1.91 seconds, so the first window is still the
        // only one lit. Seven frames later, at about 2.03 seconds, the lights have switched.
        Assert.Matches(Lit, game.Send("wait 1.7"));
        Assert.Matches(@"240 100 dark lamp \d\ntap Window at 480 100 lit lamp \d\ntap Window at 720 100 lit", game.Send("wait 0.1"));
        Assert.Matches(Lit, game.Send("wait 2"));
    }

    [Fact]
    public void KeyOWritesWindowCount()
    {
        using Game game = Play();
        // The count of 3 comes before the screen, because it is printed while the key is handled.
        Assert.StartsWith("3\nscene 1\n", game.Send("key O"));
    }
}
