// Stand-in for the acquisition host program and its data-acquisition module (the DAI):
// the program, which serves the DAI, starts the instrument and prints its events.
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.AcqHost
{
    /// <summary>
    /// Entry point of the host stand-in. Settings come from AcqHost.exe.config.
    /// </summary>
    public static class HostProgram
    {
        private static int exitCode;

        /// <summary>
        /// Publishes the factory, starts the instrument, waits for it, then runs the commands
        /// read from standard input. The host exits when the instrument exits.
        /// </summary>
        public static int Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string address, exe;
            int hostPort, instrumentPort;
            HostDai dai;
            try
            {
                address = Setting("Address");
                hostPort = int.Parse(Setting("HostPort"));
                instrumentPort = int.Parse(Setting("InstrumentPort"));
                exe = Path.Combine(dir, Setting("InstrumentPath"));
                dai = new HostDai(Path.Combine(dir, Setting("InputFile")), Setting("SerialNumber"));
            }
            catch (Exception e)
            {
                Console.WriteLine("host: cannot start: {0}", e.Message);
                return 2;
            }

            IDictionary properties = new Hashtable();
            properties["name"] = "AcqHost.Channel." + Guid.NewGuid().ToString("N");
            properties["port"] = hostPort;
            properties["bindTo"] = address;
            properties["machineName"] = address;
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            server.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), server), false);
            RemotingServices.Marshal(new HostFactory(dai), "AcqFactory.rem", typeof(IFactory));
            string factoryUri = string.Format("tcp://{0}:{1}/AcqFactory.rem", address, hostPort);

            Process instrument = Start(exe, string.Format("{0} 0 0 {1}", factoryUri, instrumentPort));
            if (instrument == null)
            {
                return 1;
            }
            string instrumentUri = string.Format("tcp://{0}:{1}/BraleTraFactory.rem", address, instrumentPort);
            IFactory factory = (IFactory)Activator.GetObject(typeof(IFactory), instrumentUri);
            IInstrument app = null;
            for (int i = 0; i < 300 && app == null && !instrument.HasExited; i++)
            {
                try
                {
                    app = (IInstrument)factory.CreateInstance(typeof(IInstrument), null);
                }
                catch (Exception)
                {
                    // Not listening yet.
                }
                Thread.Sleep(app == null ? 100 : 0);
            }
            if (app == null)
            {
                Console.WriteLine("host: no instrument at {0}", instrumentUri);
                Stop(instrument, 0, 1);
            }
            Console.WriteLine("host: instrument ready at {0}", instrumentUri);
            InstrumentEventSink sink = new InstrumentEventSink();
            app.Loaded += sink.OnLoaded;
            app.Closing += sink.OnClosing;
            ISavingStateInstrument saving = app as ISavingStateInstrument;
            if (saving != null)
            {
                saving.SavingState += sink.OnSavingState;
            }

            if (new HostCommands(factory, dai).Run(Console.In))
            {
                Stop(instrument, 10000, 0);
            }
            Console.WriteLine("host: end of input, waiting for the instrument to exit");
            instrument.WaitForExit();
            Thread.Sleep(1000);
            return 0;
        }

        private static string Setting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                throw new ConfigurationErrorsException("appSettings '" + key + "' is missing");
            }
            return value;
        }

        /// <summary>
        /// Starts the instrument with the current runtime (mono when this host runs under Mono),
        /// with an empty standard input.
        /// </summary>
        private static Process Start(string exe, string arguments)
        {
            if (!File.Exists(exe))
            {
                Console.WriteLine("host: no instrument program {0}", exe);
                return null;
            }
            ProcessStartInfo info = Type.GetType("Mono.Runtime") == null
                ? new ProcessStartInfo(exe, arguments)
                : new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.WorkingDirectory = Path.GetDirectoryName(exe);
            Process process = new Process();
            process.StartInfo = info;
            process.EnableRaisingEvents = true;
            process.Exited += delegate
            {
                Console.WriteLine("host: instrument exited with code {0}", process.ExitCode);
                Environment.Exit(exitCode);
            };
            process.Start();
            process.StandardInput.Close();
            Console.WriteLine("host: started {0} {1}", info.FileName, info.Arguments);
            return process;
        }

        /// <summary>Gives the instrument <paramref name="wait"/> ms to exit, kills it, then exits.</summary>
        private static void Stop(Process instrument, int wait, int code)
        {
            exitCode = code;
            if (!instrument.WaitForExit(wait))
            {
                Console.WriteLine("host: instrument killed");
                instrument.Kill();
            }
            Environment.Exit(code);
        }
    }

    /// <summary>
    /// Receives the instrument's events in the host and prints each one.
    /// </summary>
    public class InstrumentEventSink : MarshalByRefObject
    {
        /// <summary>Gives the fields of a saved state.</summary>
        public static string Describe(object state)
        {
            BraleTraEmsSerializable s = state as BraleTraEmsSerializable;
            return s == null ? "" + state : string.Format(
                "Input={0} ScaleType={1} ScaleSetting={2} FundFreqType={3} FundFreqValue={4} Harmonics={5} Cursors={6}",
                s.Input, s.ScaleType, s.ScaleSetting, s.FundFreqType, s.FundFreqValue, s.Harmonics, s.Cursors);
        }

        /// <summary>Prints the Loaded event.</summary>
        public void OnLoaded(LVInstrumentEventArgs e)
        {
            Console.WriteLine("event: Loaded index={0}", e.Index);
        }

        /// <summary>Prints the Closing event.</summary>
        public void OnClosing(LVInstrumentEventArgs e)
        {
            Console.WriteLine("event: Closing index={0}", e.Index);
        }

        /// <summary>Prints the SavingState event with the saved fields.</summary>
        public void OnSavingState(LVSavedStateEventArgs e)
        {
            Console.WriteLine("event: SavingState {0}", Describe(e.State));
        }

        /// <summary>The sink lives as long as the host.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
