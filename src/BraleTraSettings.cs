/*
 * Holds the harmonic measurement settings as a list of LVSetting entries tied to the Setting ids,
 * together with the enums that give each combo box its choices and localization keys. The
 * constructor registers the defaults. The panel then calls ResetScaleType and ResetScaleSetting
 * when the input or scale type changes; each removes one entry and adds a replacement built on a
 * different enum, carrying the old combo index across. Refresh asks the acquisition controller
 * chosen by the stored module index to start harmonic acquisition, so SetModule9063Index has to
 * run before it. OnSettingsChanged hands each changed setting to the abstract Write(LVSetting)
 * that subclasses supply.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing.Design;

using WeifenLuo.WinFormsUI.Docking;
using Container = System.ComponentModel.Container;
using System.ComponentModel;

using RaltaLia;
using RaltaLia.AcqInterfaces;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Provide settings related to <see cref="BraleTraSettings"/> devices.
    /// </summary>
    public abstract class BraleTraSettings : LVCommonSettings
    {
        #region Constructor/Initialization

        /// <summary>
        /// Registers the harmonic settings, each under its Setting id. The indexer and the Reset
        /// methods find each entry by that id.
        /// </summary>
        public BraleTraSettings()
        {
            // Registration order differs from the Setting enum order, since ScaleType is added
            // before ScaleSetting; the id passed as the second argument is what ties an entry to
            // its enum member. Input starts at None, which makes the panel lock both scale fields.
            mSettings.Add(new LVComboBoxSetting(Input.None, (int)Setting.Input, "LKEY_40", "LKEY_40", "LKEY_40", typeof(Input),
                new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
            mSettings.Add(new LVComboBoxSetting(ScaleTypeE.Percent1F, (int)Setting.ScaleType, "LKEY_72",
                "LKEY_71", "LKEY_72", typeof(ScaleTypeE), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
            // The default _10 is the last of seven entries (index 6), the index that
            // ResetScaleSetting carries into any replacement list.
            mSettings.Add(new LVComboBoxSetting(ScaleSettingPercent._10, (int)Setting.ScaleSetting, "LKEY_73",
                "LKEY_71", "LKEY_73", typeof(ScaleSettingPercent), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
            mSettings.Add(new LVComboBoxSetting(FundFreqType.Network, (int)Setting.FundFreqType, "LKEY_72",
                "LKEY_74", "LKEY_72", typeof(FundFreqType), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
            // FundFreqValue is a plain float setting rather than a combo. It defaults to 60 and is
            // checked first for float type, then for the range 1 to 1400. Its converter is named
            // by an assembly-qualified type string. The panel makes it editable only when
            // FundFreqType is User.
            mSettings.Add(new LVSetting(60.0f, (int)Setting.FundFreqValue, "LKEY_75", "LKEY_74", "LKEY_75",
                typeof(float), new LVSettingCategory[] { new LVSettingCategory("Harmonic") },
                null, new IValidater[2] { new LVTypeValidater(typeof(float)),
                new LVDomainValidater(1f, 1400f)}, "RaltaLia.Inc1FloatTypeConverter, RaltaLia"));
            // Defaults to _40, the largest of the eight harmonic counts.
            mSettings.Add(new LVComboBoxSetting(Harmonics._40, (int)Setting.Harmonics, "LKEY_76",
                "LKEY_77", "LKEY_76", typeof(Harmonics), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
            mSettings.Add(new LVComboBoxSetting(Cursors.Off, (int)Setting.Cursors, "LKEY_79",
                "LKEY_78", "LKEY_79", typeof(Cursors), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
        }

        #endregion Constructor/Initialization

        #region Enum

        /// <summary>
        /// None is 0, E1 to E4 are 1 to 4, I1 to I4 are 5 to 8, and AI1 to AI8 are 9 to 16. The
        /// reset methods and the panel test ranges such as input &gt;= AI1 and input &lt; AI1, and
        /// compute input - AI1, so these values must stay contiguous and in this order.
        /// </summary>
        public enum Input
        {
            [Description("LKEY_24")]
            None = 0,
            [Description("LKEY_25")]
            E1 = 1,
            [Description("LKEY_26")]
            E2 = 2,
            [Description("LKEY_27")]
            E3 = 3,
            [Description("LKEY_28")]
            E4 = 4,
            [Description("LKEY_29")]
            I1 = 5,
            [Description("LKEY_30")]
            I2 = 6,
            [Description("LKEY_31")]
            I3 = 7,
            [Description("LKEY_32")]
            I4 = 8,
            [Description("LKEY_88")]
            AI1 = 9,
            [Description("LKEY_89")]
            AI2 = 10,
            [Description("LKEY_90")]
            AI3 = 11,
            [Description("LKEY_91")]
            AI4 = 12,
            [Description("LKEY_92")]
            AI5 = 13,
            [Description("LKEY_93")]
            AI6 = 14,
            [Description("LKEY_94")]
            AI7 = 15,
            [Description("LKEY_95")]
            AI8 = 16
        }

        /// <summary>
        /// Only User leaves FundFreqValue editable in the panel; Network and Automatic lock it.
        /// </summary>
        public enum FundFreqType
        {
            [Description("LKEY_34")]
            Network = 0,
            [Description("LKEY_35")]
            User = 1,
            [Description("LKEY_36")]
            Automatic = 2
        }

        /// <summary>
        /// Each member's value equals the number in its name, so casting to int gives that count
        /// directly.
        /// </summary>
        public enum Harmonics
        {
            [Description("LKEY_80")]
            _5 = 5,
            [Description("LKEY_81")]
            _10 = 10,
            [Description("LKEY_82")]
            _15 = 15,
            [Description("LKEY_83")]
            _20 = 20,
            [Description("LKEY_84")]
            _25 = 25,
            [Description("LKEY_85")]
            _30 = 30,
            [Description("LKEY_86")]
            _35 = 35,
            [Description("LKEY_87")]
            _40 = 40
        }

        public enum Cursors
        {
            [Description("LKEY_37")]
            Off = 0,
            [Description("LKEY_38")]
            Vertical = 1,
            [Description("LKEY_39")]
            Horizontal = 2
        }

        /// <summary>
        /// ScaleTypeE and ScaleTypeI share values 0 and 1 and differ only at 2. A combo index
        /// carried across an E/I swap therefore keeps its meaning, and index 2 is the one
        /// ResetScaleSetting treats as the V or A scale.
        /// </summary>
        public enum ScaleTypeE
        {
            [Description("LKEY_41")]
            PercentDC = 0,
            [Description("LKEY_42")]
            Percent1F = 1,
            [Description("LKEY_43")]
            V = 2
        }

        public enum ScaleTypeI
        {
            [Description("LKEY_41")]
            PercentDC = 0,
            [Description("LKEY_42")]
            Percent1F = 1,
            [Description("LKEY_58")]
            A = 2
        }

        /// <summary>
        /// This list and the V, A, V_AI and A_AI lists each have seven members. Any index from 0 to
        /// 6 carried over by ResetScaleSetting therefore exists in whichever list replaces it.
        /// </summary>
        public enum ScaleSettingPercent
        {
            [Description("LKEY_44")]
            _01 = 1,
            [Description("LKEY_45")]
            _02 = 2,
            [Description("LKEY_46")]
            _05 = 5,
            [Description("LKEY_47")]
            _1 = 10,
            [Description("LKEY_48")]
            _2 = 20,
            [Description("LKEY_49")]
            _5 = 50,
            [Description("LKEY_50")]
            _10 = 100
        }

        public enum ScaleSettingV
        {
            [Description("LKEY_51")]
            _05V = 5,
            [Description("LKEY_52")]
            _1V = 10,
            [Description("LKEY_53")]
            _2V = 20,
            [Description("LKEY_54")]
            _5V = 50,
            [Description("LKEY_55")]
            _10V = 100,
            [Description("LKEY_56")]
            _20V = 200,
            [Description("LKEY_57")]
            _50V = 500
        }
        
        public enum ScaleSettingA
        {
            [Description("LKEY_59")]
            _001A = 1,
            [Description("LKEY_60")]
            _002A = 2,
            [Description("LKEY_61")]
            _005A = 5,
            [Description("LKEY_62")]
            _01A = 10,
            [Description("LKEY_63")]
            _02A = 20,
            [Description("LKEY_64")]
            _05A = 50,
            [Description("LKEY_65")]
            _1A = 100
        }

        /// <summary>
        /// Used for AI inputs whose scale type list is ScaleTypeE. It reuses LKEY_51 to LKEY_55 for
        /// the members it shares by name with ScaleSettingV.
        /// </summary>
        public enum ScaleSettingV_AI
        {
            [Description("LKEY_66")]
            _01V = 1,
            [Description("LKEY_67")]
            _02V = 2,
            [Description("LKEY_51")]
            _05V = 5,
            [Description("LKEY_52")]
            _1V = 10,
            [Description("LKEY_53")]
            _2V = 20,
            [Description("LKEY_54")]
            _5V = 50,
            [Description("LKEY_55")]
            _10V = 100
        }

        /// <summary>
        /// Used for AI inputs whose scale type list is ScaleTypeI.
        /// </summary>
        public enum ScaleSettingA_AI
        {
            [Description("LKEY_62")]
            _01A = 1,
            [Description("LKEY_63")]
            _02A = 2,
            [Description("LKEY_64")]
            _05A = 5,
            [Description("LKEY_65")]
            _1A = 10,
            [Description("LKEY_68")]
            _2A = 20,
            [Description("LKEY_69")]
            _5A = 50,
            [Description("LKEY_70")]
            _10A = 100
        }

        /// <summary>
        /// Values 0 to 6 are the ids given to the entries in the constructor. They are also the
        /// integers the panel compares with LVSetting.Id, so reordering members changes every id
        /// after the moved one.
        /// </summary>
        public enum Setting
        {
            Input,
            ScaleSetting,
            ScaleType,
            FundFreqValue,
            FundFreqType,
            Harmonics,
            Cursors
        }

        #endregion Enum

        #region Public Const

        public const int ShowOrder = 1;
        public const int ScaleOrder = 2;
        public const int InputOrder = 3;
        public const int HarmonicsOrder = 4;
        public const int FundamentalFrequencyOrder = 5;
        #endregion Public Const

        #region Public method

        /// <summary>
        /// Typed wrapper over the base indexer that casts the enum to its int id; for example,
        /// settings[Setting.Cursors] reads base[6].
        /// </summary>
        public LVSetting this[Setting s]
        {
            get
            {
                return base[(int)s];
            }
        }

        public void ResetScaleType(int input)
        {
            int scaleTypeIndex = ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleType]).GetIndexFromValue(this.mSettings[(int)Setting.ScaleType].Value);
            // The index is read before the entry is removed, because the old setting holds the
            // only copy of the selection. For input None or any AI channel, no replacement is added.
            mSettings.Remove((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleType]);
            switch (input)
            {
                case (int)Input.None:
                    break;
                case (int)Input.E1:
                case (int)Input.E2:
                case (int)Input.E3:
                case (int)Input.E4:
                    // The new entry is created at Percent1F and then overwritten from the saved
                    // index.
                    mSettings.Add(new LVComboBoxSetting(ScaleTypeE.Percent1F, (int)Setting.ScaleType, "LKEY_72",
                       "LKEY_71", "LKEY_72", typeof(ScaleTypeE), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                    ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleType]).SetValueFromIndex(scaleTypeIndex);
                    break;
                case (int)Input.I1:
                case (int)Input.I2:
                case (int)Input.I3:
                case (int)Input.I4:
                    mSettings.Add(new LVComboBoxSetting(ScaleTypeI.Percent1F, (int)Setting.ScaleType, "LKEY_72",
                      "LKEY_71", "LKEY_72", typeof(ScaleTypeI), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                    ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleType]).SetValueFromIndex(scaleTypeIndex);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds ScaleSetting from the input and the scale type, where 0 and 1 mean the percent
        /// scales and 2 means the V or A scale (the _AI lists for the AI inputs). The old combo index
        /// is reused, so switching from 10 % (index 6) to volts selects _50V.
        /// </summary>
        public void ResetScaleSetting(int input, int scaleType)
        {
            // The index is read before the removal, for the same reason as in ResetScaleType.
            int scaleIndex = ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]).GetIndexFromValue(this.mSettings[(int)Setting.ScaleSetting].Value);
            mSettings.Remove((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]);
            switch (input)
            {
                case (int)Input.None:
                    break;
                case (int)Input.E1:
                case (int)Input.E2:
                case (int)Input.E3:
                case (int)Input.E4:
                case (int)Input.AI1:
                case (int)Input.AI2:
                case (int)Input.AI3:
                case (int)Input.AI4:
                case (int)Input.AI5:
                case (int)Input.AI6:
                case (int)Input.AI7:
                case (int)Input.AI8:
                    // E and AI inputs share this branch. scaleType is the ScaleType combo index; a
                    // value other than 0, 1 or 2 adds no replacement entry.
                    switch (scaleType)
                    {
                        case 0:
                        case 1:
                            // Both percent types use ScaleSettingPercent whatever the input
                            // family.
                            mSettings.Add(new LVComboBoxSetting(ScaleSettingPercent._01, (int)Setting.ScaleSetting, "LKEY_73",
                               "LKEY_71", "LKEY_73", typeof(ScaleSettingPercent), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]).SetValueFromIndex(scaleIndex);
                            break;
                        // Only None, E and AI inputs reach this branch, so input < AI1 here means
                        // E1 to E4.
                        case 2:
                            // An AI input takes the _AI lists; its scale type list tells whether it is a current.
                            if (input < (int)Input.AI1)
                                mSettings.Add(new LVComboBoxSetting(ScaleSettingV._05V, (int)Setting.ScaleSetting, "LKEY_73",
                                  "LKEY_71", "LKEY_73", typeof(ScaleSettingV), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            else if (this.mSettings[(int)Setting.ScaleType].Value is ScaleTypeI)
                                mSettings.Add(new LVComboBoxSetting(ScaleSettingA_AI._01A, (int)Setting.ScaleSetting, "LKEY_73",
                                  "LKEY_71", "LKEY_73", typeof(ScaleSettingA_AI), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            else
                                mSettings.Add(new LVComboBoxSetting(ScaleSettingV_AI._01V, (int)Setting.ScaleSetting, "LKEY_73",
                                  "LKEY_71", "LKEY_73", typeof(ScaleSettingV_AI), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]).SetValueFromIndex(scaleIndex);
                            break;
                    }
                    break;
                case (int)Input.I1:
                case (int)Input.I2:
                case (int)Input.I3:
                case (int)Input.I4:
                    switch (scaleType)
                    {
                        case 0:
                        case 1:
                            mSettings.Add(new LVComboBoxSetting(ScaleSettingPercent._01, (int)Setting.ScaleSetting, "LKEY_73",
                               "LKEY_71", "LKEY_73", typeof(ScaleSettingPercent), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]).SetValueFromIndex(scaleIndex);
                            break;
                        case 2:
                            mSettings.Add(new LVComboBoxSetting(ScaleSettingA._001A, (int)Setting.ScaleSetting, "LKEY_73",
                              "LKEY_71", "LKEY_73", typeof(ScaleSettingA), new LVSettingCategory[] { new LVSettingCategory("Harmonic") }, null, null));
                            ((LVComboBoxSetting)this.mSettings[(int)Setting.ScaleSetting]).SetValueFromIndex(scaleIndex);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets the module's acquisition factory, fetches the IEmsDaiController instance for
        /// module9063Index, and asks it to start harmonic acquisition. The controller's error code
        /// is returned unchanged.
        /// </summary>
        public LVEmsGlobal.ErrorType Refresh()
        {
            LVModule module = BraleTra.GetApp().Module;
            IFactory factory = module.AcqFactory;
            IEmsDaiController controller = (IEmsDaiController)factory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063Index);
            LVEmsGlobal.ErrorType result = controller.SetStartHarmonicAcq(true);
            return result;
        }

        /// <summary>
        /// Call this before Refresh; until then the field keeps its default of 0.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            this.module9063Index = index;
        }

        #endregion Public method

        #region Protected Field

        /// <summary>
        /// Instance index passed to the factory to pick the controller that Refresh drives.
        /// </summary>
        protected int module9063Index;

        #endregion Protected Field

        /// <summary>
        /// Routes each change notification to the single-setting Write overload; sender must be an
        /// LVSetting or the cast throws.
        /// </summary>
        protected override void OnSettingsChanged(object sender, EventArgs e)
        {
            Write((LVSetting)sender);
        }

        #region Abstract Method

        /// <summary>
        /// Subclasses write every setting here, and write a single setting in the overload below.
        /// </summary>
        public abstract override void Write();

        public abstract override void Write(LVSetting setting);

        #endregion Abstract Method
    }
}
