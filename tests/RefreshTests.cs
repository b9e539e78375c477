/*
 * Checks that a refresh, single or continuous, carries the test DAI's levels into the levels table
 * and the bar histogram in the chosen units. It also checks that a DAI error, a single refresh or
 * Input None each end continuous refresh. Tests pick the input and scale with Choose, call
 * Refresh, then read table cells with Level(n) and private controls with InstrumentFixture.Field.
 * The same input data underlies every test, so values recur: on E1, level 0 is 0.5 V and level 1
 * is 3.2 V.
 */
using System.Windows.Forms;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.Instruments.BraleTra.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.Forms;
using Xunit;
using S = RaltaLia.Instruments.BraleTra.BraleTraSettings;

namespace BraleTra.Tests
{
    /// <summary>
    /// Jobs 3 and 4: refresh and continuous refresh, from the DAI's input file to the table and
    /// the graph.
    /// </summary>
    [Collection("Instrument")]
    public class RefreshTests
    {
        private InstrumentFixture f;

        public RefreshTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void RefreshShowsTheInputLevelsInTheTableAndTheGraph()
        {
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "V");
            f.Choose("Setting", "Scale", "5 V");
            f.Refresh();
            Assert.Equal("0.5", f.Level(0));
            Assert.Equal("3.2", f.Level(1));
            Assert.Equal("0.6", f.Level(3));
            Assert.Equal("[ V ]", f.Ui(delegate { return f.Form.LevelsPanel.LevelsUnitsText; }));
            // Bar 1 of the histogram carries the same 3.2 as table level 1.
            Assert.Equal(3.2f, f.Ui(delegate { return InstrumentFixture.Field<LVGraphicBarHistogram>(f.Graph, "histogram").GetBar(1).Value; }), 3);
            // A scale update after the table is cleared leaves it empty.
            f.Ui(delegate { f.Form.LevelsPanel.Clear(); f.Form.LevelsPanel.UpdateScale(); });
            Assert.Equal("", f.Level(1));
        }

        [Fact]
        public void ScaleTypeRedrawsTheKeptDataInItsBlock()
        {
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "V");
            f.Refresh();
            // Changing the scale type redraws the last refresh without acquiring again.
            f.Choose("Type", "Scale", "% of 1f");
            Assert.Equal("20.0", f.Level(3));
            Assert.Equal("[ % ]", f.Ui(delegate { return f.Form.LevelsPanel.LevelsUnitsText; }));
            // % of DC divides by level 0, so 3.2 / 0.5 gives 640.0 percent.
            f.Choose("Type", "Scale", "% of DC");
            Assert.Equal("640.0", f.Level(1));
        }

        [Fact]
        public void CurrentInputShowsAmperesWithThreeDecimals()
        {
            f.Choose("Input", "Input", "I1");
            f.Choose("Type", "Scale", "A");
            f.Refresh();
            // In amperes the table shows three decimals, and the graph's units switch to A as
            // well.
            Assert.Equal("0.320", f.Level(1));
            Assert.Equal("[ A ]", f.Ui(delegate { return f.Form.LevelsPanel.LevelsUnitsText; }));
            Assert.Equal("A", f.Ui(delegate { return f.Graph.Units; }));
        }

        [Fact]
        public void AutomaticFundamentalIsTakenFromTheDai()
        {
            f.Choose("Input", "Input", "I1");
            // Automatic takes the fundamental from the DAI on refresh, and 50 is the value the
            // test DAI yields.
            f.Choose("Type", "Fundamental Frequency", "Automatic");
            f.Refresh();
            Assert.Equal(50f, f.Settings[S.Setting.FundFreqValue].Value);
            // Put back to Network, which the proxy's network test assumes.
            f.Choose("Type", "Fundamental Frequency", "Network");
        }

        [Fact]
        public void DaiErrorShowsItsMessageAndStopsContinuousRefresh()
        {
            f.Choose("Input", "Input", "E1");
            f.Click("continuousRefreshMenuItem");
            // Asks the test DAI to raise ErrorChopperE2 while continuous refresh is running.
            f.Dai.RequestError(LVEmsGlobal.ErrorType.ErrorChopperE2);
            Form box = null;
            // The message box is found by its Strings.LKEY_1 title among forms other than the main
            // one. It is polled for because it appears after the error arrives.
            f.WaitFor(delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != f.Form && open.Text == Strings.LKEY_1)
                        box = open;
                }
                return box != null;
            });
            // The box's private text must hold the error's translated message.
            Assert.Equal(Strings.ErrorChopperE2, f.Ui(delegate { return InstrumentFixture.Field<string>(box, "msgbox_text"); }));
            f.Ui(delegate { box.Close(); });
            // Once the box is closed, the menu check and the timer must both be off.
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<MenuItem>(f.Form, "continuousRefreshMenuItem").Checked; }));
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<Timer>(f.Form, "timer").Enabled; }));
        }

        [Fact]
        public void ContinuousRefreshTogglesAndASingleRefreshOrInputNoneStopsIt()
        {
            f.Choose("Input", "Input", "E1");
            f.Click("continuousRefreshMenuItem");
            Assert.True(f.Ui(delegate { return InstrumentFixture.Field<ToolStripButton>(f.Form, "tsBtnContinuousRefresh").Checked; }));
            Assert.True(f.Ui(delegate { return InstrumentFixture.Field<Timer>(f.Form, "timer").Enabled; }));
            // A single refresh during continuous refresh turns it off.
            f.Click("refreshMenuItem");
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<MenuItem>(f.Form, "continuousRefreshMenuItem").Checked; }));
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<Timer>(f.Form, "timer").Enabled; }));

            f.Click("continuousRefreshMenuItem");
            // Choosing Input None stops it too, this time checked on the toolbar button.
            f.Choose("Input", "Input", "None");
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<ToolStripButton>(f.Form, "tsBtnContinuousRefresh").Checked; }));
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<Timer>(f.Form, "timer").Enabled; }));
        }
    }
}
