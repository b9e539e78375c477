/*
 * Tests BraleTraSettings on its own, without the form. It covers the scale type and scale setting
 * lists that follow the input, the fundamental frequency range, the write made for each changed
 * setting, and a save and load round trip through an XML persistor. RecordingSettings overrides
 * both Write methods, so no storage is touched and each per-setting write is logged by its id.
 */
using System.Collections.Generic;
using System.IO;
using RaltaLia;
using RaltaLia.Instruments.BraleTra;
using Xunit;
using S = RaltaLia.Instruments.BraleTra.BraleTraSettings;

namespace BraleTra.Tests
{
    /// <summary>
    /// The rules of the harmonic settings that the panels and the acquisition rest on.
    /// </summary>
    public class SettingsRulesTests
    {
        /// <summary>
        /// Write() does nothing, and Write(LVSetting) records the id, so the tests see which
        /// settings the base class writes and in what order.
        /// </summary>
        private class RecordingSettings : BraleTraSettings
        {
            public List<int> Written = new List<int>();

            public override void Write()
            {
            }

            public override void Write(LVSetting setting)
            {
                Written.Add(setting.Id);
            }
        }

        [Fact]
        public void ResetScaleTypeSwitchesBetweenEAndIListsKeepingTheIndex()
        {
            RecordingSettings s = new RecordingSettings();
            s[S.Setting.ScaleType].Value = S.ScaleTypeE.V;
            s.ResetScaleType((int)S.Input.I1);
            Assert.Equal(S.ScaleTypeI.A, s[S.Setting.ScaleType].Value);
            s[S.Setting.ScaleType].Value = S.ScaleTypeI.PercentDC;
            s.ResetScaleType((int)S.Input.E2);
            Assert.Equal(S.ScaleTypeE.PercentDC, s[S.Setting.ScaleType].Value);
        }

        [Fact]
        public void ResetScaleSettingPicksThePercentVoltOrAmpereListKeepingTheIndex()
        {
            RecordingSettings s = new RecordingSettings();
            s[S.Setting.ScaleSetting].Value = S.ScaleSettingPercent._5;
            s.ResetScaleSetting((int)S.Input.E1, 2);
            Assert.Equal(S.ScaleSettingV._20V, s[S.Setting.ScaleSetting].Value);
            s.ResetScaleSetting((int)S.Input.I1, 2);
            Assert.Equal(S.ScaleSettingA._05A, s[S.Setting.ScaleSetting].Value);
            s.ResetScaleSetting((int)S.Input.I1, 1);
            Assert.Equal(S.ScaleSettingPercent._5, s[S.Setting.ScaleSetting].Value);
        }

        [Fact]
        public void FundamentalFrequencyOutsideItsDomainIsRefused()
        {
            RecordingSettings s = new RecordingSettings();
            // Both 0 and 2000 are refused, leaving the 60 that the new settings held, while 1400
            // is accepted.
            s[S.Setting.FundFreqValue].Value = 0f;
            s[S.Setting.FundFreqValue].Value = 2000f;
            Assert.Equal(60f, s[S.Setting.FundFreqValue].Value);
            s[S.Setting.FundFreqValue].Value = 1400f;
            Assert.Equal(1400f, s[S.Setting.FundFreqValue].Value);
        }

        [Fact]
        public void EverySettingChangeIsWritten()
        {
            RecordingSettings s = new RecordingSettings();
            s[S.Setting.Harmonics].Value = S.Harmonics._20;
            s[S.Setting.Input].Value = S.Input.E3;
            // There is one write per assignment, in the order of the assignments.
            Assert.Equal(new[] { (int)S.Setting.Harmonics, (int)S.Setting.Input }, s.Written);
        }

        [Fact]
        public void SavedSettingsComeBackWithScaleListsOfTheirInput()
        {
            // The persistor is named after this test class, and its file is deleted once loaded.
            LVXmlSettingsPersistor persistor = new LVXmlSettingsPersistor("SettingsRulesTests");
            RecordingSettings saved = new RecordingSettings();
            saved[S.Setting.Input].Value = S.Input.I2;
            // The scale lists are reset to I2's before the type and setting are assigned, so A and
            // _05A are values of those lists.
            saved.ResetScaleType((int)S.Input.I2);
            saved[S.Setting.ScaleType].Value = S.ScaleTypeI.A;
            saved.ResetScaleSetting((int)S.Input.I2, 2);
            saved[S.Setting.ScaleSetting].Value = S.ScaleSettingA._05A;
            saved[S.Setting.FundFreqValue].Value = 50f;
            saved.Save(persistor);

            // A plain BraleTraEmsSettings loads the file, so the load itself must rebuild I2's
            // scale lists for ScaleTypeI.A and ScaleSettingA._05A to come back.
            BraleTraEmsSettings loaded = new BraleTraEmsSettings();
            loaded.Load(persistor);
            File.Delete(persistor.FileName);
            Assert.Equal(S.Input.I2, loaded[S.Setting.Input].Value);
            Assert.Equal(S.ScaleTypeI.A, loaded[S.Setting.ScaleType].Value);
            Assert.Equal(S.ScaleSettingA._05A, loaded[S.Setting.ScaleSetting].Value);
            Assert.Equal(50f, loaded[S.Setting.FundFreqValue].Value);
        }
    }
}
