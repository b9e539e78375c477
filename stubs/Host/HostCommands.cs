// Stand-in for the acquisition host program and its data-acquisition module (the DAI):
// the command loop, which drives the instrument's window proxy and the DAI from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqHost
{
    /// <summary>
    /// Reads one command a line and prints a line for each result.
    /// </summary>
    public class HostCommands
    {
        private readonly IFactory factory;
        private readonly HostDai dai;

        /// <summary>Creates the command loop over the instrument's factory and the host's DAI.</summary>
        public HostCommands(IFactory instrumentFactory, HostDai dai)
        {
            factory = instrumentFactory;
            this.dai = dai;
        }

        /// <summary>
        /// Runs commands until the end of the input, or <c>quit</c>, which asks the instrument to close.
        /// </summary>
        /// <returns>True when <c>quit</c> was read.</returns>
        public bool Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (w.Length > 0 && w[0] == "quit")
                    {
                        Console.WriteLine("quit: closing the instrument");
                        Proxy().Close();
                        return true;
                    }
                    if (w.Length > 0)
                    {
                        Execute(w);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0}: failed: {1}: {2}", w[0], e.GetType().Name, e.Message);
                    if (w[0] == "quit")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void Execute(string[] w)
        {
            switch (w[0] + " " + (w.Length - 1))
            {
                case "help 0":
                    Console.WriteLine("commands: language <name> | table | save <file> | restore <file>"
                        + " | ai <t1> .. <t8> (0 voltage, 1 current) | units <n> | network <ACNetwork>"
                        + " | connection [<serial> <Connected|Unconnected>] | close | error <ErrorType> | quit");
                    break;
                case "error 1":
                    dai.RequestError(Parse<LVEmsGlobal.ErrorType>(w[1]));
                    Console.WriteLine("error: the next acquisition answers {0}", w[1]);
                    break;
                case "language 1":
                    Proxy().SetLanguage(w[1]);
                    Console.WriteLine("language: {0}", w[1]);
                    break;
                case "table 0":
                    PrintTable(Proxy());
                    break;
                case "save 1":
                    IEmsSerializable settings = Proxy().GetSettings();
                    using (FileStream stream = File.Create(w[1]))
                    {
                        new BinaryFormatter().Serialize(stream, settings);
                    }
                    Console.WriteLine("save: {0}", InstrumentEventSink.Describe(settings));
                    break;
                case "restore 1":
                    object state;
                    using (FileStream stream = File.OpenRead(w[1]))
                    {
                        state = new BinaryFormatter().Deserialize(stream);
                    }
                    Proxy().SetSettings((IEmsSerializable)state, string.Empty);
                    Console.WriteLine("restore: {0}", InstrumentEventSink.Describe(state));
                    break;
                case "ai 8":
                    int[] types = new int[8];
                    for (int i = 0; i < 8; i++)
                    {
                        types[i] = Array.IndexOf(new[] { "0", "1" }, w[i + 1]);
                        if (types[i] < 0)
                        {
                            throw new FormatException("each type is 0 (voltage) or 1 (current)");
                        }
                    }
                    Proxy().AIChanged(types);
                    Console.WriteLine("ai: {0}", string.Join(" ", types));
                    break;
                case "units 1":
                    Proxy().UnitsChanged(int.Parse(w[1], CultureInfo.InvariantCulture));
                    Console.WriteLine("units: {0}", w[1]);
                    break;
                case "network 1":
                    Proxy().SetACNetwork(Parse<LVEmsGlobal.ACNetwork>(w[1]));
                    Console.WriteLine("network: {0}", w[1]);
                    break;
                case "connection 0":
                    Console.WriteLine("connection: {0}", Proxy().GetConnectionState());
                    break;
                case "connection 2":
                    Proxy().SetConnectionState(w[1], Parse<LVEmsGlobal.ConnectionState>(w[2]));
                    Console.WriteLine("connection: {0} {1}", w[1], w[2]);
                    break;
                case "close 0":
                    Proxy().Close();
                    Console.WriteLine("close: asked");
                    break;
                default:
                    Console.WriteLine("unknown command or arguments: {0} (type help)", string.Join(" ", w));
                    break;
            }
        }

        private IWindowsFormProxy Proxy()
        {
            object proxy = factory.CreateInstance(typeof(IWindowsFormProxy), null);
            if (proxy == null)
            {
                throw new InvalidOperationException("the instrument has no window yet");
            }
            return (IWindowsFormProxy)proxy;
        }

        /// <summary>Prints one line per column: name, unit and value, matched by position.</summary>
        private static void PrintTable(IWindowsFormProxy proxy)
        {
            string instrument = string.Empty, name = string.Empty;
            ArrayList setting = new ArrayList(), data = new ArrayList();
            proxy.GetTableSetting(ref instrument, ref name, ref setting);
            proxy.GetTableData(ref data);
            Console.WriteLine("table: {0} {1}, {2} columns, {3} values", instrument, name, setting.Count, data.Count);
            for (int i = 0; i < Math.Max(setting.Count, data.Count); i++)
            {
                LVRecordSetting column = i < setting.Count ? (LVRecordSetting)setting[i] : new LVRecordSetting();
                Console.WriteLine("{0}\t{1}\t{2}", column.Name, column.Units,
                    i < data.Count ? ((LVRecordData)data[i]).Value.ToString("R", CultureInfo.InvariantCulture) : "?");
            }
        }

        private static T Parse<T>(string text) where T : struct
        {
            T value;
            if (!Enum.TryParse(text, true, out value) || !Enum.IsDefined(typeof(T), value))
            {
                throw new FormatException("'" + text + "' is not a name of " + typeof(T).Name);
            }
            return value;
        }
    }
}
