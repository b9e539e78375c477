using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.AcqHost;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.Windows.GuiComponents;
using Xunit;

namespace BraleTra.Tests
{
    /// <summary>
    /// Runs the instrument in this process as its Main joins it, with the host's factory and DAI
    /// stand-in behind a remoting channel, and its window on a thread of its own.
    /// </summary>
    public class InstrumentFixture : IDisposable
    {
        /// <summary>
        /// GraphTests reads the E1 row as frequency 60 followed by levels 0.5 for harmonic 0 and
        /// 3.2 for harmonic 1. The auto scale test relies on E1's largest level 3.2 and I1's 0.32,
        /// so changing a number here changes those tests' expected texts.
        /// </summary>
        public const string Levels =
            "E1 60 0.5 3.2 0.1 0.64 0 0.32\n" +
            "I1 50 0.01 0.32 0 0.032 0 0.016\n" +
            "AI1 60 0.1 1.5 0 0.3\n";

        public HostDai Dai;
        public RaltaLia.Instruments.BraleTra.BraleTra App;
        public BraleTraModuleForm Form;
        public IFactory InstrumentFactory;
        /// <summary>
        /// Incremented on every Loaded event raised by the instrument.
        /// </summary>
        public int LoadedCount;
        private Thread ui;

        public InstrumentFixture()
        {
            string file = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, Levels);
            int hostPort = FreePort(), instrumentPort = FreePort();
            Dai = new HostDai(file, "DAI-TEST");
            IDictionary properties = new Hashtable();
            properties["name"] = "TestHost";
            properties["port"] = hostPort;
            properties["bindTo"] = "127.0.0.1";
            properties["machineName"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
            // Full filtering lets the remoting server accept marshal-by-reference arguments, which
            // the default Low level refuses.
            server.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), server), false);
            RemotingServices.Marshal(new HostFactory(Dai), "AcqFactory.rem", typeof(IFactory));

            ManualResetEvent loaded = new ManualResetEvent(false);
            // Windows Forms needs an STA thread. Making it a background thread means a window that
            // fails to close cannot keep the test process alive.
            ui = new Thread(delegate ()
            {
                BraleTraEmsModule module = new BraleTraEmsModule(IntPtr.Zero, new BraleTraEmsSettings());
                module.ClientPort = instrumentPort;
                module.Initialize();
                App = new RaltaLia.Instruments.BraleTra.BraleTra(module, "tcp://127.0.0.1:" + hostPort + "/AcqFactory.rem", "0", 0);
                App.Loaded += delegate { LoadedCount++; loaded.Set(); };
                module.StartInstrument(typeof(RaltaLia.Instruments.BraleTra.BraleTra));
                Form = (BraleTraModuleForm)module.ModuleForm;
                App.run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // The constructor fails here if the instrument does not raise Loaded within 60
            // seconds.
            Assert.True(loaded.WaitOne(60000), "the instrument did not load");
            // Activator.GetObject only builds a proxy; the instrument's factory is first contacted
            // when a member is called.
            InstrumentFactory = (IFactory)Activator.GetObject(typeof(IFactory),
                "tcp://127.0.0.1:" + instrumentPort + "/BraleTraFactory.rem");
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port, which is read and released at once
        /// for a later Bind by someone else.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Runs the action on the window's thread.</summary>
        public void Ui(MethodInvoker action)
        {
            // Control.Invoke blocks until the action has run on the window's thread and rethrows
            // its exceptions here, so a failed assertion inside still fails the test.
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        /// <summary>A private field of an object of the instrument.</summary>
        public static T Field<T>(object o, string name)
        {
            // Searches public and non-public instance fields of the object's own type. An unknown
            // name throws a NullReferenceException, and a field of another type throws an
            // InvalidCastException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Clicks the form's menu item, as the user does.</summary>
        public void Click(string menuItem)
        {
            Ui(delegate { Field<MenuItem>(Form, menuItem).PerformClick(); });
        }

        /// <summary>The settings grid's property of that name and category.</summary>
        public PropertyDescriptor Property(string name, string category)
        {
            // Reads the bag the settings panel put into its grid. The category is trimmed because
            // a category equal to its property's name is given a trailing space.
            PropertyBag bag = (PropertyBag)Field<PropertyGrid>(Form.HarmonicSettingsPanel, "propertyGrid").SelectedObject;
            foreach (PropertyDescriptor p in bag.GetProperties())
            {
                if (p.DisplayName == name && p.Category.Trim() == category)
                    return p;
            }
            throw new ArgumentException(name);
        }

        /// <summary>Chooses a value in the settings grid, as the user does.</summary>
        public void Choose(string name, string category, string text)
        {
            Ui(delegate
            {
                PropertyDescriptor p = Property(name, category);
                Assert.False(p.IsReadOnly, name + " is read-only");
                // The text goes through the property's own converter, so it must be the display
                // text the grid shows, such as "5 V" or "User".
                p.SetValue(null, p.Converter.ConvertFromString(text));
            });
        }

        public BraleTraGraphicPanel Graph
        {
            get { return Field<BraleTraGraphicPanel>(Form, "harmonicGraphic"); }
        }

        public BraleTraSettings Settings
        {
            get { return (BraleTraSettings)App.Module.Settings; }
        }

        /// <summary>Refreshes once and waits for the levels table to show the data.</summary>
        public void Refresh()
        {
            // Clearing the table first stops the wait from passing on data from an earlier
            // refresh.
            Ui(delegate { Form.LevelsPanel.Clear(); });
            Click("refreshMenuItem");
            WaitFor(delegate { return (string)Form.LevelsPanel.DataGridViewLevels.Rows[1].Cells[1].Value != ""; });
        }

        /// <summary>The text of a levels table cell.</summary>
        public string Level(int row)
        {
            return Ui(delegate { return (string)Form.LevelsPanel.DataGridViewLevels.Rows[row].Cells[1].Value; });
        }

        /// <summary>Waits until the condition, checked on the window's thread, holds.</summary>
        public void WaitFor(Func<bool> condition)
        {
            // Checks every 50 ms for 200 rounds, about 10 seconds, then asserts one last check so
            // a timeout fails with a message.
            for (int i = 0; i < 200; i++)
            {
                if (Ui(condition))
                    return;
                Thread.Sleep(50);
            }
            Assert.True(Ui(condition), "condition not met in time");
        }

        /// <summary>Closes the window, as File > Close does, and waits for the instrument to end.</summary>
        public void Dispose()
        {
            // BeginInvoke posts the close without waiting on the window's thread. The join gives
            // up after 30 seconds, leaving the background thread behind.
            Form.BeginInvoke(new MethodInvoker(Form.Close));
            ui.Join(30000);
        }
    }

    /// <summary>
    /// xUnit builds one InstrumentFixture for all classes in this collection and runs their tests
    /// one at a time, never in parallel.
    /// </summary>
    [CollectionDefinition("Instrument")]
    public class InstrumentCollection : ICollectionFixture<InstrumentFixture>
    {
    }
}
