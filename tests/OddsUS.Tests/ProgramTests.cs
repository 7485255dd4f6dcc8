/*
 * Runs the built OddsUS program as a child process, feeds it input lines and checks its full
 * standard output and exit code. Each test goes through Run, which sends the lines joined by
 * newlines, closes input so the program reaches end of stream, and waits up to ten seconds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace OddsUS.Tests
{
    public class ProgramTests
    {
        private const string Prompt = "Please enter decimal value, l to display the ladders, q to quit";

        [Fact]
        public void ConvertsEuOddsAndRoundsToTheLadder()
        {
            var output = Run("2.5", "2", "1.45", "2.025", "1.32", "50", "1.05", "1", "q").Output;

            Assert.Contains("EU 2.5 => US 150.0 => Rounded US 150\n", output);
            Assert.Contains("EU 2 => US 100 => Rounded US 100\n", output);
            // US odds below even money come from -100/(1.45-1) = -222.22…, and the expected
            // nearest ladder step is -220.
            Assert.Contains("EU 1.45 => US -222.22222222222222222222222222 => Rounded US -220\n", output);
            Assert.Contains("EU 2.025 => US 102.500 => Rounded US 100\n", output);
            Assert.Contains("EU 1.32 => US -312.5 => Rounded US -300\n", output);
            // 50 gives 4900 and 1.05 gives -2000, and both are expected to clamp to the ladder
            // ends, 1000 and -1000.
            Assert.Contains("EU 50 => US 4900 => Rounded US 1000\n", output);
            Assert.Contains("EU 1.05 => US -2000 => Rounded US -1000\n", output);
            Assert.Contains("EU 1 => can not be convert to US odds\n", output);
        }

        [Fact]
        public void PrintsTheLaddersSorted()
        {
            // Single requires exactly one output line that starts with -1000, so the lowest ladder
            // value is printed first.
            var line = Run("l", "q").Output.Split('\n').Single(l => l.StartsWith("-1000, "));
            var ladders = line.Split(", ").Select(int.Parse).ToList();

            Assert.Equal(ladders.OrderBy(l => l), ladders);
            Assert.Contains(", -100, 100, ", line);
            Assert.Equal(1000, ladders.Last());
        }

        [Fact]
        public void PromptsAgainOnWrongInputAndQuits()
        {
            var (output, exitCode) = Run("", "abc", "q");

            Assert.Equal("Welcome to odds convert!\n" + Prompt + "\n" + Prompt + "\n" + Prompt + "\nGoodbye\n", output);
            Assert.Equal(1, exitCode);
            // Without "q", running out of input still prints Goodbye and exits with code 1.
            Assert.Equal(("Welcome to odds convert!\n" + Prompt + "\n" + Prompt + "\nGoodbye\n", 1), Run("abc"));
        }

        private static (string Output, int ExitCode) Run(params string[] lines)
        {
            var startInfo = new ProcessStartInfo("dotnet", "OddsUS.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };

            using (var process = Process.Start(startInfo))
            {
                process.StandardInput.Write(string.Join("\n", lines) + "\n");
                process.StandardInput.Close();
                var exited = process.WaitForExit(10000);
                // Kill runs before the assertion, so a process still running after the timeout is
                // stopped before the test fails.
                process.Kill();
                Assert.True(exited);
                return (process.StandardOutput.ReadToEnd(), process.ExitCode);
            }
        }
    }
}
