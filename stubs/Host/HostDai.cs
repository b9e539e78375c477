// Stand-in for the acquisition host program and its data-acquisition module (the DAI):
// the DAI, which computes each harmonic acquisition from the input file.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqHost
{
    /// <summary>
    /// Data-acquisition module served to the instrument. Each acquisition comes from the input
    /// file: one line per input (name, fundamental in Hz, DC, h1..h40; missing ones are 0).
    /// </summary>
    public class HostDai : MarshalByRefObject, IEmsDaiController
    {
        /// <summary>Input names, indexed by the instrument's input number (0 is None).</summary>
        public static readonly string[] InputNames =
        {
            "None", "E1", "E2", "E3", "E4", "I1", "I2", "I3", "I4",
            "AI1", "AI2", "AI3", "AI4", "AI5", "AI6", "AI7", "AI8"
        };

        private const int Harmonics = 40;
        private const int Block = Harmonics + 3;
        private readonly object sync = new object();
        private readonly string serialNumber;
        private readonly float[] frequencies = new float[InputNames.Length];
        private readonly float[][] levels = new float[InputNames.Length][];
        private int input = -1;
        private int fundFreqType;
        private float fundFreqValue;
        private LVEmsGlobal.ErrorType pendingError;

        /// <summary>Raised on a thread-pool thread with the 129 values of each acquisition.</summary>
        public event HarmonicAcqHandler HarmonicAcqDone;

        /// <summary>Reads the input file ('#' starts a comment); inputs not listed have levels 0.</summary>
        public HostDai(string inputFile, string serialNumber)
        {
            this.serialNumber = serialNumber;
            string[] lines = File.ReadAllLines(inputFile);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] w = lines[i].Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                string where = inputFile + ", line " + (i + 1) + ": ";
                int n = Array.FindIndex(InputNames, name => name.Equals(w[0], StringComparison.OrdinalIgnoreCase));
                if (n <= 0 || levels[n] != null || w.Length < 3 || w.Length > 3 + Harmonics)
                {
                    throw new FormatException(where + "expected one line per input: E1..AI8, frequency, DC, h1..h40");
                }
                float[] values = new float[w.Length - 1];
                for (int k = 1; k < w.Length; k++)
                {
                    if (!float.TryParse(w[k], NumberStyles.Float, CultureInfo.InvariantCulture, out values[k - 1]))
                    {
                        throw new FormatException(where + "'" + w[k] + "' is not a number");
                    }
                }
                frequencies[n] = values[0];
                levels[n] = new float[Harmonics + 1];
                Array.Copy(values, 1, levels[n], 0, values.Length - 1);
            }
            for (int n = 1; n < levels.Length; n++)
            {
                levels[n] = levels[n] ?? new float[Harmonics + 1];
            }
        }

        /// <summary>Makes the next started acquisition answer <paramref name="error"/>, without data.</summary>
        public void RequestError(LVEmsGlobal.ErrorType error)
        {
            lock (sync)
            {
                pendingError = error;
            }
        }

        /// <summary>Gives the serial number from the host's settings.</summary>
        public string GetModuleSerialNumber()
        {
            return serialNumber;
        }

        /// <summary>Gives the fundamental frequency of the selected input (0 for None).</summary>
        public float GetFundamentalFreq()
        {
            lock (sync)
            {
                return input > 0 && input < frequencies.Length ? frequencies[input] : 0f;
            }
        }

        /// <summary>Stores the harmonic settings, printing a line when they change.</summary>
        public void SetHarmonicSettings(int input, int fundFreqType, float fundFreqValue)
        {
            lock (sync)
            {
                if (this.input == input && this.fundFreqType == fundFreqType && this.fundFreqValue == fundFreqValue)
                {
                    return;
                }
                this.input = input;
                this.fundFreqType = fundFreqType;
                this.fundFreqValue = fundFreqValue;
            }
            Console.WriteLine("dai: settings input={0} ({1}) fundFreqType={2} fundFreqValue={3}",
                input >= 0 && input < InputNames.Length ? InputNames[input] : "?", input, fundFreqType, fundFreqValue);
        }

        /// <summary>
        /// Starts one acquisition: a requested error is answered once, without data; otherwise the
        /// selected input's buffer is raised on a thread-pool thread (no data for None).
        /// </summary>
        public LVEmsGlobal.ErrorType SetStartHarmonicAcq(bool start)
        {
            if (!start)
            {
                return LVEmsGlobal.ErrorType.NoError;
            }
            float[] data;
            lock (sync)
            {
                LVEmsGlobal.ErrorType error = pendingError;
                pendingError = LVEmsGlobal.ErrorType.NoError;
                if (error != LVEmsGlobal.ErrorType.NoError)
                {
                    Console.WriteLine("dai: acquisition answered {0}", error);
                    return error;
                }
                data = input > 0 && input < levels.Length ? BuildBuffer(levels[input]) : null;
            }
            if (data != null)
            {
                ThreadPool.QueueUserWorkItem(state => Raise(data));
            }
            return LVEmsGlobal.ErrorType.NoError;
        }

        /// <summary>
        /// Builds the 129 values from DC and h1..h40: the levels at offset 0, each as % of DC (0
        /// when DC is 0) at 43, each as % of h1 at 86; each block ends with THD (h2..h40 as % of
        /// h1) and h2..h40 as % of h1..h40.
        /// </summary>
        public static float[] BuildBuffer(float[] l)
        {
            double upper = 0.0;
            for (int n = 2; n <= Harmonics; n++)
            {
                upper += (double)l[n] * l[n];
            }
            double all = upper + (double)l[1] * l[1];
            float[] data = new float[3 * Block];
            for (int k = 0; k <= Harmonics; k++)
            {
                data[k] = l[k];
                data[Block + k] = l[0] != 0f ? (float)(l[k] * 100.0 / l[0]) : 0f;
                data[2 * Block + k] = l[1] != 0f ? (float)(l[k] * 100.0 / l[1]) : 0f;
            }
            for (int b = 0; b < 3; b++)
            {
                data[b * Block + Harmonics + 1] = l[1] != 0f ? (float)(Math.Sqrt(upper) / l[1] * 100.0) : 0f;
                data[b * Block + Harmonics + 2] = all != 0.0 ? (float)(Math.Sqrt(upper / all) * 100.0) : 0f;
            }
            return data;
        }

        /// <summary>The DAI lives as long as the host.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void Raise(float[] data)
        {
            HarmonicAcqHandler handlers = HarmonicAcqDone;
            foreach (HarmonicAcqHandler handler in handlers == null ? new Delegate[0] : handlers.GetInvocationList())
            {
                try
                {
                    handler(data);
                }
                catch (Exception e)
                {
                    HarmonicAcqDone -= handler;
                    Console.WriteLine("dai: subscriber dropped ({0}: {1})", e.GetType().Name, e.Message);
                }
            }
        }
    }
}
