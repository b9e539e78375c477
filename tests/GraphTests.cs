/*
 * Drives the harmonic graph through the shared instrument. Each test chooses the input, scale and
 * cursor mode in the settings grid and refreshes so the levels arrive. It then presses buttons,
 * calls mouse handlers or clicks menu items on the window's thread. Finally it reads back label
 * texts, axis limits, colours and panel visibility. All classes in the "Instrument" collection use
 * one instrument, so settings, cursor positions and panel states left by one test are what the
 * next test starts from.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.Windows.Forms;
using Xunit;
using C = RaltaLia.Instruments.BraleTra.BraleTraColorSettings;
using S = RaltaLia.Instruments.BraleTra.BraleTraSettings;

namespace BraleTra.Tests
{
    /// <summary>
    /// Jobs 5 to 8: the graph and its cursors, auto scale, colours and the panels.
    /// </summary>
    [Collection("Instrument")]
    public class GraphTests
    {
        private InstrumentFixture f;

        public GraphTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Reads a field of the graph panel by name through reflection. A misspelt name makes
        /// GetField return null and the call throws a NullReferenceException rather than failing an
        /// assertion.
        /// </summary>
        private T G<T>(string field)
        {
            return InstrumentFixture.Field<T>(f.Graph, field);
        }

        /// <summary>
        /// The scale type is chosen before the scale setting because the type decides which list of
        /// scale texts the setting's converter accepts, so "5 V" only parses once the type is V.
        /// Refresh then waits until the levels table shows data, so the cursor labels read
        /// afterwards reflect the E1 row of InstrumentFixture.Levels.
        /// </summary>
        private void E1InVolts(string cursors)
        {
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "V");
            f.Choose("Setting", "Scale", "5 V");
            f.Choose("Mode", "Cursors", cursors);
            f.Refresh();
        }

        [Fact]
        public void VerticalCursorShowsHarmonicFrequencyAndLevelAndSteps()
        {
            E1InVolts("Vertical");
            // The E1 row starts 0.5, 3.2 after its frequency 60, so cursor 1 on harmonic 0 shows
            // 0.5. One forward step puts it on harmonic 1, at 60.0 Hz and 3.2, while cursor 2
            // stays on harmonic 40.
            Assert.Equal("0.5", f.Ui(delegate { return f.Graph.TextLabelLevelCur1; }));
            f.Ui(delegate { G<LVButton>("cur1ForwButton").PerformClick(); });
            Assert.Equal("1", f.Ui(delegate { return f.Graph.TextLabelHarmonicCur1; }));
            Assert.Equal("60.0", f.Ui(delegate { return f.Graph.TextLabelFrequencyCur1; }));
            Assert.Equal("3.2", f.Ui(delegate { return f.Graph.TextLabelLevelCur1; }));
            Assert.Equal("40", f.Ui(delegate { return f.Graph.TextLabelHarmonicCur2; }));
        }

        [Fact]
        public void HorizontalCursorStepsToTheNextBarLevel()
        {
            // Both expected texts depend on the E1 row of InstrumentFixture.Levels, so editing
            // that row changes what each forward step must show.
            E1InVolts("Horizontal");
            f.Ui(delegate { G<LVButton>("cur1ForwButton").PerformClick(); });
            Assert.Equal("0.1", f.Ui(delegate { return f.Graph.TextLabelLevelCur1; }));
            f.Ui(delegate { G<LVButton>("cur1ForwButton").PerformClick(); });
            Assert.Equal("0.3", f.Ui(delegate { return f.Graph.TextLabelLevelCur1; }));
        }

        /// <summary>
        /// Calls one of the panel's non-public mouse handlers with a left-button event at the
        /// centre of that harmonic's slot. The plot area between the west and east panels is split
        /// into 41 slots for harmonics 0 to 40. For example, with a west width of 40, an east width
        /// of 0 and a panel width of 860, harmonic 30 gives 40 + 30.5 / 41 * 820 = 650. The slot
        /// count matches the 40 harmonics that GridTests sets back at its end.
        /// </summary>
        private void Mouse(string handler, int harmonic)
        {
            f.Ui(delegate
            {
                LVGraphicPanel panel = G<LVGraphicPanel>("graphicPanel");
                int x = panel.WestPanelWidth + (int)((harmonic + 0.5f) / 41 * (panel.Width - panel.WestPanelWidth - panel.EastPanelWidth));
                // The pointer stands where the user clicks: X events arriving during the drag then agree.
                Cursor.Position = panel.PointToScreen(new Point(x, 50));
                typeof(LVGraphicPanel).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 50, 0) });
            });
        }

        [Fact]
        public void ClickMovesTheNearerCursorAndDraggingMovesIt()
        {
            E1InVolts("Vertical");
            // A press at harmonic 30 is nearer cursor 2 on 40 than cursor 1 on 0, so cursor 2
            // jumps there. The move and release at 25 then drag it to 25 while cursor 1 keeps its
            // place.
            Mouse("OnMouseDown", 30);
            Assert.Equal("30", f.Ui(delegate { return f.Graph.TextLabelHarmonicCur2; }));
            Mouse("OnMouseMove", 25);
            Mouse("OnMouseUp", 25);
            Assert.Equal("25", f.Ui(delegate { return f.Graph.TextLabelHarmonicCur2; }));
            Assert.Equal("0", f.Ui(delegate { return f.Graph.TextLabelHarmonicCur1; }));
        }

        [Fact]
        public void AutoScalePicksTheFirstScaleAboveTheLargestLevel()
        {
            // Starting from 50 V makes the result differ from the scale E1InVolts chose, so the
            // test sees the auto scale act. E1's largest level is 3.2, and the first volt scale
            // above it is 5 V.
            E1InVolts("Off");
            f.Choose("Setting", "Scale", "50 V");
            f.Click("autoScaleMenuItem");
            Assert.Equal(S.ScaleSettingV._5V, f.Settings[S.Setting.ScaleSetting].Value);

            // I1's largest level is 0.32, so auto scale picks 0.5 A and the y axis ends at 0.5;
            // the third argument compares to three decimals.
            f.Choose("Input", "Input", "I1");
            f.Refresh();
            f.Click("autoScaleMenuItem");
            Assert.Equal(S.ScaleSettingA._05A, f.Settings[S.Setting.ScaleSetting].Value);
            Assert.Equal(0.5f, f.Ui(delegate { return G<LVGraphicLinAxis>("yAxis").Max; }), 3);

            // A relative scale type such as "% of DC" disables the auto scale menu item.
            f.Choose("Type", "Scale", "% of DC");
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<MenuItem>(f.Form, "autoScaleMenuItem").Enabled; }));
        }

        [Fact]
        public void ColourSettingsRecolourTheGraphAtOnce()
        {
            f.Click("colorsMenuItem");
            Assert.True(f.Ui(delegate { return f.Form.ColorsPanel.Visible; }));
            // The colour settings are set directly on the window's thread, with no further click.
            // The graph's colours are read back at once to show that the change alone recolours
            // it.
            f.Ui(delegate
            {
                f.App.Module.ColorSettings[C.Setting.Background].Value = Color.Navy;
                f.App.Module.ColorSettings[C.Setting.Components].Value = Color.Yellow;
            });
            Assert.Equal(Color.Navy, f.Ui(delegate { return G<LVGraphicPanel>("graphicPanel").MainPanelcolor; }));
            Assert.Equal(Color.Yellow, f.Ui(delegate { return G<LVGraphicBarHistogram>("histogram").ItemColor; }));
            // A second click on the same menu item hides the colours panel; IsHidden is the
            // docking library's hidden state.
            f.Click("colorsMenuItem");
            Assert.True(f.Ui(delegate { return f.Form.ColorsPanel.IsHidden; }));
        }

        [Fact]
        public void PanelMenusFollowThePanelsVisibility()
        {
            // The first click hides the levels panel, so it must be visible when this test starts.
            f.Click("levelsMenuItem");
            Assert.False(f.Ui(delegate { return f.Form.LevelsPanel.Visible; }));
            f.Click("levelsMenuItem");
            Assert.True(f.Ui(delegate { return f.Form.LevelsPanel.Visible; }));
            // The settings panel is hidden without the menu. The check mark must still follow,
            // showing it tracks the panel rather than the clicks.
            f.Ui(delegate { f.Form.HarmonicSettingsPanel.Hide(); });
            Assert.False(f.Ui(delegate { return f.Form.CheckSettingsMenu; }));
            f.Click("settingsMenuItem");
            Assert.True(f.Ui(delegate { return f.Form.HarmonicSettingsPanel.Visible && f.Form.CheckSettingsMenu; }));
        }
    }
}
