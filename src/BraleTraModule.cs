/*
 * Abstract base for an instrument module that keeps its settings across runs and exposes them to a
 * form and a serializable object. The constructor loads the inherited settings table from an XML
 * persistor named "Phasor", and Dispose saves it back under the same name. Initialize adds a form
 * built on the parent window handle; SettingsForm and ResetSettingsHandlers cast ModuleForm to
 * that form type. GetSettings and SetSettings copy seven values between the table and a
 * serializable object.
 */
using System;
using RaltaLia;

using System.Windows.Forms;

using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Instruments;

namespace RaltaLia.Instruments.BraleTra
{
	/// <summary>
	/// Base module for the harmonic analyzer instrument.
	/// </summary>
	public abstract class BraleTraModule : LVModule , IInitializable
	{
        /// <summary>
        /// Kept so the form created in Initialize can share the parent window for dialog boxes.
        /// </summary>
        protected IntPtr mParentWindow;	
		protected BraleTraColorSettings colorSettings;

        public abstract override void StartInstrument(Type instrument);
        protected abstract override void InitializeAcq();
  
        /// <summary>
        /// Starts as a one-element array; AcqData hands out this same array reference.
        /// </summary>
        protected float[] acqData = new float[1];


		/// /////////////////////////////////////////////////////////////////////
		// constructor
		/// /////////////////////////////////////////////////////////////////////
        public BraleTraModule(IntPtr hParent, BraleTraSettings setting)
        {
            mSettings = setting;
            /// /////////////////////////////////////////////////////////////////////
            /// Initialize the color scheme.
            colorSettings = new BraleTraColorSettings();
            /// /////////////////////////////////////////////////////////////////////
            // make a copy of the parent window handle. Needed to share a window for dialog boxes
            mParentWindow = hParent;
            /// /////////////////////////////////////////////////////////////////////
            // Restore settings from last time
            mSettings.Load(new LVXmlSettingsPersistor("Phasor"));
        }
      
	    public override void Dispose()
		{
            // Saving runs before base.Dispose, under the same persistor name the constructor loads
            // from, so values carry over to the next run.
            mSettings.Save(new LVXmlSettingsPersistor("Phasor"));
			base.Dispose();
		}

        public virtual int Initialize()
        {
			// Returns 0 in every case.
			Controls.Add(new BraleTraModuleForm(mParentWindow));
            return 0;
        }

        public void ResetSettingsHandlers()
        {
            ((BraleTraModuleForm)ModuleForm).ResetSettingsHandlers();
        }

        public BraleTraSettingsPanel SettingsForm
        {
            // Throws InvalidCastException if ModuleForm is not a BraleTraModuleForm.
            get { return ((BraleTraModuleForm)ModuleForm).HarmonicSettingsPanel; }
        }

        /// <summary>
        /// Default handler does nothing; subclasses override it to react to changes.
        /// </summary>
        public virtual void OnSettingsChanged(Object sender , EventArgs e)
        {

        }

        public virtual void GetSettings(ref BraleTraEmsSerializable harmonicSerialize)
        {
            // Each cast unboxes the stored value, so it must be an int or an int-based enum, or an
            // InvalidCastException is thrown.
            harmonicSerialize.Input = (int)mSettings[(int)BraleTraSettings.Setting.Input].Value;
            harmonicSerialize.ScaleType = (int)mSettings[(int)BraleTraSettings.Setting.ScaleType].Value;
            harmonicSerialize.ScaleSetting = (int)mSettings[(int)BraleTraSettings.Setting.ScaleSetting].Value;
            harmonicSerialize.FundFreqType = (int)mSettings[(int)BraleTraSettings.Setting.FundFreqType].Value;
            // This value must be boxed as exactly float for the unboxing cast to succeed.
            harmonicSerialize.FundFreqValue = (float)mSettings[(int)BraleTraSettings.Setting.FundFreqValue].Value;
            harmonicSerialize.Harmonics = (int)mSettings[(int)BraleTraSettings.Setting.Harmonics].Value;
            harmonicSerialize.Cursors = (int)mSettings[(int)BraleTraSettings.Setting.Cursors].Value;
        }

        /// <summary>
        /// The input is set first, so the scale lists it rebuilds take the scale type and then the
        /// scale setting in their own enum types.
        /// </summary>
        public virtual void SetSettings(BraleTraEmsSerializable harmonicDeserialize)
        {
            SetSetting(BraleTraSettings.Setting.Input, harmonicDeserialize.Input);
            SetSetting(BraleTraSettings.Setting.ScaleType, harmonicDeserialize.ScaleType);
            SetSetting(BraleTraSettings.Setting.ScaleSetting, harmonicDeserialize.ScaleSetting);
            SetSetting(BraleTraSettings.Setting.FundFreqType, harmonicDeserialize.FundFreqType);
            // Assigned directly because it is a float rather than an enum, so it skips the enum
            // conversion in SetSetting.
            mSettings[(int)BraleTraSettings.Setting.FundFreqValue].Value = harmonicDeserialize.FundFreqValue;
            SetSetting(BraleTraSettings.Setting.Harmonics, harmonicDeserialize.Harmonics);
            SetSetting(BraleTraSettings.Setting.Cursors, harmonicDeserialize.Cursors);
        }

        private void SetSetting(BraleTraSettings.Setting id, int value)
        {
            LVSetting setting = mSettings[(int)id];
            // Converts the int to the runtime enum type of the current value; for example, 2
            // becomes that enum's member with value 2. Enum.ToObject does not check the number is
            // defined, and a null current value throws.
            setting.Value = Enum.ToObject(setting.Value.GetType(), value);
        }

        public BraleTraColorSettings ColorSettings
        {
          get{return colorSettings;}
        }
       
        public float[] AcqData
        {
            get { return acqData; }
        }

        /// <summary>
        /// Empty override: no remoting setup happens in this module.
        /// </summary>
        protected override void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
        {
        }

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
        }

        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
        }      
	}
}
