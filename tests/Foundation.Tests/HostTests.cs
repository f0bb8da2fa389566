namespace Foundation.Tests
{
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    public class HostTests
    {
        // bin/Host.exe of the checkout (beside the unshadowed test assembly), started as README starts it, over all of bin/.
        private static string Run(string session)
        {
            string host = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(HostTests).Assembly.CodeBase).LocalPath), "..", "..", "..", "bin", "Host.exe"));
            var start = new ProcessStartInfo(host) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            using var process = Process.Start(start);
            process.StandardInput.Write(session);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(0, process.ExitCode);
            return output;
        }

        [Fact]
        public void NewSaveOpenQuit_RoundTripsThePartDocument()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ipt");

            string first = Run("new part\nsave " + file + "\nquit\nnew drawing\n");
            string second = Run("open " + file + "\nquit\n");

            Assert.Contains("new Part1", first);
            Assert.DoesNotContain("Drawing1", first);
            Assert.Contains("opened " + Path.GetFileName(file) + " (kPartDocumentObject)", second);
        }
    }
}
