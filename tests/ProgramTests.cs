/*
 * Runs the built program end to end: Run writes the text to a temporary file and starts the
 * program's dll through dotnet with one argument, the flag, path and values joined by "§". It
 * returns the exit code, the standard output and the file's text afterwards, which each test
 * compares with what a fill, a failure or a logging flag should give.
 */
namespace NsisStringFormat.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    // Runs the built program as its own process on a temporary file, the way an installer does.
    public class ProgramTests
    {
        private static (int ExitCode, string Output, string Text) Run(string flag, string text, string values)
        {
            // A null text leaves no file at the path.
            string path = Path.GetTempFileName();
            if (text == null)
            {
                File.Delete(path);
            }
            else
            {
                File.WriteAllText(path, text);
            }

            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "NsisStringFormat.dll"));
            start.ArgumentList.Add(flag + "§" + path + "§" + values);

            using (Process process = Process.Start(start))
            {
                // Closing input means any read of input by the program ends at once instead of
                // waiting.
                process.StandardInput.Close();
                // Output is read to the end before waiting, so a full output pipe cannot hold the
                // child up.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                string result = text == null ? null : File.ReadAllText(path);
                File.Delete(path);
                return (process.ExitCode, output, result);
            }
        }

        [Fact]
        public void FillsFileInPlace()
        {
            // Doubled braces come out single.
            Assert.Equal((0, string.Empty, "Nome=MyApp\nVersao=1.0\n{x}"), Run("N", "Nome={0}\nVersao={1}\n{{x}}", "MyApp§1.0"));
        }

        [Fact]
        public void PlaceholderPastValuesFailsAndKeepsFile()
        {
            // With only two values, {2} has none, so the exit code is 1 and the file stays as
            // written.
            Assert.Equal((1, string.Empty, "{0} {2}"), Run("N", "{0} {2}", "a§b"));
        }

        [Fact]
        public void FlagYPrintsLogOfSteps()
        {
            string output = Run("y", "{0}", "MyApp").Output;

            Assert.Contains("argumento [0] - valor: MyApp", output);
            Assert.Contains("Arquivo escrito com sucesso", output);
        }

        [Fact]
        public void FlagYSavesErrorLogBesideProgram()
        {
            string errorLog = Path.Combine(AppContext.BaseDirectory, "NsisStringFormatErro.txt");
            // An old log is removed first, so the check sees only this run's log.
            File.Delete(errorLog);

            // Null text leaves no file, so the program meets an error.
            Run("Y", null, "MyApp");

            Assert.Contains("Ocorreu um erro ao formatar arquivo", File.ReadAllText(errorLog));
        }
    }
}
