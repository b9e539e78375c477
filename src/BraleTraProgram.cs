using System;
using System.Globalization;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Start of the instrument, as the acquisition host runs it.
    /// </summary>
    public static class BraleTraProgram
    {
        /// <summary>
        /// Arguments: the URI of the host's factory, the handle of the host's main window, the
        /// instance index and the port of the instrument's own remoting channel.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            BraleTraEmsModule module = new BraleTraEmsModule(new IntPtr(long.Parse(args[1], CultureInfo.InvariantCulture)), new BraleTraEmsSettings());
            module.ClientPort = int.Parse(args[3], CultureInfo.InvariantCulture);
            module.Initialize();
            BraleTra instrument = new BraleTra(module, args[0], args[1], int.Parse(args[2], CultureInfo.InvariantCulture));
            module.StartInstrument(typeof(BraleTra));
            instrument.run();
        }
    }
}
