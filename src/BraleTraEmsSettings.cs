using System;
using RaltaLia;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Harmonic settings of the instrument, written to the host's data-acquisition module.
    /// </summary>
    public class BraleTraEmsSettings : BraleTraSettings
    {
        /// <summary>
        /// Restores the saved values. A saved E or I input rebuilds the scale type list for it, then
        /// the scale setting list for the restored scale type, each read again in its new type.
        /// </summary>
        public override void Load(LVXmlSettingsPersistor persistor)
        {
            base.Load(persistor);
            int input = (int)this[Setting.Input].Value;
            if (input >= (int)Input.E1 && input <= (int)Input.I4)
            {
                ResetScaleType(input);
                base.Load(persistor);
                ResetScaleSetting(input, ((LVComboBoxSetting)this[Setting.ScaleType]).GetIndexFromValue(this[Setting.ScaleType].Value));
                base.Load(persistor);
            }
        }

        public override void Write()
        {
            Write(this[Setting.Input]);
        }

        /// <summary>
        /// Hands the data-acquisition module the input and the fundamental frequency type and value,
        /// once the instrument runs.
        /// </summary>
        public override void Write(LVSetting setting)
        {
            if (BraleTra.GetApp() == null)
                return;
            IEmsDaiController controller = (IEmsDaiController)BraleTra.GetApp().Module.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
            controller.SetHarmonicSettings((int)this[Setting.Input].Value, (int)this[Setting.FundFreqType].Value,
                (float)this[Setting.FundFreqValue].Value);
        }
    }
}
