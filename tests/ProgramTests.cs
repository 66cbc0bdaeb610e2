/*
 * Runs the built program as a separate process against a fresh temporary board folder, feeding
 * keys on standard input and checking its console output, exit code and the files it leaves there.
 * Board makes the folder, optionally with a DI file, and Run points the program at it through
 * ART2394_BOARD, collects all output and allows 30 seconds.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
    // Starts the program as the README does, on the given board folder, with keys on standard input.
    static (string Output, int ExitCode) Run(string board, string keys)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Sys.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        start.Environment["ART2394_BOARD"] = board;
        using var program = Process.Start(start);
        // Reading starts before any key is written, so the program cannot stall on a full output
        // pipe while input is still being sent.
        var output = program.StandardOutput.ReadToEndAsync();
        program.StandardInput.Write(keys);
        // Closing input marks the end of the keys for the program.
        program.StandardInput.Close();
        bool ended = program.WaitForExit(30000);
        // A program still running after the timeout is killed before the assertion fails, so no
        // process is left behind.
        if (!ended)
            program.Kill();
        Assert.True(ended, "the program did not end");
        return (output.Result, program.ExitCode);
    }

    static string Board(string di)
    {
        string board = Directory.CreateTempSubdirectory().FullName;
        if (di != null)
            File.WriteAllText(Path.Combine(board, "DI"), di);
        return board;
    }

    [Fact]
    public void SetsOutputsAndReadsInputsOnEachKeyUntilEsc()
    {
        // Each DI character gives one input, so "0110" reads back as Off, On, On, Off.
        string board = Board("0110");
        var (output, exitCode) = Run(board, "x\u001b");

        Assert.Equal(0, exitCode);
        Assert.Equal("1010\n", File.ReadAllText(Path.Combine(board, "DO")));
        string round = "DO0 = On\nDO1 = Off\nDO2 = On\nDO3 = Off\n\nPress any key to get DI\n"
            + "DI0 = Off\nDI1 = On\nDI2 = On\nDI3 = Off\n";
        // Splitting yields one more piece than matches, so this checks for exactly two rounds: one
        // for "x" and one for Esc.
        Assert.Equal(2, output.Split(round).Length - 1);
    }

    [Fact]
    public void NoBoardShowsCreateDeviceErrorAndEndsAfterOneKey()
    {
        var (output, _) = Run(Board(null), "x");

        Assert.Equal("Create Device Error...\n", output);
    }

    [Fact]
    public void ErrorPathsOfTheBoardCalls()
    {
        // Inputs that can't be read end the program after one key, releasing the board.
        string board = Board("01x0");
        var (output, _) = Run(board, "x");
        Assert.EndsWith("ART2394.ART2394_GetDeviceDI...\n", output);
        Assert.DoesNotContain("DI0", output);
        Assert.False(File.Exists(Path.Combine(board, "OPEN")));

        // Outputs that can't be written are reported, and the round goes on.
        board = Board("0110");
        // A folder named DO makes writing the DO file fail.
        Directory.CreateDirectory(Path.Combine(board, "DO"));
        (output, _) = Run(board, "\u001b");
        // The failure message runs straight into the first output line, with no line break between
        // them.
        Assert.Contains("set do faileDO0 = On", output);
        Assert.Contains("DI1 = On", output);
    }
}
