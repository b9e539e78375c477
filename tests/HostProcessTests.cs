/*
 * Runs the host program in separate processes, talking to it through its standard input and
 * output. A private copy of the test folder, with fresh ports and its own config directory, keeps
 * the run apart from other tests. The first run restores a serialized state and closes, which must
 * write the settings file. The second run saves its state and must report the same values. This
 * shows the settings came back from the file written at the first close. Expect consumes output
 * lines in order, so each call only sees lines printed after the previous match.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia.LVDacEms.LVEmsCommon;
using Xunit;

namespace BraleTra.Tests
{
    /// <summary>
    /// Jobs 1 and 11 as the user runs them: the host stand-in starts the instrument in a process
    /// of its own, and typed commands close it; the settings come back at the next start.
    /// </summary>
    public class HostProcessTests
    {
        /// <summary>
        /// Unique per test-class instance, so copied files and saved settings never mix between
        /// runs.
        /// </summary>
        private string dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled from the process's output-reading thread and drained by Expect on the test
        /// thread.
        /// </summary>
        private BlockingCollection<string> lines = new BlockingCollection<string>();

        private Process Start()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "AcqHost.exe");
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            // Points the host's per-user config directory into the private folder, which is where
            // Phasor.xml is looked for later.
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "config");
            Process host = Process.Start(info);
            host.OutputDataReceived += delegate (object s, DataReceivedEventArgs e) { if (e.Data != null) lines.Add(e.Data); };
            host.BeginOutputReadLine();
            // Returns only once the host reports that the instrument has loaded, so commands
            // written afterwards reach a running instrument.
            Expect("event: Loaded");
            return host;
        }

        /// <summary>
        /// Discards every line that does not start with the prefix. Each wait for a new line lasts
        /// up to 60 seconds, and if no line arrives in that time it throws a TimeoutException
        /// carrying the prefix.
        /// </summary>
        private string Expect(string start)
        {
            string line;
            while (lines.TryTake(out line, 60000))
            {
                if (line.StartsWith(start))
                    return line;
            }
            throw new TimeoutException(start);
        }

        [Fact]
        public void HostStartsTheInstrumentAndCloseSavesItsSettingsForTheNextStart()
        {
            string bin = Path.GetDirectoryName(typeof(HostProcessTests).Assembly.Location);
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(bin))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            string config = Path.Combine(dir, "AcqHost.exe.config");
            // Replaces the config's fixed ports 9070 and 9071 with free ones, so the host does not
            // clash with the in-process fixture or other runs.
            File.WriteAllText(config, File.ReadAllText(config).Replace("\"9070\"", "\"" + InstrumentFixture.FreePort() + "\"").Replace("\"9071\"", "\"" + InstrumentFixture.FreePort() + "\""));
            BraleTraEmsSerializable state = new BraleTraEmsSerializable();
            state.Input = 5;
            state.ScaleType = 2;
            state.ScaleSetting = 50;
            state.FundFreqType = 1;
            state.FundFreqValue = 55;
            state.Harmonics = 20;
            state.Cursors = 1;
            using (FileStream s = File.Create(Path.Combine(dir, "state.bin")))
                new BinaryFormatter().Serialize(s, state);

            Process host = Start();
            host.StandardInput.WriteLine("restore state.bin");
            Expect("restore:");
            host.StandardInput.WriteLine("close");
            // The close writes a SavingState line with the restored values, which proves the
            // restore took effect.
            Assert.Contains("Input=5 ScaleType=2 ScaleSetting=50", Expect("event: SavingState"));
            Expect("event: Closing");
            Assert.True(host.WaitForExit(30000));
            Assert.True(File.Exists(Path.Combine(dir, "config", "RaltaLia", "Phasor.xml")));

            host = Start();
            host.StandardInput.WriteLine("save again.bin");
            // This run was never given state.bin, so all seven values must come from the settings
            // file saved at the first close.
            Assert.Contains("Input=5 ScaleType=2 ScaleSetting=50 FundFreqType=1 FundFreqValue=55 Harmonics=20 Cursors=1", Expect("save:"));
            host.StandardInput.WriteLine("close");
            Assert.True(host.WaitForExit(30000));
        }
    }
}
