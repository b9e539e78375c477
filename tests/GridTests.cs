/*
 * Checks the settings grid's locking rules and how changing one setting changes others. Each test
 * edits settings only through the fixture's Choose, which converts display texts and refuses
 * read-only properties. It then reads the lock state, the stored setting values, menu items or
 * graph fields. The tests share one instrument, so the input and scales left by one test are where
 * the next one starts.
 */
using System;
using System.Windows.Forms;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.Windows.Forms;
using Xunit;
using S = RaltaLia.Instruments.BraleTra.BraleTraSettings;

namespace BraleTra.Tests
{
    /// <summary>
    /// Job 2: the settings grid's rules, and the displays that follow them.
    /// </summary>
    [Collection("Instrument")]
    public class GridTests
    {
        private InstrumentFixture f;

        public GridTests(InstrumentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// The property is looked up by display name and category, and IsReadOnly is read on the
        /// window's thread.
        /// </summary>
        private bool ReadOnly(string name, string category)
        {
            return f.Ui(delegate { return f.Property(name, category).IsReadOnly; });
        }

        [Fact]
        public void InputNoneLocksTheScaleAndRefreshAndAnInputUnlocksThem()
        {
            f.Choose("Input", "Input", "None");
            Assert.True(ReadOnly("Type", "Scale"));
            Assert.True(ReadOnly("Setting", "Scale"));
            // With no input there is nothing to acquire, so the refresh menu item is disabled as
            // well as the two scale properties.
            Assert.False(f.Ui(delegate { return InstrumentFixture.Field<MenuItem>(f.Form, "refreshMenuItem").Enabled; }));

            f.Choose("Input", "Input", "E1");
            Assert.False(ReadOnly("Type", "Scale"));
            Assert.False(ReadOnly("Setting", "Scale"));
            Assert.True(f.Ui(delegate { return InstrumentFixture.Field<MenuItem>(f.Form, "continuousRefreshMenuItem").Enabled; }));
        }

        [Fact]
        public void CurrentInputTakesTheCurrentScaleTypesKeepingTheIndex()
        {
            // 2 V stands at the same place in the volt list as 0.05 A in the amp list. Switching
            // to the current input I3 therefore gives type A and 0.05 A. The converter check shows
            // the type's stored value converts back to its display text.
            f.Choose("Input", "Input", "E2");
            f.Choose("Type", "Scale", "V");
            f.Choose("Setting", "Scale", "2 V");
            f.Choose("Input", "Input", "I3");
            Assert.Equal(S.ScaleTypeI.A, f.Settings[S.Setting.ScaleType].Value);
            Assert.Equal(S.ScaleSettingA._005A, f.Settings[S.Setting.ScaleSetting].Value);
            Assert.Equal("A", f.Ui(delegate { return f.Property("Type", "Scale").Converter.ConvertToString(f.Settings[S.Setting.ScaleType].Value); }));
        }

        [Fact]
        public void ScaleTypeChoosesTheScaleSettingListKeepingTheIndex()
        {
            // 5 % in the "% of 1f" list sits at the place of 20 V in the volt list, so the setting
            // becomes 20 V and the y axis ends at 20.
            f.Choose("Input", "Input", "E1");
            f.Choose("Type", "Scale", "% of 1f");
            f.Choose("Setting", "Scale", "5 %");
            f.Choose("Type", "Scale", "V");
            Assert.Equal(S.ScaleSettingV._20V, f.Settings[S.Setting.ScaleSetting].Value);
            Assert.Equal(20f, f.Ui(delegate { return InstrumentFixture.Field<LVGraphicLinAxis>(f.Graph, "yAxis").Max; }));
        }

        [Fact]
        public void OnlyAUserFundamentalCanBeEdited()
        {
            f.Choose("Type", "Fundamental Frequency", "User");
            Assert.False(ReadOnly("Value (Hz)", "Fundamental Frequency"));
            // Choose asserts the property is not read-only, so this only works while the type is
            // User; after "Automatic" the same call would fail.
            f.Choose("Value (Hz)", "Fundamental Frequency", "55.5");
            Assert.Equal(55.5f, f.Settings[S.Setting.FundFreqValue].Value);
            f.Choose("Type", "Fundamental Frequency", "Automatic");
            Assert.True(ReadOnly("Value (Hz)", "Fundamental Frequency"));
        }

        [Fact]
        public void NumberOfHarmonicsRebuildsTheBars()
        {
            // 20 harmonics plus harmonic 0 give 21 bars.
            f.Choose("Number of Harmonics", "Harmonics", "20");
            Assert.Equal(21, f.Ui(delegate { return InstrumentFixture.Field<LVGraphicBarHistogram>(f.Graph, "histogram").GetBarQty(); }));
            // Restores 40 harmonics for the tests that come later on the shared instrument, such
            // as GraphTests, whose mouse positions assume 41 slots.
            f.Choose("Number of Harmonics", "Harmonics", "40");
        }
    }
}
