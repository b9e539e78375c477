/*
 * Drives the instrument through the IWindowsFormProxy that the fixture's factory creates, making
 * the calls a host makes: language, table export, saved state, analog-input types, AC network and
 * connection state. Each test sets up the form with Choose, calls the proxy, then reads back the
 * settings or the form's controls. Because the fixture is shared across the collection, several
 * tests put back what they changed before they end.
 */
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Instruments;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;
using S = RaltaLia.Instruments.BraleTra.BraleTraSettings;

namespace BraleTra.Tests
{
    /// <summary>
    /// Job 10: what the host asks through the window proxy that the instrument's factory hands out
    /// over remoting.
    /// </summary>
    [Collection("Instrument")]
    public class ProxyTests
    {
        private InstrumentFixture f;
        private IWindowsFormProxy proxy;

        public ProxyTests(InstrumentFixture fixture)
        {
            f = fixture;
            // xUnit builds the class once per test, so every test gets a proxy of its own.
            proxy = (IWindowsFormProxy)f.InstrumentFactory.CreateInstance(typeof(IWindowsFormProxy), null);
        }

        [Fact]
        public void LanguageTranslatesTheWindowAndIsStored()
        {
            // The language must be stored in the app settings, and the first menu item is still
            // expected to read "&File" under fr.
            proxy.SetLanguage("fr");
            Assert.Equal("fr", f.App.Settings[(int)BraleTraAppSettings.Setting.Language].Value);
            Assert.Equal("&File", f.Ui(delegate { return f.Form.Menu.MenuItems[0].Text; }));
            // Restored to en so later tests, such as the start test's "&View" check, see English
            // captions.
            proxy.SetLanguage("en");
        }

        [Fact]
        public void TableHoldsTheCursorsDistortionAndLevels()
        {
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "V");
            f.Refresh();
            string instrument = null, name = null;
            ArrayList settings = new ArrayList(), data = new ArrayList();
            // Both calls fill their ref arguments with lists of equal length, 49 with these
            // choices. From index 8 on the data follows the levels table: data[8] is level 0 (0.5)
            // and data[9] is level 1 (3.2), as the refresh tests read them on E1.
            proxy.GetTableSetting(ref instrument, ref name, ref settings);
            proxy.GetTableData(ref data);
            Assert.Equal("Harmonic Analyzer", name);
            Assert.Equal(49, settings.Count);
            Assert.Equal(49, data.Count);
            Assert.Equal("V", ((LVRecordSetting)settings[8]).Units);
            Assert.Equal(22.6f, ((LVRecordData)data[6]).Value, 3);
            Assert.Equal(0.5f, ((LVRecordData)data[8]).Value, 3);
            Assert.Equal(3.2f, ((LVRecordData)data[9]).Value, 3);
        }

        [Fact]
        public void SavedStateComesBack()
        {
            f.Choose("Input", "Input", "E3");
            f.Choose("Type", "Scale", "V");
            f.Choose("Setting", "Scale", "2 V");
            f.Choose("Number of Harmonics", "Harmonics", "25");
            // The snapshot holds E3, V, 2 V and 25 harmonics. The next two choices change the
            // input and the harmonics, so SetSettings must bring both back.
            BraleTraEmsSerializable state = (BraleTraEmsSerializable)proxy.GetSettings();
            f.Choose("Input", "Input", "I4");
            f.Choose("Number of Harmonics", "Harmonics", "40");
            proxy.SetSettings(state, "");
            Assert.Equal(S.Input.E3, f.Settings[S.Setting.Input].Value);
            Assert.Equal(S.ScaleTypeE.V, f.Settings[S.Setting.ScaleType].Value);
            Assert.Equal(S.ScaleSettingV._2V, f.Settings[S.Setting.ScaleSetting].Value);
            Assert.Equal(S.Harmonics._25, f.Settings[S.Setting.Harmonics].Value);
            // Put back to 40 harmonics for the other tests in the shared fixture.
            f.Choose("Number of Harmonics", "Harmonics", "40");
        }

        [Fact]
        public void AnalogInputTypedAsCurrentIsShownInAmperes()
        {
            // With 1 as the first of the eight entries, AI1 is typed as current; the all-zero
            // array later returns it to volts.
            proxy.AIChanged(new[] { 1, 0, 0, 0, 0, 0, 0, 0 });
            f.Choose("Input", "Input", "AI1");
            f.Choose("Type", "Scale", "A");
            f.Choose("Setting", "Scale", "1 A");
            // Choosing 1 A must set the graph's y axis maximum to 1.
            Assert.Equal(1f, f.Ui(delegate { return InstrumentFixture.Field<LVGraphicLinAxis>(f.Graph, "yAxis").Max; }), 3);
            f.Refresh();
            Assert.Equal("1.500", f.Level(1));
            Assert.Equal("[ A ]", f.Ui(delegate { return f.Form.LevelsPanel.LevelsUnitsText; }));
            // The level of 1.5 exceeds 1 A, so autoscale must move up to _2A.
            f.Click("autoScaleMenuItem");
            Assert.Equal(S.ScaleSettingA_AI._2A, f.Settings[S.Setting.ScaleSetting].Value);
            proxy.AIChanged(new int[8]);
            f.Choose("Input", "Input", "AI1");
            Assert.Equal(S.ScaleTypeE.V, f.Settings[S.Setting.ScaleType].Value);
        }

        [Fact]
        public void NetworkSetsTheFundamentalOnlyWhenItFollowsTheNetwork()
        {
            f.Choose("Type", "Fundamental Frequency", "Network");
            // While the fundamental follows the network, each network call rewrites FundFreqValue,
            // first to 50 and then to 60.
            proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network50HzSinglePhase);
            Assert.Equal(50f, f.Settings[S.Setting.FundFreqValue].Value);
            proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network60HzSinglePhase);
            Assert.Equal(60f, f.Settings[S.Setting.FundFreqValue].Value);
            // Under User the value must stay at 60 even when the network reports 50 Hz.
            f.Choose("Type", "Fundamental Frequency", "User");
            proxy.SetACNetwork(LVEmsGlobal.ACNetwork.Network50Hz);
            Assert.Equal(60f, f.Settings[S.Setting.FundFreqValue].Value);
            f.Choose("Type", "Fundamental Frequency", "Network");
        }

        [Fact]
        public void ConnectionStateFollowsTheSelectedDaiOnly()
        {
            // Item 1 of the status strip shows the connection text and its colour.
            ToolStripItem state = f.Ui(delegate { return InstrumentFixture.Field<StatusStrip>(f.Form, "statusStrip").Items[1]; });
            proxy.SetConnectionState("DAI-TEST", LVEmsGlobal.ConnectionState.Unconnected);
            Assert.Equal("Not connected", f.Ui(delegate { return state.Text; }));
            Assert.Equal(Color.Red, f.Ui(delegate { return state.ForeColor; }));
            // A state sent for any other DAI name is ignored, so the proxy still reports
            // Unconnected.
            proxy.SetConnectionState("DAI-OTHER", LVEmsGlobal.ConnectionState.Connected);
            Assert.Equal(LVEmsGlobal.ConnectionState.Unconnected, proxy.GetConnectionState());
            // Ends connected, the state that the start test expects.
            proxy.SetConnectionState("DAI-TEST", LVEmsGlobal.ConnectionState.Connected);
            Assert.Equal("Connected", f.Ui(delegate { return state.Text; }));
        }
    }
}
