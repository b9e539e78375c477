/*
 * Checks the form as the shared fixture starts it: loaded once, with English captions and the test
 * DAI shown as connected. Of the panels checked, only the colours panel is expected to be hidden.
 */
using System.Windows.Forms;
using RaltaLia.Instruments.BraleTra;
using Xunit;

namespace BraleTra.Tests
{
    [Collection("Instrument")]
    public class StartTests
    {
        private InstrumentFixture f;

        public StartTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void StartShowsTheWindowPanelsAndConnectedDai()
        {
            Assert.Equal(1, f.LoadedCount);
            f.Ui(delegate
            {
                Assert.Equal("Harmonic Analyzer", f.Form.Text);
                Assert.Equal("&View", f.Form.Menu.MenuItems[1].Text);
                StatusStrip status = InstrumentFixture.Field<StatusStrip>(f.Form, "statusStrip");
                // Item 0 of the status strip names the DAI, and item 1 shows its connection state.
                Assert.Contains("DAI-TEST", status.Items[0].Text);
                Assert.Equal("Connected", status.Items[1].Text);
                Assert.True(f.Form.LevelsPanel.Visible);
                Assert.True(f.Form.HarmonicSettingsPanel.Visible);
                Assert.True(f.Form.ColorsPanel.IsHidden);
                Assert.True(InstrumentFixture.Field<BraleTraGraphicPanel>(f.Form, "harmonicGraphic").Visible);
            });
        }
    }
}
