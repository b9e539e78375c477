using System;
using System.Threading;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Container = System.ComponentModel.Container;

using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;

using Resources = RaltaLia.Instruments.BraleTra.Properties.Resources;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Settings panel that permits to begin and to change measurements for a
    /// given settings documents.
    /// </summary>
    public class BraleTraSettingsPanel : LVSettingsPanel, ITranslatableContainer
    {
        private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
        private System.ComponentModel.IContainer components;
        protected int module9063Index;

        #region Constructor/initializer

        /// <summary>
        /// Constructor.
        /// </summary>
        public BraleTraSettingsPanel()
        {
            // InitializeComponent must run first, because it creates languageProvider, which is
            // registered for this panel before the language is applied.
            InitializeComponent();
            this.propertyGrid.ToolbarVisible = false;

            LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);

            // Applies the current thread's UI culture name as the panel language.
            SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

            // Handlers are attached before the initial locks are set on whatever bag the grid
            // currently holds.
            InitEventPropertyGrid();

            ActivateSettings((PropertyBag)propertyGrid.SelectedObject);
        }

        #endregion Constructor/initializer
        
        /// <summary>
        /// Retrieve translation resources of the windows.
        /// </summary>
        /// <returns>The translation resources of this control.</returns>
        public System.Resources.ResourceManager GetRessMgr()
        {
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        
        public int[] AITypes
        {
            get
            {
                return aiTypes;
            }
        }

        /// <summary>
        /// Holds one type code per input from AI1 to AI8, indexed by input minus AI1. A code of 1
        /// maps the input to I1 and any other code maps it to E1. The array starts as eight zeros,
        /// so every AI input counts as E until AIChanged runs.
        /// </summary>
        private int[] aiTypes = new int[8];

        public virtual void AIChanged(int[] types) 
        {
            // Keeps the caller's array by reference without checking its length; OnSettingsChanged
            // reads it at indexes 0 to 7.
            aiTypes = types;
        }
       
        

        /// <summary>
        /// Does nothing here; subclasses may override it.
        /// </summary>
        public virtual void UnitsChanged(int unitsType) 
        {
        }

        /// <summary>
        /// Removing the handler before adding it leaves one subscription per setting even when this
        /// method runs again. Harmonics and Cursors are not subscribed, so their changes do not
        /// reach this panel's handler.
        /// </summary>
        public virtual void InitEventPropertyGrid()
        {
            BraleTraModule module = BraleTra.GetApp().Module;
            BraleTraSettings settings = (BraleTraSettings)module.Settings;

            LVSetting setting = settings[BraleTraSettings.Setting.Input];
            setting.SettingChanged -= OnSettingsChanged;
            setting.SettingChanged += OnSettingsChanged;

            setting = settings[BraleTraSettings.Setting.ScaleType];
            setting.SettingChanged -= OnSettingsChanged;
            setting.SettingChanged += OnSettingsChanged;

            setting = settings[BraleTraSettings.Setting.FundFreqType];
            setting.SettingChanged -= OnSettingsChanged;
            setting.SettingChanged += OnSettingsChanged;

            setting = settings[BraleTraSettings.Setting.FundFreqValue];
            setting.SettingChanged -= OnSettingsChanged;
            setting.SettingChanged += OnSettingsChanged;

            setting = settings[BraleTraSettings.Setting.ScaleSetting];
            setting.SettingChanged -= OnSettingsChanged;
            setting.SettingChanged += OnSettingsChanged;
        }

        public void SetModule9063Index(int index)
        {
            this.module9063Index = index;
        }

        /// <summary>
        /// An input change rebuilds the scale type for E or I inputs (None locks the scale fields),
        /// a scale type change rebuilds the scale setting, and a fundamental type change applies the
        /// frequency lock again. AI inputs take the E or I scale type list by their type, and the
        /// _AI scale setting lists.
        /// </summary>
        protected virtual void OnSettingsChanged(object sender, System.EventArgs args)
        {
            BraleTraSettings settings = (BraleTraSettings)BraleTra.GetApp().Module.Settings;
            int input = (int)settings[BraleTraSettings.Setting.Input].Value;
            // Dispatches on the id of the setting that changed. FundFreqValue and ScaleSetting
            // changes match no case and do nothing here.
            switch (((LVSetting)sender).Id)
            {
                case (int)BraleTraSettings.Setting.Input:
                    if (input >= (int)BraleTraSettings.Input.AI1)
                    {
                        // For example, AI3 is 11, so aiTypes[2] is read. If it is 1 the scale type
                        // is rebuilt as for I1 (ScaleTypeI); otherwise it is rebuilt as for E1.
                        input = aiTypes[input - (int)BraleTraSettings.Input.AI1] == 1 ? (int)BraleTraSettings.Input.I1 : (int)BraleTraSettings.Input.E1;
                    }
                    ResetScaleType(input);
                    break;
                case (int)BraleTraSettings.Setting.ScaleType:
                    // With no input the scale fields are locked and nothing is rebuilt. The raw
                    // input, AI included, is passed on so that the settings can choose the _AI
                    // lists.
                    if (input != (int)BraleTraSettings.Input.None)
                    {
                        // The scale type is passed as its combo index: 0 and 1 are the percent
                        // types, and 2 is V or A.
                        ResetScaleSetting(input, ((LVComboBoxSetting)settings[BraleTraSettings.Setting.ScaleType]).GetIndexFromValue(settings[BraleTraSettings.Setting.ScaleType].Value));
                    }
                    break;
                case (int)BraleTraSettings.Setting.FundFreqType:
                    ActivateSettingsFrequency((PropertyBag)propertyGrid.SelectedObject);
                    break;
            }
        }

        protected override PropertyBag InitializePropertyGrid()
        {
            // Returns null when there is no app or module yet; RecreateSettingsModulePanel passes
            // that null on to the grid.
            if (BraleTra.GetApp() != null && BraleTra.GetApp().Module != null)
            {
                PropertyBag bag;
                bag = new PropertyBag();

                // Only entries in the Harmonic category go into the bag, and both lock rules are
                // applied before the bag is returned.
                ActivateSection(BraleTra.GetApp().Module.Settings, bag, new LVSettingCategory("Harmonic"));
                ActivateSettings(bag);

                return bag;
            }
            return null;
        }

        protected void ResetScaleType(int input)
        {
            BraleTraModule module = BraleTra.GetApp().Module;
            BraleTraSettings settings = (BraleTraSettings)module.Settings;
            switch (input)
            {
                // None rebuilds nothing; it only locks ScaleType and ScaleSetting in the bag the
                // grid currently shows.
                case (int)BraleTraSettings.Input.None:
                    ActivateSettingsInput((PropertyBag)propertyGrid.SelectedObject);
                    break;
                case (int)BraleTraSettings.Input.E1:
                case (int)BraleTraSettings.Input.E2:
                case (int)BraleTraSettings.Input.E3:
                case (int)BraleTraSettings.Input.E4:
                    // The settings are rebuilt before the grid, so the new bag shows the
                    // replacement ScaleTypeE entry.
                    settings.ResetScaleType(input);
                    RecreateSettingsModulePanel();

                    // The cast holds because the entry was just rebuilt on ScaleTypeE. Assigning
                    // the value to itself passes it through the setter once more after the
                    // rebuild.
                    BraleTraSettings.ScaleTypeE sTypeE = (BraleTraSettings.ScaleTypeE)settings[BraleTraSettings.Setting.ScaleType].Value;
                    settings[BraleTraSettings.Setting.ScaleType].Value = sTypeE;
                    break;
                case (int)BraleTraSettings.Input.I1:
                case (int)BraleTraSettings.Input.I2:
                case (int)BraleTraSettings.Input.I3:
                case (int)BraleTraSettings.Input.I4:
                    settings.ResetScaleType(input);
                    RecreateSettingsModulePanel();

                    BraleTraSettings.ScaleTypeI sTypeI = (BraleTraSettings.ScaleTypeI)settings[BraleTraSettings.Setting.ScaleType].Value;
                    settings[BraleTraSettings.Setting.ScaleType].Value = sTypeI;
                    break;
            }
        }

        /// <summary>
        /// Follows the same sequence as ResetScaleType: rebuild the settings, recreate the panel,
        /// then write the value back.
        /// </summary>
        protected void ResetScaleSetting(int input, int scaleType)
        {
            BraleTraModule module = BraleTra.GetApp().Module;
            BraleTraSettings settings = (BraleTraSettings)module.Settings;
            settings.ResetScaleSetting(input, scaleType);
            RecreateSettingsModulePanel();
            // The value is written back so the graph, the levels table and the form see the new
            // scale setting.
            settings[BraleTraSettings.Setting.ScaleSetting].Value = settings[BraleTraSettings.Setting.ScaleSetting].Value;
        }

        /// <summary>
        /// Builds a new bag from the current entries and selects it, resets the module's setting
        /// handlers after the swap, and redraws the grid.
        /// </summary>
        protected void RecreateSettingsModulePanel()
        {
            BraleTraModule module = BraleTra.GetApp().Module;

            PropertyBag bag = InitializePropertyGrid();

            if (propertyGrid != null)
            {
                propertyGrid.SelectedObject = bag;
            }

            module.ResetSettingsHandlers();
            RefreshGrid();
        }

        /// <summary>
        /// Applies both lock rules to a bag, input first and frequency second.
        /// </summary>
        protected void ActivateSettings(PropertyBag bag)
        {
            ActivateSettingsInput(bag);
            ActivateSettingsFrequency(bag);
        }

        protected void ActivateSettingsInput(PropertyBag bag)
        {
            LVSetting setting;
            BraleTraSettings harmonicSettings = (BraleTraSettings)BraleTra.GetApp().Module.Settings;
            setting = harmonicSettings[BraleTraSettings.Setting.Input];
            // No input locks both scale fields; any other input unlocks them.
            if ((BraleTraSettings.Input)setting.Value == BraleTraSettings.Input.None)
            {
                setting = harmonicSettings[BraleTraSettings.Setting.ScaleType];
                SetSettingReadOnly(true, setting.Name, setting.Category, bag);
                setting = harmonicSettings[BraleTraSettings.Setting.ScaleSetting];
                SetSettingReadOnly(true, setting.Name, setting.Category, bag);
            }
            else
            {
                setting = harmonicSettings[BraleTraSettings.Setting.ScaleType];
                SetSettingReadOnly(false, setting.Name, setting.Category, bag);
                setting = harmonicSettings[BraleTraSettings.Setting.ScaleSetting];
                SetSettingReadOnly(false, setting.Name, setting.Category, bag);
            }
            RefreshGrid();
        }

        protected void ActivateSettingsFrequency(PropertyBag bag)
        {
            LVSetting setting;
            BraleTraSettings harmonicSettings = (BraleTraSettings)BraleTra.GetApp().Module.Settings;
            setting = harmonicSettings[BraleTraSettings.Setting.FundFreqType];
            if ((BraleTraSettings.FundFreqType)setting.Value == BraleTraSettings.FundFreqType.Automatic ||
                (BraleTraSettings.FundFreqType)setting.Value == BraleTraSettings.FundFreqType.Network)
            {
                // ReadOnly
                setting = harmonicSettings[BraleTraSettings.Setting.FundFreqValue];
                SetSettingReadOnly(true, setting.Name, setting.Category, bag);
            }
            else
            {
                setting = harmonicSettings[BraleTraSettings.Setting.FundFreqValue];
                SetSettingReadOnly(false, setting.Name, setting.Category, bag);
            }
            RefreshGrid();
        }

        /// <summary>
        /// Designer setup: a categorized grid with no help pane, a panel that can float or dock on
        /// any edge, and OnVisibleChanged wired to visibility changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraleTraSettingsPanel));
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(458, 194);
            this.propertyGrid.HelpVisible = false;
            // 
            // BraleTraSettingsPanel
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(458, 200);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop
                | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "BraleTraSettingsPanel";
            this.mHelpProvider.SetShowHelp(this, true);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.ResumeLayout(false);
        }

        #region Evenements

        /// <summary>
        /// Evenement that occurs when the visibility of the panel changes.
        /// </summary>
        /// <param name="sender">The object which sent the event.</param>
        /// <param name="e">The object that hold the event argument.</param>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // Keeps the module form's settings menu check in step with the panel's visibility;
            // when there is no module, nothing is touched.
            BraleTraModule module = BraleTra.GetApp().Module;
            if (module == null)
            {
                return;
            }
            if (!this.Visible)
            {
                ((BraleTraModuleForm)module.ModuleForm).CheckSettingsMenu = false;
                return;
            }
            ((BraleTraModuleForm)module.ModuleForm).CheckSettingsMenu = true;
        }

        #endregion Evenements
    }
}
