/*
 * Runs a harmonic-analyzer window: a docking surface holds a settings panel, a
 * levels-and-distortion panel, a color panel and the harmonic graph, and both the menus and the
 * toolbar buttons send string ids such as "View.Refresh" to ProcessCommand. A refresh command or a
 * timer tick calls AskData, which asks the module settings to refresh; on any error it stops
 * polling, and for each known error kind it shows a message. New data comes back through
 * UpdateData, which feeds the levels panel before the graph and keeps the array in currentData so
 * it can be redrawn when the scale changes. Changes to the input, scale setting and scale type
 * arrive in OnSettingChanged, which enables the refresh controls, clears or redraws the data and
 * sets the polling period. GetTableData and GetTableSetting fill two lists whose entries must stay
 * in the same order, and printing runs through one PrintDocument whose page handler calls
 * PrintGraph through a delegate for one or two pages.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using RaltaLia;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Instruments.BraleTra.Resources.Translation;
using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Instruments.BraleTra
{
	/// <summary>
	/// Module window that owns the instrument's panels and routes user commands. The graph, the
	/// timer and the print document are built in the constructor, while the settings, levels and
	/// color panels are built in the Initialize override when the form loads. Members that touch
	/// those three panels only work after Load; OnTranslate and SortColorSettingsForm test
	/// levelsPanel or colorsPanel for null before using them.
	/// </summary>
	public class BraleTraModuleForm : RaltaLia.Windows.GuiComponents.LVModuleForm, ITranslatableContainer
	{
        private RaltaLia.Windows.Forms.LVIdPropertyProvider idProvider;
        private System.ComponentModel.IContainer components;
        private RaltaLia.Windows.Forms.LVModuleMenu mainMenu;
        private System.Windows.Forms.MenuItem fileMenuItem;
        private RaltaLia.Windows.Forms.LVToolStrip lvToolStrip;
        private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
        private System.Windows.Forms.ImageList tbBtnImageList;
        private System.Windows.Forms.MenuItem viewMenuItem;
        private System.Windows.Forms.MenuItem optionsMenuItem;
        private System.Windows.Forms.MenuItem helpMenuItem;
        private System.Windows.Forms.MenuItem printMenuItem;
        private System.Windows.Forms.MenuItem printPeviewMenuItem;
        private System.Windows.Forms.MenuItem printSetupMenuItem;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem closeMenuItem;
        private System.Windows.Forms.MenuItem settingsMenuItem;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem refreshMenuItem;
        private System.Windows.Forms.MenuItem continuousRefreshMenuItem;
        private System.Windows.Forms.MenuItem colorsMenuItem;
        private System.Windows.Forms.MenuItem autoScaleMenuItem;
        private System.Windows.Forms.MenuItem contentsMenuItem;
        private System.Windows.Forms.ToolStripButton tsBtnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsBtnRefresh;
        private System.Windows.Forms.ToolStripButton tsBtnContinuousRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsBtnAutoScale;
        /// <summary>
        /// Graph panel built in the constructor rather than in InitializeComponent, so it is not
        /// owned by components and Dispose releases it on its own. UpdateData, the ScaleSetting
        /// redraw and both print routines draw through it.
        /// </summary>
        protected BraleTraGraphicPanel harmonicGraphic;
        protected BraleTraSettingsPanel settingsPanel;
        private System.Windows.Forms.MenuItem levelsMenuItem;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Last acquired data array. It starts as a one-element array and is reset to one on every
        /// input change; OnSettingChanged treats a length above 1 as proof that real data has
        /// arrived before it redraws that data with a new scale.
        /// </summary>
        private float[] currentData=new float[1];
        private BraleTraLevelsPanel levelsPanel;
        private System.Drawing.Printing.PrintDocument printDocument;
        #region Création du tableau d'enregistrement

        /// <summary>
        /// Signature of the page routine that OnPrintPage calls through printMethods. OnBeginPrint
        /// points the delegate at PrintGraph at the start of each job, and OnPrintPage clears it
        /// once a page ends with no more pages.
        /// </summary>
        private delegate void PrintInvoker( System.Drawing.Printing.PrintPageEventArgs e );
        private PrintInvoker printMethods;
        /// <summary>
        /// Set by PrintGraph after it prints the landscape graph page, so the next page call prints
        /// the data table instead; cleared again after that second page.
        /// </summary>
        protected bool printedPanel;

        /// <summary>
        /// Serial number of the selected controller, read in SetModule9063Index. SetConnectionState
        /// changes the status bar only when the serial number it receives equals this one.
        /// </summary>
        private string serialNumber="";
        private BraleTraColorSettingsPanel colorsPanel;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelSerialNumber;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
        private ToolStripStatusLabel toolStripStatusLabelConnectState;
        /// <summary>
        /// Index of the controller instance taken from the acquisition factory. InitSettingsPanel
        /// hands it to a newly built settings panel, and SetModule9063Index hands it to the
        /// settings object and the graph.
        /// </summary>
        private int module9063Index = 0;

        public BraleTraModuleForm(IntPtr hParent)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Registers this form's language provider in the shared table, keyed by the form, so
            // the localization layer can reach the translation ids assigned in
            // InitializeComponent.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);

            this.mainMenu.EnableItemEvents();
            // A non-virtual call through base, so none of levelsPanel, settingsPanel or
            // colorsPanel is set when the constructor returns; any code that runs between
            // construction and Load sees them as null.
            base.Initialize();

            // Set the parent window
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, hParent);

            this.harmonicGraphic = new BraleTraGraphicPanel();
            // The graph starts sized to the whole client area; the Show call in Initialize then
            // places it on the docking surface as the main document.
            this.harmonicGraphic.Location = this.ClientRectangle.Location;
            this.harmonicGraphic.Size = this.ClientSize;
            // With HideOnClose, closing the graph's tab hides it rather than disposing it, so the
            // harmonicGraphic reference stays usable for updates and printing.
            this.harmonicGraphic.HideOnClose = true;

            this.printDocument = new System.Drawing.Printing.PrintDocument();
            // With zero default margins, MarginBounds equals the page bounds, so the header and
            // graph positions that OnPrintPage and PrintGraph compute from MarginBounds start at
            // the paper's edge.
            this.printDocument.DefaultPageSettings.Margins=new Margins(0,0,0,0);
            this.printDocument.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
            // BeginPrint is raised before the first PrintPage of every job, for real printing and
            // for preview alike, so the page delegate is armed again each time.
            this.printDocument.BeginPrint+=new PrintEventHandler(this.OnBeginPrint);

            // A Windows Forms timer, so OnTick and therefore AskData run on the UI thread. Nothing
            // starts it here; only the continuous refresh command starts it.
            this.timer = new Timer();
            // 100 ms is the continuous refresh period. OnSettingChanged raises it to 2000 ms for
            // the V or A scale type.
            this.timer.Interval = 100;
            this.timer.Tick+=new EventHandler(this.OnTick);
        }

		#region LVModule Overrides
        /// <summary>
        /// Returns the resource manager for this assembly's translations, as supplied by the
        /// localization layer.
        /// </summary>
        public System.Resources.ResourceManager GetRessMgr()
        {
            return RaltaLia.Localization.LVLanguage.GetTranslateResManager(
                System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Undoes the constructor's SetWindowLong by writing zero into the same parent slot of this
        /// window's handle.
        /// </summary>
        public void releaseParent()
        {
            Win32.SetWindowLong(this.Handle, Win32.GWW_HWNDPARENT, (IntPtr)0);
        }

        /// <summary>
        /// Builds one record from a display string and appends it. Parsing uses Convert.ToSingle
        /// with the current culture, and any failure gives 0: "12.5" becomes 12.5f, "abc" or an
        /// empty string becomes 0f, and a null string converts to 0 without an exception.
        /// </summary>
        private void AddRecord(ref ArrayList data, string text,string obj)
        {
            // Every record is tagged with the run-time type name of the application object, the
            // same string GetTableSetting returns in instrument, so records and settings can be
            // matched by instrument.
            String recorder=BraleTra.GetApp().GetType().Name;
            LVRecordData rData = null; 
            float value;
            try
            {
                value = Convert.ToSingle(obj);
            }
            catch
            {
                value = 0f;
            }
            rData = new LVRecordData(recorder, text, value);
            data.Add(rData);
        }

        /// <summary>
        /// Replaces the list's contents with 49 records in a fixed order: six cursor readings from
        /// the graph's label text, two distortion values, then 41 harmonic levels from rows 0 to
        /// 40. The keys and their order must match GetTableSetting entry for entry. The distortion
        /// grid needs at least 2 rows and the levels grid at least 41, or the row indexing throws.
        /// </summary>
        public void GetTableData( ref System.Collections.ArrayList data )
        {
            data.Clear();
            // Cursor values come from the graph's displayed label text, so what is recorded is
            // whatever the label shows, parsed back by AddRecord; a label that is not a number is
            // recorded as 0.
            AddRecord(ref data,Strings.LKEY_133,this.harmonicGraphic.TextLabelHarmonicCur1);
            AddRecord(ref data,Strings.LKEY_134,this.harmonicGraphic.TextLabelHarmonicCur2);
            AddRecord(ref data,Strings.LKEY_135,this.harmonicGraphic.TextLabelFrequencyCur1);
            AddRecord(ref data,Strings.LKEY_136,this.harmonicGraphic.TextLabelFrequencyCur2);
            AddRecord(ref data,Strings.LKEY_137,this.harmonicGraphic.TextLabelLevelCur1);
            AddRecord(ref data,Strings.LKEY_138,this.harmonicGraphic.TextLabelLevelCur2);
            // Grid values go through ConvertCellsData with "N4" and then back through AddRecord,
            // so each value is rounded to four decimals: 0.123456 becomes "0.1235" and then
            // 0.1235f. Group separators that N4 adds, as in "1,234.5000", parse back because
            // Convert.ToSingle accepts thousands separators of the current culture.
            AddRecord(ref data,Strings.LKEY_101,ConvertCellsData(this.LevelsPanel.DataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_139,ConvertCellsData(this.LevelsPanel.DataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"],"N4"));
            // Rows 0 to 40 of the levels grid map one to one onto keys LKEY_140 to LKEY_180. A new
            // row needs a key here and a matching entry in GetTableSetting at the same position.
            AddRecord(ref data,Strings.LKEY_140,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_141,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[1].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_142,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[2].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_143,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[3].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_144,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[4].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_145,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[5].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_146,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[6].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_147,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[7].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_148,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[8].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_149,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[9].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_150,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[10].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_151,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[11].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_152,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[12].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_153,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[13].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_154,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[14].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_155,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[15].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_156,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[16].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_157,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[17].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_158,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[18].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_159,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[19].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_160,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[20].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_161,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[21].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_162,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[22].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_163,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[23].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_164,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[24].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_165,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[25].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_166,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[26].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_167,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[27].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_168,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[28].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_169,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[29].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_170,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[30].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_171,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[31].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_172,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[32].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_173,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[33].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_174,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[34].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_175,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[35].Cells["harmonicsLevelsColumn"],"N4"));				
            AddRecord(ref data,Strings.LKEY_176,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[36].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_177,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[37].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_178,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[38].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_179,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[39].Cells["harmonicsLevelsColumn"],"N4"));
            AddRecord(ref data,Strings.LKEY_180,ConvertCellsData(this.LevelsPanel.DataGridViewLevels.Rows[40].Cells["harmonicsLevelsColumn"],"N4"));
        }
        #endregion

        #region Setting table creation
        /// <summary>
        /// Returns the instrument id and display name and fills a list of units that runs parallel
        /// to GetTableData: the same 49 keys in the same order. The two harmonic-cursor entries
        /// carry the unit string "f", the frequency cursors a translated unit string, the
        /// distortion values "%", and the cursor levels and harmonic levels the graph's current
        /// unit.
        /// </summary>
        public void GetTableSetting( ref string instrument,
            ref string instrumentName, ref ArrayList setting )
        {
            LVRecordSetting rSetting = new LVRecordSetting();
            setting.Clear();
            // The same application type name that AddRecord stamps on each data record.
            instrument = BraleTra.GetApp().GetType().Name;
            instrumentName = Strings.LKEY_1;

            // Units are read once, so every level entry shares the unit the graph reports now;
            // after a scale type change the list must be rebuilt to show the new unit.
            string units =this.harmonicGraphic.GetUnits();

            rSetting = new LVRecordSetting(instrument,Strings.LKEY_133,"f","");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_134,"f","");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_135,Strings.LKEY_181,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_136,Strings.LKEY_181,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_137,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_138,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_101,"%","");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_139,"%","");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_140,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_141,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_142,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_143,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_144,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_145,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_146,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_147,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_148,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_149,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_150,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_151,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_152,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_153,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_154,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_155,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_156,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_157,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_158,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_159,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_160,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_161,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_162,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_163,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_164,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_165,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_166,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_167,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_168,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_169,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_170,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_171,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_172,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_173,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_174,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_175,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_176,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_177,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_178,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_179,units,"");
            setting.Add(rSetting);
            rSetting = new LVRecordSetting(instrument,Strings.LKEY_180,units,"");
            setting.Add(rSetting);
        }
        #endregion
        /// <summary>
        /// Update the graphic and the levels panel with newly acquired data
        /// </summary>
        public void UpdateData(float[] data)
        {
            // The refresh button has CheckOnClick, so a click leaves it checked until data comes
            // in; arriving data unchecks it here, and AskData unchecks it when a request fails.
            this.tsBtnRefresh.Checked = false;
            // The units header is rebuilt on every update, for example "[ V ]" when the graph
            // reports "V", so it follows a scale type change made since the last data.
            this.levelsPanel.LevelsUnitsText = "[ " + this.harmonicGraphic.GetUnits() + " ]";
            this.levelsPanel.UpdateData(data);
            // The graph is given the levels panel after the levels update and before its own, so
            // that its cursor labels read the values just computed.
            this.harmonicGraphic.LevelsPanel = this.LevelsPanel;
            this.harmonicGraphic.UpdateData(data);
            // The array reference is kept, not copied, and is reused when the scale setting
            // changes.
            this.currentData=data;
        }

        /// <summary>
        /// Accessor for the Settings panel
        /// </summary>
        public BraleTraSettingsPanel HarmonicSettingsPanel
        {
            get
            {
                return this.settingsPanel;
            }
        }

        /// <summary>
        /// Test if the settings menu is checked
        /// </summary>
        public bool CheckSettingsMenu
        {
            get
            {
                return this.settingsMenuItem.Checked;
            }
            // Setting this only changes the check mark; the panel is neither shown nor hidden.
            // ProcessCommand's View.Settings case inverts this mark and then shows or hides the
            // panel to match, so a mark set out of step with the panel makes the next click look
            // inert. CheckLevelsMenu and CheckColorsMenu behave the same way.
            set
            {
                this.settingsMenuItem.Checked=value;
            }
        }

        /// <summary>
        /// Test if the Level menu is checked
        /// </summary>
        public bool CheckLevelsMenu
        {
            get
            {
                return this.levelsMenuItem.Checked;
            }
            set
            {
                this.levelsMenuItem.Checked=value;
            }
        }

        /// <summary>
        /// Test if the Color menu is checked
        /// </summary>
        public bool CheckColorsMenu
        {
            get
            {
                return this.colorsMenuItem.Checked;
            }
            set
            {
                this.colorsMenuItem.Checked=value;
            }
        }

        /// <summary>
        /// Used to apply the language translation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnTranslate(object sender, EventArgs e)
        {
            // The base translation runs first, so the strings this form sets below are applied
            // last.
            base.OnTranslate(sender, e);

            // The resource class type is handed to SetPropertyFromResKey, which takes a key by its
            // name, as in "LKEY_23", and looks up its translated value.
            Type resClass = typeof(Strings);

            // Tool bar
            this.tsBtnPrint.ToolTipText = Strings.LKEY_115;
            this.tsBtnRefresh.ToolTipText = Strings.LKEY_116;
            this.tsBtnContinuousRefresh.ToolTipText = Strings.LKEY_117;
            this.tsBtnAutoScale.ToolTipText = Strings.LKEY_118;

            // levelsPanel is built in Initialize, so a translation event raised before Load skips
            // the levels panel here.
            if (this.levelsPanel != null)
            {
                this.levelsPanel.Translate();
                this.levelsPanel.HarmonicsHeaderText=Strings.LKEY_119;
                this.levelsPanel.DistortionHeaderText=Strings.LKEY_120;
                // A failure while setting the two distortion labels is ignored; the headers set
                // just above stay in place.
                try
                {
                    this.levelsPanel.DistortionTHDText=Strings.LKEY_101;
                    this.levelsPanel.DistortionTHD1Text=Strings.LKEY_101+" 1";
                }
                catch (Exception)
                {
                }
            }

            // Color settings
            try
            { 
                // Both Text and TabText are set so the floating caption and the docked tab show
                // the same name.
                LVThreadSafe.SetPropertyFromResKey(this.colorsPanel, resClass, "LKEY_23", "Text");
                LVThreadSafe.SetPropertyFromResKey(this.colorsPanel, resClass, "LKEY_23", "TabText");
            }
            catch (Exception){}

            //graphic
            try
            { 
                // The whole graph block shares one try, so a failure on any property skips the
                // rest, the Refresh included.
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_121", "TextLabelFrequency");
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_122", "TextLabelHarmonic");
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_124", "TextLabelxUnits");
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_126", "TextLabelDataCur1");
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_127", "TextLabelDataCur2");

                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_126", "TextLabelCtrlCur1");
                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_127", "TextLabelCtrlCur2");

                LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_100", "FirstNumberFormat");
                // The y-axis and level labels follow the graph's unit: "%", "V" and "A" each use
                // their own key, and any other unit leaves the labels as they were.
                if (this.harmonicGraphic.Units == "%")
                {
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_125", "TextLabelLevel");
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_125", "TextLabelyUnits");
                }
                else if (this.harmonicGraphic.Units == "V")
                {
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_128", "TextLabelLevel");
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_128", "TextLabelyUnits");
                }
                else if (this.harmonicGraphic.Units == "A")
                {
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_129", "TextLabelLevel");
                    LVThreadSafe.SetPropertyFromResKey(this.harmonicGraphic, resClass, "LKEY_129", "TextLabelyUnits");
                }
                // Forces a repaint so the new labels appear at once.
                this.harmonicGraphic.Refresh();
            }
            catch (Exception){}

        }
		#endregion
		/// <summary>
		/// Passes the input types to the settings panel, the levels panel and the graph, in that
		/// order. The method is virtual, so a derived form can replace this fan-out.
		/// </summary>
		public virtual void AIChanged(int[] types)
		{
			this.HarmonicSettingsPanel.AIChanged(types);
			this.levelsPanel.AIChanged(types);
			this.harmonicGraphic.AIChanged(types);
		}

		/// <summary>
		/// Only the settings panel receives the unit change; the levels header is rebuilt from the
		/// graph's GetUnits on the next UpdateData.
		/// </summary>
		public virtual void UnitsChanged(Int32 unitsType)
		{
			this.HarmonicSettingsPanel.UnitsChanged(unitsType);
		}

        public BraleTraLevelsPanel LevelsPanel
        {
            get
            {
                return this.levelsPanel;
            }
        }

        /// <summary>
        /// Call to rehook the property grid event after the property grid have been set to null
        /// </summary>
        public void ResetSettingsHandlers()
        {
            // Each InitEventPropertyGrid removes its handlers before adding them, so calling this
            // any number of times leaves one subscription per setting.
            this.InitEventPropertyGrid();
            this.settingsPanel.InitEventPropertyGrid();
            this.harmonicGraphic.InitEventPropertyGrid();
        }

        /// <summary>
        /// Accessor for the Colors panel
        /// </summary>
        public BraleTraColorSettingsPanel ColorsPanel
        {
            get
            {
                return this.colorsPanel;
            }
        }

        /// <summary>
        /// Sort the color settings: either alphabetically or by category
        /// </summary>
        public void SortColorSettingsForm(System.Windows.Forms.PropertySort sort)
        {
            // colorsPanel is built in Initialize, so a call made before Load does nothing.
            if (this.colorsPanel != null)
            {
                this.colorsPanel.SortColorSettings(sort);
            }
        }

        /// <summary>
        /// Overwrites the fundamental frequency value only when FundFreqType is Network: it writes
        /// 60 for either 60 Hz network kind and 50 for any other network value. Other frequency
        /// types leave the value alone, and the window is repainted in every case.
        /// </summary>
        public void SetACNetwork(LVEmsGlobal.ACNetwork network)
        {
            //Network
            LVApp app = LVApp.GetApp();
            LVModule mod=app.Module;
            BraleTraSettings.FundFreqType fundFreq;
            fundFreq=(BraleTraSettings.FundFreqType)mod.Settings[(int)BraleTraSettings.Setting.FundFreqType].Value; 
            if ( fundFreq==BraleTraSettings.FundFreqType.Network )
            {
                if (network == LVEmsGlobal.ACNetwork.Network60Hz||
                    network == LVEmsGlobal.ACNetwork.Network60HzSinglePhase)
                {
                    mod.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value=60f;
                }
                else
                {
                    mod.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value=50f;
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// Takes the controller instance at the given index, reads its serial number, marks the
        /// status bar as connected in black, and passes the index to the settings object and the
        /// graph. The settings panel is not updated here; it takes module9063Index only when
        /// InitSettingsPanel creates it during Initialize.
        /// </summary>
        public void SetModule9063Index(int index)
        {
            BraleTraModule mod = (BraleTraModule)LVApp.GetApp().Module;
            BraleTraSettings s = (BraleTraSettings)mod.Settings;
            IEmsDaiController clientModule9063;
            clientModule9063 = (IEmsDaiController)mod.AcqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), index);
            this.module9063Index = index;
            // The serial number is stored before the labels change, so a later SetConnectionState
            // for this controller is matched.
            this.serialNumber = clientModule9063.GetModuleSerialNumber();
            this.toolStripStatusLabelSerialNumber.Text = Strings.SerialNumberPrefix + this.serialNumber;
            // The status shows connected without a query, and connectionState is left as it was,
            // so GetConnectionState keeps returning the last state that SetConnectionState stored.
            this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
            this.toolStripStatusLabelConnectState.ForeColor = Color.Black;
            s.SetModule9063Index(this.module9063Index);
            this.harmonicGraphic.SetModule9063Index(this.module9063Index);
        }

        private LVEmsGlobal.ConnectionState connectionState=LVEmsGlobal.ConnectionState.Connected;
        /// <summary>
        /// May be called from any thread. Invoke blocks the caller until the UI thread has run this
        /// same method, which then takes the else branch and updates the labels.
        /// </summary>
        public void SetConnectionState(string sn, LVEmsGlobal.ConnectionState state)
        {
            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.Invoke(new SetConnectionStateThreadSafe(this.SetConnectionState), sn, state);
            }
            else
            {
                // Reports for any other serial number leave this form unchanged.
                if (this.serialNumber == sn)
                {
                    connectionState=state;
                    // Only Connected is shown in black; every other state value shows the
                    // unconnected text in red.
                    if (state == LVEmsGlobal.ConnectionState.Connected)
                    {
                        this.toolStripStatusLabelConnectState.Text = Strings.StateConnected;
                        this.toolStripStatusLabelConnectState.ForeColor = Color.Black;
                    }
                    else 
                    {
                        this.toolStripStatusLabelConnectState.Text = Strings.StateUnconnected;
                        this.toolStripStatusLabelConnectState.ForeColor = Color.Red;
                    }
                }
            }
        }

        /// <summary>
        /// A read from another thread goes through Invoke, which returns the UI thread's result
        /// boxed as object, hence the cast.
        /// </summary>
        public LVEmsGlobal.ConnectionState GetConnectionState()
        {
            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                return (LVEmsGlobal.ConnectionState)this.Invoke(new GetConnectionStateThreadSafe(this.GetConnectionState));
            }
            else
            {
                return connectionState;
            }
        }
        /// <summary>
        /// Delegate types the two methods above use to run themselves again on the UI thread.
        /// </summary>
        public delegate LVEmsGlobal.ConnectionState GetConnectionStateThreadSafe();
        public delegate void SetConnectionStateThreadSafe(string sn, LVEmsGlobal.ConnectionState state) ;

        /// <summary>
        /// Enables or disables the auto-scale menu item and toolbar button together. The one
        /// ScaleType value is cast to both the voltage and the current scale enums, so the test
        /// passes when the stored number equals ScaleTypeE.V or ScaleTypeI.A, whichever kind of
        /// input is selected.
        /// </summary>
        public void EnableAutoScale()
        {
            bool autoScale;
            LVCommonSettings s = LVApp.GetApp().Module.Settings;
            // Auto scale is available when the scale type is the voltage or the current unit.
            if (((BraleTraSettings.ScaleTypeE)s[(int)BraleTraSettings.Setting.ScaleType].Value == 
                BraleTraSettings.ScaleTypeE.V) ||
                ((BraleTraSettings.ScaleTypeI)s[(int)BraleTraSettings.Setting.ScaleType].Value == 
                BraleTraSettings.ScaleTypeI.A))
            {
                autoScale=true;
            }
            else
            {
                autoScale=false;
            }

            if (autoScale)
            {
                this.autoScaleMenuItem.Enabled = true;
                this.tsBtnAutoScale.Enabled = true;
            }
            else
            {
                this.autoScaleMenuItem.Enabled = false;
                this.tsBtnAutoScale.Enabled = false;
            }
        }

		protected override void Dispose( bool disposing )
		{
			// The graph and the timer are not held in components, so they are disposed here, and
			// only from Dispose, not from the finalizer.
			if (disposing && harmonicGraphic != null)
				harmonicGraphic.Dispose();

			if( disposing )
			{
				this.timer.Dispose();
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class is disposed last, after the graph, the timer and the components
			// container.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        /// <summary>
        /// Builds the menus, toolbar, status bar and docking surface. Every menu item gets a string
        /// id through idProvider, and each toolbar button carries the same id in its Tag, so both
        /// lead to the same ProcessCommand case. Refresh and continuous refresh start disabled
        /// until an input is chosen; settings and levels start checked and colors unchecked,
        /// matching the panels Initialize shows and hides. The Load and Closing handlers are
        /// attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraleTraModuleForm));
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            this.idProvider = new RaltaLia.Windows.Forms.LVIdPropertyProvider(this.components);
            this.fileMenuItem = new System.Windows.Forms.MenuItem();
            this.printMenuItem = new System.Windows.Forms.MenuItem();
            this.printPeviewMenuItem = new System.Windows.Forms.MenuItem();
            this.printSetupMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.closeMenuItem = new System.Windows.Forms.MenuItem();
            this.viewMenuItem = new System.Windows.Forms.MenuItem();
            this.settingsMenuItem = new System.Windows.Forms.MenuItem();
            this.colorsMenuItem = new System.Windows.Forms.MenuItem();
            this.levelsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.refreshMenuItem = new System.Windows.Forms.MenuItem();
            this.continuousRefreshMenuItem = new System.Windows.Forms.MenuItem();
            this.optionsMenuItem = new System.Windows.Forms.MenuItem();
            this.autoScaleMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.contentsMenuItem = new System.Windows.Forms.MenuItem();
            this.mainMenu = new RaltaLia.Windows.Forms.LVModuleMenu();
            this.lvToolStrip = new RaltaLia.Windows.Forms.LVToolStrip();
            this.tsBtnPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsBtnContinuousRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnAutoScale = new System.Windows.Forms.ToolStripButton();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.tbBtnImageList = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelSerialNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.toolStripStatusLabelConnectState = new System.Windows.Forms.ToolStripStatusLabel();
            this.lvToolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = "C:\\Program Files (x86)\\RaltaLia\\Helps\\LVDacEmsHarmonic0.chm";
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.fileMenuItem, "File");
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.printMenuItem,
            this.printPeviewMenuItem,
            this.printSetupMenuItem,
            this.menuItem4,
            this.closeMenuItem});
            this.fileMenuItem.Text = "&File";
            this.languageProvider.SetTranslationID(this.fileMenuItem, "LKEY_2");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.printMenuItem, "File.Print");
            this.printMenuItem.Index = 0;
            this.printMenuItem.Text = "&Print...";
            this.languageProvider.SetTranslationID(this.printMenuItem, "LKEY_6");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.printPeviewMenuItem, "File.PrintPreview");
            this.printPeviewMenuItem.Index = 1;
            this.printPeviewMenuItem.Text = "Print Pre&view...";
            this.languageProvider.SetTranslationID(this.printPeviewMenuItem, "LKEY_7");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.printSetupMenuItem, "File.PrintSetup");
            this.printSetupMenuItem.Index = 2;
            this.printSetupMenuItem.Text = "P&rint Setup...";
            this.languageProvider.SetTranslationID(this.printSetupMenuItem, "LKEY_8");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "-";
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.closeMenuItem, "File.Close");
            this.closeMenuItem.Index = 4;
            this.closeMenuItem.Text = "&Close";
            this.languageProvider.SetTranslationID(this.closeMenuItem, "LKEY_9");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.viewMenuItem, "View");
            this.viewMenuItem.Index = 1;
            this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.settingsMenuItem,
            this.colorsMenuItem,
            this.levelsMenuItem,
            this.menuItem8,
            this.refreshMenuItem,
            this.continuousRefreshMenuItem});
            this.viewMenuItem.Text = "&View";
            this.languageProvider.SetTranslationID(this.viewMenuItem, "LKEY_3");
            // 
            // idProvider
            // 
            this.settingsMenuItem.Checked = true;
            this.idProvider.SetId(this.settingsMenuItem, "View.Settings");
            this.settingsMenuItem.Index = 0;
            this.settingsMenuItem.Text = "&Harmonic Analyzer Settings";
            this.languageProvider.SetTranslationID(this.settingsMenuItem, "LKEY_10");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.colorsMenuItem, "Options.Colors");
            this.colorsMenuItem.Index = 1;
            this.colorsMenuItem.Text = "&Color Settings";
            this.languageProvider.SetTranslationID(this.colorsMenuItem, "LKEY_14");
            // 
            // idProvider
            // 
            this.levelsMenuItem.Checked = true;
            this.idProvider.SetId(this.levelsMenuItem, "View.Levels");
            this.levelsMenuItem.Index = 2;
            this.levelsMenuItem.Text = "&Levels and Distortion";
            this.languageProvider.SetTranslationID(this.levelsMenuItem, "LKEY_99");
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 3;
            this.menuItem8.Text = "-";
            // 
            // idProvider
            // 
            this.refreshMenuItem.Enabled = false;
            this.idProvider.SetId(this.refreshMenuItem, "View.Refresh");
            this.refreshMenuItem.Index = 4;
            this.refreshMenuItem.Text = "&Refresh";
            this.languageProvider.SetTranslationID(this.refreshMenuItem, "LKEY_12");
            // 
            // idProvider
            // 
            this.continuousRefreshMenuItem.Enabled = false;
            this.idProvider.SetId(this.continuousRefreshMenuItem, "View.ContinuousRefresh");
            this.continuousRefreshMenuItem.Index = 5;
            this.continuousRefreshMenuItem.Text = "&Continuous Refresh";
            this.languageProvider.SetTranslationID(this.continuousRefreshMenuItem, "LKEY_13");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.optionsMenuItem, "Options");
            this.optionsMenuItem.Index = 2;
            this.optionsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.autoScaleMenuItem});
            this.optionsMenuItem.Text = "&Options";
            this.languageProvider.SetTranslationID(this.optionsMenuItem, "LKEY_4");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.autoScaleMenuItem, "Options.AutoScale");
            this.autoScaleMenuItem.Index = 0;
            this.autoScaleMenuItem.Text = "&Auto Scale";
            this.languageProvider.SetTranslationID(this.autoScaleMenuItem, "LKEY_15");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.helpMenuItem, "Help");
            this.helpMenuItem.Index = 3;
            this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.contentsMenuItem});
            this.helpMenuItem.Text = "&Help";
            this.languageProvider.SetTranslationID(this.helpMenuItem, "LKEY_5");
            // 
            // idProvider
            // 
            this.idProvider.SetId(this.contentsMenuItem, "Help.Contents");
            this.contentsMenuItem.Index = 0;
            this.contentsMenuItem.Text = "&Contents and Index...";
            this.languageProvider.SetTranslationID(this.contentsMenuItem, "LKEY_17");
            // 
            // mainMenu
            // 
            this.mainMenu.IdProvider = this.idProvider;
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenuItem,
            this.viewMenuItem,
            this.optionsMenuItem,
            this.helpMenuItem});
            // 
            // lvToolStrip
            // 
            this.lvToolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.lvToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.lvToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnPrint,
            this.toolStripSeparator1,
            this.tsBtnRefresh,
            this.tsBtnContinuousRefresh,
            this.toolStripSeparator2,
            this.tsBtnAutoScale});
            this.lvToolStrip.Location = new System.Drawing.Point(0, 0);
            this.lvToolStrip.Name = "lvToolStrip";
            this.lvToolStrip.Size = new System.Drawing.Size(949, 25);
            this.lvToolStrip.TabIndex = 0;
            this.lvToolStrip.Text = "Main Toolbar";
            // 
            // tsBtnPrint
            // 
            this.tsBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnPrint.Image")));
            this.tsBtnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnPrint.Name = "tsBtnPrint";
            this.tsBtnPrint.Size = new System.Drawing.Size(23, 22);
            this.tsBtnPrint.Tag = "File.Print";
            this.tsBtnPrint.Text = "Print";
            this.tsBtnPrint.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBtnRefresh
            // 
            this.tsBtnRefresh.CheckOnClick = true;
            this.tsBtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnRefresh.Enabled = false;
            this.tsBtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnRefresh.Image")));
            this.tsBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnRefresh.Name = "tsBtnRefresh";
            this.tsBtnRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsBtnRefresh.Tag = "View.Refresh";
            this.tsBtnRefresh.Text = "Refresh";
            this.tsBtnRefresh.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // tsBtnContinuousRefresh
            // 
            this.tsBtnContinuousRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnContinuousRefresh.Enabled = false;
            this.tsBtnContinuousRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnContinuousRefresh.Image")));
            this.tsBtnContinuousRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnContinuousRefresh.Name = "tsBtnContinuousRefresh";
            this.tsBtnContinuousRefresh.Size = new System.Drawing.Size(23, 22);
            this.tsBtnContinuousRefresh.Tag = "View.ContinuousRefresh";
            this.tsBtnContinuousRefresh.Text = "Continuous Refresh";
            this.tsBtnContinuousRefresh.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsBtnAutoScale
            // 
            this.tsBtnAutoScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsBtnAutoScale.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnAutoScale.Image")));
            this.tsBtnAutoScale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnAutoScale.Name = "tsBtnAutoScale";
            this.tsBtnAutoScale.Size = new System.Drawing.Size(23, 22);
            this.tsBtnAutoScale.Tag = "Options.AutoScale";
            this.tsBtnAutoScale.Text = "Auto Scale";
            this.tsBtnAutoScale.Click += new System.EventHandler(this.OnToolstripButtonClick);
            // 
            // tbBtnImageList
            // 
            this.tbBtnImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.tbBtnImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.tbBtnImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelSerialNumber,
            this.toolStripStatusLabelConnectState});
            this.statusStrip.Location = new System.Drawing.Point(0, 478);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(949, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelSerialNumber
            // 
            this.toolStripStatusLabelSerialNumber.Name = "toolStripStatusLabelSerialNumber";
            this.toolStripStatusLabelSerialNumber.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelSerialNumber.Text = "toolStripStatusLabel1";
            // 
            // dockPanel
            // 
            this.dockPanel.ActiveAutoHideContent = null;
            this.dockPanel.AutoSize = true;
            this.dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.DockRightPortion = 0.5;
            this.dockPanel.DockTabStatusDocument = false;
            this.dockPanel.DockTabStatusToolWindow = false;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this.dockPanel.Location = new System.Drawing.Point(0, 25);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(949, 453);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanel.Skin = dockPanelSkin1;
            this.dockPanel.TabIndex = 5;
            // 
            // toolStripStatusLabelConnectState
            // 
            this.toolStripStatusLabelConnectState.Name = "toolStripStatusLabelConnectState";
            this.toolStripStatusLabelConnectState.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabelConnectState.Text = "toolStripStatusLabel1";
            // 
            // BraleTraModuleForm
            // 
            this.ClientSize = new System.Drawing.Size(949, 500);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.lvToolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.HelpFileName = "LVDacEmsHarmonic0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "Html/Display.htm");
            this.HelpKeyword = "Html/Display.htm";
            this.HelpNamespace = "C:\\Program Files (x86)\\RaltaLia\\Helps\\LVDacEmsHarmonic0.chm";
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(350, 300);
            this.Name = "BraleTraModuleForm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Harmonic Analyzer";
            this.languageProvider.SetTranslationID(this, "LKEY_1");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.lvToolStrip.ResumeLayout(false);
            this.lvToolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        #region Event Handlers

        /// <summary>
        /// Builds the panels once the form loads; the constructor runs only the base version.
        /// </summary>
        protected override void Initialize()
        {
            // The casts fail if the application's module is not a BraleTraModule with
            // BraleTraSettings.
            BraleTraModule module = (BraleTraModule)LVApp.GetApp().Module;
            BraleTraSettings s = (BraleTraSettings)module.Settings;
            Type resClass = typeof(Strings);

            // Virtual factory for the settings panel; it must run before the translation ids
            // below, which use settingsPanel.
            this.InitSettingsPanel();
            this.levelsPanel=new BraleTraLevelsPanel();
            this.colorsPanel = new BraleTraColorSettingsPanel();

            // Each panel gets a translation id for later language changes, and its Text is set
            // from that key at once so captions are right before any translation event.
            this.languageProvider.SetTranslationID(this.settingsPanel, "LKEY_22");
            LVThreadSafe.SetPropertyFromResKey(this.settingsPanel, resClass, "LKEY_22", "Text");
            this.languageProvider.SetTranslationID(this.colorsPanel, "LKEY_23");
            LVThreadSafe.SetPropertyFromResKey(this.colorsPanel, resClass, "LKEY_23", "Text");
            this.languageProvider.SetTranslationID(this.levelsPanel, "LKEY_98");
            LVThreadSafe.SetPropertyFromResKey(this.levelsPanel, resClass, "LKEY_98", "Text");

            // Workaround since when dragged with a mouse, new window gets docked inside themSelves
            this.levelsPanel.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
            // The levels panel is docked on the right first; its Pane is needed by the settings
            // panel's DockTo just below.
            this.levelsPanel.Show(this.dockPanel,DockState.DockRight);
            
            this.settingsPanel.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            // Shown floating first so it belongs to the docking surface, then docked against the
            // right side of the levels pane.
            this.settingsPanel.Show(this.dockPanel, DockState.Float);
            this.settingsPanel.DockTo(this.levelsPanel.Pane, DockStyle.Right, -1);
            this.colorsPanel.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            // The color panel joins the docking surface and is hidden at once, matching the
            // unchecked Colors menu item, so the first Options.Colors click shows it.
            this.colorsPanel.Show(this.dockPanel, DockState.Float);
            this.colorsPanel.Hide();
            
            // The graph is initialized before it is shown as the document; Activate below brings
            // it forward after the setting reassignments.
            this.harmonicGraphic.Initialize();
            this.harmonicGraphic.Show(this.dockPanel);

            // Handlers are hooked before the reassignments below so those changes reach
            // OnSettingChanged.
            this.InitEventPropertyGrid();
            // The restored input and cursors are set again so the scale lists, the graph and the
            // refresh controls follow them.
            s[BraleTraSettings.Setting.Input].Value = s[BraleTraSettings.Setting.Input].Value;
            s[BraleTraSettings.Setting.Cursors].Value = s[BraleTraSettings.Setting.Cursors].Value;

            this.harmonicGraphic.Activate();

            // Sorted alphabetically and then by category; the order left in place is categorized
            // alphabetical.
            this.SortColorSettingsForm(PropertySort.Alphabetical);
            this.SortColorSettingsForm(PropertySort.CategorizedAlphabetical);

            // Write runs after the reassignments above, so it sees the values they leave.
            s.Write();

            // The restored scale type may not be the unit scale, so the auto-scale controls are
            // set to match before the user acts.
            this.EnableAutoScale();
        }

        /// <summary>
        /// Virtual so a derived form can supply another panel; it must set settingsPanel, which
        /// Initialize uses right after this call.
        /// </summary>
        protected virtual void InitSettingsPanel()
        {
            this.settingsPanel = new BraleTraSettingsPanel();
            this.settingsPanel.SetModule9063Index(this.module9063Index);
        }

        /// <summary>
        /// Menu ids set through idProvider, such as "File.Print", arrive here; the cast assumes the
        /// menu raises LVModuleMenuEventArgs.
        /// </summary>
        protected override void OnMenuItemClick(object sender, EventArgs e)
        {
            string id = ((LVModuleMenuEventArgs)e).Id;
            this.ProcessCommand(id);
        }

        protected override void OnMenuItemDraw(object sender, System.EventArgs e)
        {
            // Call base implementation
            base.OnMenuItemDraw(sender, e);
        }

        /// <summary>
        /// Hook the setting change events handled by this form
        /// </summary>
        protected virtual void InitEventPropertyGrid()
        {
            // Removing a delegate matches on target and method, so remove-then-add leaves exactly
            // one subscription per setting, even though this runs from Initialize,
            // ResetSettingsHandlers and the Input and ScaleSetting cases. The Input setting is
            // reached through the enum indexer and the other two through int indexes.
            BraleTraSettings s = (BraleTraSettings)LVApp.GetApp().Module.Settings;

            s[BraleTraSettings.Setting.Input].SettingChanged -= new EventHandler(this.OnSettingChanged);
            s[(int)BraleTraSettings.Setting.ScaleSetting].SettingChanged -= new EventHandler(this.OnSettingChanged);
            s[(int)BraleTraSettings.Setting.ScaleType].SettingChanged -= new EventHandler(this.OnSettingChanged);

            s[BraleTraSettings.Setting.Input].SettingChanged += new EventHandler(this.OnSettingChanged);
            s[(int)BraleTraSettings.Setting.ScaleSetting].SettingChanged += new EventHandler(this.OnSettingChanged);
            s[(int)BraleTraSettings.Setting.ScaleType].SettingChanged += new EventHandler(this.OnSettingChanged);
        }

        /// <summary>
        /// Indirectly called when the Harmonic module's setting change
        /// Enable the harmonic refresh menu item
        /// Initialize the harmonic module
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnSettingChanged(object sender, EventArgs e)
        {
            LVModule m = LVApp.GetApp().Module;
            BraleTraSettings s = (BraleTraSettings)m.Settings;
            // The sender is the LVSetting that changed; its Id is compared against the Setting
            // enum values below.
            int objectId = ((LVSetting)sender).Id;
            //
            Int32 scaleType;
            Int32 input;

            switch (objectId)
            {
                case (int)BraleTraSettings.Setting.Input:

                    this.InitEventPropertyGrid();
                    // An input change discards old results: the levels are cleared, currentData
                    // goes back to one element so a later scale change won't redraw data from the
                    // previous input, and the graph's harmonics are reset.
                    this.LevelsPanel.Clear();
                    this.currentData=new float[1];
                    this.harmonicGraphic.InitializeHarmonics();
                    this.harmonicGraphic.Refresh();

                    input = (Int32)s[(int)BraleTraSettings.Setting.Input].Value;
                    // With no input, both refresh commands are disabled, the timer stops and the
                    // continuous marks are cleared. Choosing an input only enables the controls;
                    // polling doesn't resume until continuous refresh is chosen again.
                    if (input == (Int32)BraleTraSettings.Input.None )
                    {
                        this.refreshMenuItem.Enabled = false;
                        this.continuousRefreshMenuItem.Enabled = false;
                        this.tsBtnRefresh.Enabled = false;
                        this.tsBtnContinuousRefresh.Enabled = false;
                        this.timer.Stop();
                        this.continuousRefreshMenuItem.Checked = false;
                        this.tsBtnContinuousRefresh.Checked = false;
                    }
                    else
                    {
                        this.refreshMenuItem.Enabled = true;
                        this.continuousRefreshMenuItem.Enabled = true;
                        this.tsBtnRefresh.Enabled = true;
                        this.tsBtnContinuousRefresh.Enabled = true;
                    }
                    break;
                
                case (int)BraleTraSettings.Setting.ScaleSetting:
                    this.InitEventPropertyGrid();
                    // Redraws only when data has arrived, in the same order UpdateData uses: units
                    // header, levels, then graph. Any exception is dropped and the display keeps
                    // its earlier drawing.
                    if (this.currentData.Length>1)
                    {
                        try
                        {
                            this.LevelsPanel.LevelsUnitsText = "[ " + this.harmonicGraphic.GetUnits() + " ]";
                            this.LevelsPanel.UpdateData(currentData);
                            this.harmonicGraphic.UpdateData(currentData);
                        }
                        catch(Exception){}
                    }
                    break;

                case (int)BraleTraSettings.Setting.ScaleType:
                    scaleType = (Int32)s[(int)BraleTraSettings.Setting.ScaleType].Value;
                    // The scale type is compared against the ScaleTypeE.V value, not the ScaleTypeI
                    // value, so the two enums must share that numeric value. With the unit scale
                    // polling slows to 2 s; otherwise it returns to 100 ms.
                    if (scaleType == (int)BraleTraSettings.ScaleTypeE.V)
                        this.timer.Interval = 2000;
                    else
                        this.timer.Interval = 100;
                    // Auto-scale availability is checked again after every scale type change.
                    this.EnableAutoScale();
                    break;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Virtual dispatch, so a derived form's Initialize override runs here.
            this.Initialize();
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // While the form closes, activation and focus are handed to the host window that the
            // application reports; the close is not cancelled.
            IntPtr hParent = LVApp.GetApp().GetWndParent();
            // Save the focus and restore it
            Win32.SetActiveWindow(hParent.ToInt32());
            Win32.SetFocus(LVApp.GetApp().GetWndParent().ToInt32());

        }

        private void OnToolstripButtonClick(Object sender, EventArgs e)
        {
            // The Tag holds the same id strings as the menu, such as "View.Refresh", so toolbar
            // and menu reach the same case.
            string id = (string)((ToolStripButton)sender).Tag;
            this.ProcessCommand(id);
        }

        /// <summary>
        /// Process the command to do
        /// </summary>
        /// <param name="id"></param>
        private void ProcessCommand(string id)
        {
            // Settings are fetched once per command; the two refresh cases read the Input setting
            // from them.
            BraleTraSettings s = (BraleTraSettings)LVApp.GetApp().Module.Settings;

            switch (id)
            {
                case "File.Print":
                    PrintDialog dlg = new PrintDialog();

                    // The dialog works on the shared printDocument, so the printer chosen here
                    // stays on the document for later previews.
                    dlg.Document = this.printDocument;

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Print raises BeginPrint and then one PrintPage per page until a page
                        // ends with HasMorePages false.
                        this.printDocument.Print();
                        // Mono leaves the print dialog's status controller on the document, and a
                        // preview then prints through it to the printer.
                        this.printDocument.PrintController = new StandardPrintController();
                    }

                    break;

                case "File.PrintPreview":
                    try
                    {
                        // A new preview dialog each time, with this form's icon, one page at a
                        // time, maximized when the form is and otherwise placed at (20, 20) with
                        // the form's size.
                        PrintPreviewDialog dialog = new PrintPreviewDialog();
                        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraleTraModuleForm));
                        dialog.Document = this.printDocument;
                        dialog.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                        dialog.PrintPreviewControl.Columns = 1;
                        dialog.PrintPreviewControl.Rows = 1;
                        dialog.FormBorderStyle = FormBorderStyle.Sizable;

                        if (this.WindowState == FormWindowState.Maximized)
                        {
                            dialog.WindowState = FormWindowState.Maximized;
                        }
                        else
                        {
                            dialog.SetBounds(20, 20, this.Width, this.Height);
                        }
                        dialog.ShowDialog();
                        // Mono leaves the preview's controller on the document, which then prints nothing.
                        this.printDocument.PrintController = new StandardPrintController();
                    }
                    catch
                    {
                    }

                    break;

                case "File.PrintSetup":
                    // Minimum margins are zero and editing them is off; the dialog changes the
                    // page settings of printDocument itself.
                    PageSetupDialog setupDialog= new PageSetupDialog();
                    setupDialog.MinMargins=new Margins(0,0,0,0);
                    setupDialog.AllowMargins=false;
                    setupDialog.Document=this.printDocument;
                    setupDialog.ShowDialog();
                    break;

                case "File.Close":
                    this.Close();
                    break;

                case "View.Settings":
                    // The check mark flips first; the panel is then shown or hidden only when its
                    // state differs from the new mark.
                    this.settingsMenuItem.Checked = !this.settingsMenuItem.Checked;

                    if (this.settingsMenuItem.Checked == true)
                    {
                        if (this.settingsPanel.IsHidden == true)
                        {
                            this.settingsPanel.Show();
                        }
                    }
                    else
                    {
                        if (this.settingsPanel.IsHidden == false)
                        {
                            this.settingsPanel.Hide();
                        }
                    }
                    break;

                case "View.Levels":
                    this.levelsMenuItem.Checked = !this.levelsMenuItem.Checked;

                    if (this.levelsMenuItem.Checked == true)
                    {
                        if (this.levelsPanel.IsHidden == true)
                        {
                            this.levelsPanel.Show();
                        }
                    }
                    else
                    {
                        if (this.levelsPanel.IsHidden == false)
                        {
                            this.levelsPanel.Hide();
                        }
                    }
                    break;

                case "View.ContinuousRefresh":
                    // Continuous refresh does nothing while no input is selected.
                    if ((Int32)s[(int)BraleTraSettings.Setting.Input].Value == (Int32)BraleTraSettings.Input.None )
                    {
                        break;
                    }
                    // Checked means polling is on: a click stops the timer and clears both marks,
                    // otherwise it sets them and starts the timer. s.Refresh then runs once in
                    // either direction; its returned error is not read here, and AskData is the
                    // path that reports errors.
                    if (this.continuousRefreshMenuItem.Checked == true)
                    {
                        this.timer.Stop();
                        this.continuousRefreshMenuItem.Checked = false;
                        this.tsBtnContinuousRefresh.Checked = false;
                    }
                    else
                    {
                        this.continuousRefreshMenuItem.Checked = true;
                        this.tsBtnContinuousRefresh.Checked = true;
                        this.timer.Start();
                    }

                    s.Refresh();
                    break;

                case "View.Refresh":
                    if ((Int32)s[(int)BraleTraSettings.Setting.Input].Value == (Int32)BraleTraSettings.Input.None )
                    {
                        break;
                    }
                    // A single refresh ends continuous mode first, so one AskData runs and the
                    // timer stays stopped.
                    this.timer.Stop();
                    this.continuousRefreshMenuItem.Checked = false;
                    this.tsBtnContinuousRefresh.Checked = false;

                    this.AskData();
                    break;

                case "Options.Colors":
                    this.colorsMenuItem.Checked = !this.colorsMenuItem.Checked;

                    if (this.colorsMenuItem.Checked == true)
                    {
                        if (this.colorsPanel.IsHidden == true)
                        {
                            this.colorsPanel.Show();
                        }
                    }
                    else
                    {
                        if (this.colorsPanel.IsHidden == false)
                        {
                            this.colorsPanel.Hide();
                        }
                    }
                    break;

                case "Options.AutoScale":
                    this.OnAutoScale();
                    break;
                case "Help.Contents":
                    // Opens the help file named by the help provider's namespace.
                    Help.ShowHelp(this, this.mHelpProvider.HelpNamespace);
                    break;
                // Unknown ids are ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when the timer fires
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(object sender, EventArgs e)
        {
            // Each tick makes one full request: about ten a second at the 100 ms period, or one
            // every two seconds at 2000 ms. On an error AskData stops the timer, so a failing
            // acquisition gives one message rather than one per tick.
            this.AskData();
        }


        /// <summary>
        /// Perform the actual data request
        /// </summary>
        private void AskData()
        {
            BraleTraSettings s = (BraleTraSettings)LVApp.GetApp().Module.Settings;
            // A synchronous request through the settings object; the data itself returns through
            // UpdateData, while the error kind comes back here.
            LVEmsGlobal.ErrorType errRet = s.Refresh();

            // Any error, including kinds with no message below, stops polling and clears the three
            // refresh marks, so the user has to restart refreshing.
            if (errRet != LVEmsGlobal.ErrorType.NoError)
            { 
                this.timer.Stop();
                this.continuousRefreshMenuItem.Checked = false;
                this.tsBtnRefresh.Checked = false;
                this.tsBtnContinuousRefresh.Checked = false;
            }

            // Each known error kind shows its own translated message, titled with the key that
            // also names the window; an error kind not listed stops polling with no message.
            switch (errRet)
            {
                case LVEmsGlobal.ErrorType.ErrorChopperE2:
                    MessageBox.Show(
                        Strings.ErrorChopperE2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperI2:
                    MessageBox.Show(
                        Strings.ErrorChopperI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperE3:
                    MessageBox.Show(
                        Strings.ErrorChopperE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperI3:
                    MessageBox.Show(
                        Strings.ErrorChopperI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperE4:
                    MessageBox.Show(
                        Strings.ErrorChopperE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperI4:
                    MessageBox.Show(
                        Strings.ErrorChopperI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorFeedbackE4:
                    MessageBox.Show(
                        Strings.ErrorFeedbackE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorFeedbackI4:
                    MessageBox.Show(
                        Strings.ErrorFeedbackI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorFeedbackAI2:
                    MessageBox.Show(
                        Strings.ErrorFeedbackAI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorFeedbackE4I4:
                    MessageBox.Show(
                        Strings.ErrorFeedbackE4I4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorRefInputAI1:
                    MessageBox.Show(
                        Strings.ErrorRefInputAI1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorChopperAI1AI2AI3:
                    MessageBox.Show(
                        Strings.ErrorChopperAI1AI2AI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorE4:
                    MessageBox.Show(
                        Strings.ErrorThyristorE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorAI1:
                    MessageBox.Show(
                        Strings.ErrorThyristorAI1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorE3:
                    MessageBox.Show(
                        Strings.ErrorThyristorE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorI4:
                    MessageBox.Show(
                        Strings.ErrorThyristorI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorAI2:
                    MessageBox.Show(
                        Strings.ErrorThyristorAI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorThyristorE3I4:
                    MessageBox.Show(
                        Strings.ErrorThyristorE3I4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectE1:
                    MessageBox.Show(
                        Strings.ErrorPWMRectE1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectE2:
                    MessageBox.Show(
                        Strings.ErrorPWMRectE2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectE3:
                    MessageBox.Show(
                        Strings.ErrorPWMRectE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectE4:
                    MessageBox.Show(
                        Strings.ErrorPWMRectE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectI1:
                    MessageBox.Show(
                        Strings.ErrorPWMRectI1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectI2:
                    MessageBox.Show(
                        Strings.ErrorPWMRectI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectI3:
                    MessageBox.Show(
                        Strings.ErrorPWMRectI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPWMRectI4:
                    MessageBox.Show(
                        Strings.ErrorPWMRectI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeE2:
                    MessageBox.Show(
                        Strings.ErrorHomeE2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeE3:
                    MessageBox.Show(
                        Strings.ErrorHomeE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeE4:
                    MessageBox.Show(
                        Strings.ErrorHomeE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeI2:
                    MessageBox.Show(
                        Strings.ErrorHomeI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeI3:
                    MessageBox.Show(
                        Strings.ErrorHomeI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorHomeI4:
                    MessageBox.Show(
                        Strings.ErrorHomeI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSyncE3:
                    MessageBox.Show(
                        Strings.ErrorSyncE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSyncE4:
                    MessageBox.Show(
                        Strings.ErrorSyncE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComE1:
                    MessageBox.Show(
                        Strings.ErrorStatComE1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComE2:
                    MessageBox.Show(
                        Strings.ErrorStatComE2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComE3:
                    MessageBox.Show(
                        Strings.ErrorStatComE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComE4:
                    MessageBox.Show(
                        Strings.ErrorStatComE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComI1:
                    MessageBox.Show(
                        Strings.ErrorStatComI1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComI2:
                    MessageBox.Show(
                        Strings.ErrorStatComI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComI3:
                    MessageBox.Show(
                        Strings.ErrorStatComI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorStatComI4:
                    MessageBox.Show(
                        Strings.ErrorStatComI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSvcE3:
                    MessageBox.Show(
                        Strings.ErrorSvcE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSvcE4:
                    MessageBox.Show(
                        Strings.ErrorSvcE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSvcI3:
                    MessageBox.Show(
                        Strings.ErrorSvcI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorSvcI4:
                    MessageBox.Show(
                        Strings.ErrorSvcI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmAI1:
                    MessageBox.Show(
                        Strings.ErrorPmsmAI1,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmAI2:
                    MessageBox.Show(
                        Strings.ErrorPmsmAI2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmAI3:
                    MessageBox.Show(
                        Strings.ErrorPmsmAI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmAI4:
                    MessageBox.Show(
                        Strings.ErrorPmsmAI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmE4:
                    MessageBox.Show(
                        Strings.ErrorPmsmE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmI3:
                    MessageBox.Show(
                        Strings.ErrorPmsmI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorPmsmI4:
                    MessageBox.Show(
                        Strings.ErrorPmsmI4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorGeneratorE2:
                    MessageBox.Show(
                        Strings.ErrorGeneratorE2,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorGeneratorE3:
                    MessageBox.Show(
                        Strings.ErrorGeneratorE3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorGeneratorE4:
                    MessageBox.Show(
                        Strings.ErrorGeneratorE4,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorGeneratorI3:
                    MessageBox.Show(
                        Strings.ErrorGeneratorI3,
                        Strings.LKEY_1);
                    break;

                case LVEmsGlobal.ErrorType.ErrorGeneratorI4:
                    MessageBox.Show(
                        Strings.ErrorGeneratorI4,
                        Strings.LKEY_1);
                    break;
            }
        }

        /// <summary>
        /// Draws the page body below the header that OnPrintPage draws. Landscape output takes two
        /// pages, the graph first and then the data table; portrait puts both on one page.
        /// printedPanel tells the landscape calls apart.
        /// </summary>
        private void PrintGraph(PrintPageEventArgs e)
        {
            RectangleF measureArea;
            // Used only in the landscape height budget, where it is counted twice.
            int margin=15;
            String schoolName="A";
            Font schoolNameFont = new Font("LVSoft",30,FontStyle.Regular);

            // The font family is requested by name, and GDI+ substitutes another family when that
            // one isn't installed, so Name no longer matches and the alternate text is measured;
            // its height sets the header band so the body starts below the header OnPrintPage
            // draws.
            if (schoolNameFont.Name.ToLower()!="lvsoft")
            {
                schoolName="RaltaLia";
            }

            // When the visible clip extends past the page bounds, layout uses the margin bounds;
            // otherwise width and height are the clip size less the left and top margin offsets.
            if (e.Graphics.VisibleClipBounds.Width > e.PageBounds.Width | e.Graphics.VisibleClipBounds.Height > e.PageBounds.Height)
            {
                measureArea = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top,e.MarginBounds.Width,e.MarginBounds.Height);
            }
            else
            {
                measureArea = new RectangleF(e.MarginBounds.Left,e.MarginBounds.Top, e.Graphics.VisibleClipBounds.Width - e.MarginBounds.Left, e.Graphics.VisibleClipBounds.Height - e.MarginBounds.Top);
            }

            if (measureArea.Width> measureArea.Height)// landscape
            {
                // Second landscape page: only the data table, at x 225 just below the header band;
                // it ends the job and resets the flag.
                if (this.printedPanel)// okay to print 2 levels panel on the same page
                {
                    
                    Point ptData= new Point(225, 25+(int)e.Graphics.MeasureString(schoolName,schoolNameFont).Height+25);
                    this.harmonicGraphic.PrintData(e.Graphics, ptData);

                    e.HasMorePages = false;
                    this.printedPanel=false;
                }
                else
                {
                    // Height left after the header band and both margins, with width set to 4:3.
                    // For example, area height 800 and header text height 46 give 800 - (25 + 46 +
                    // 25 + 30) = 674, so the graph is 898 by 674.
                    int scaleHeight = (int)measureArea.Height-(25+(int)e.Graphics.MeasureString(schoolName,schoolNameFont).Height+25+2*margin);
                    Size szGraph= new Size((int)((float)scaleHeight*4/(float)3),scaleHeight);
                    // Moves the origin 100 right and 100 below the clip top; the graph and its
                    // axis labels are drawn relative to it.
                    e.Graphics.TranslateTransform(100, e.Graphics.VisibleClipBounds.Top+100);
                    this.harmonicGraphic.Print(e.Graphics, szGraph);
                    this.harmonicGraphic.PrintGraphicAxisLabel(e.Graphics, szGraph);

                    // More pages are requested and the flag is set, so the next call takes the
                    // data branch.
                    e.HasMorePages = true;
                    this.printedPanel=true;
                }
            }
            else	// portrait
            {
                // Fixed 500 by 400 graph at (150, top margin + 100); the data point (-65, 425) is
                // relative to that origin, which puts the table at x 85 and 525 below the top
                // margin.
                Size szGraph=new Size(500,400);
                e.Graphics.TranslateTransform(150, e.MarginBounds.Top+100);
                this.harmonicGraphic.Print(e.Graphics,szGraph);
                this.harmonicGraphic.PrintGraphicAxisLabel(e.Graphics, szGraph);
                Point ptData= new Point(-65, szGraph.Height+25);
                this.harmonicGraphic.PrintData(e.Graphics, ptData);

                e.HasMorePages = false;
            }
            // Each page call creates and releases its own font.
            schoolNameFont.Dispose();
        }

        private void OnBeginPrint(Object sender, PrintEventArgs e)
        {
            // Armed at the start of every job, so each print or preview reaches PrintGraph again.
            this.printMethods= new PrintInvoker(this.PrintGraph);
            // Processes pending window messages before the first page is drawn.
            Application.DoEvents();
        }

        private void OnPrintPage(Object sender, PrintPageEventArgs e)
        {
            // Header drawn on every page: the name text top right and the translated title
            // centered.
            string strDescription = Strings.LKEY_1;

            RectangleF measureArea;
            Font oFontBold = new Font("Arial",12, FontStyle.Bold);
            SolidBrush oBrush = new SolidBrush(Color.Black);
            
            // Same area rule as PrintGraph, so the header and the body agree on width.
            if (e.Graphics.VisibleClipBounds.Width>e.PageBounds.Width|e.Graphics.VisibleClipBounds.Height>e.PageBounds.Height)
            {
                measureArea = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Top,e.MarginBounds.Width,e.MarginBounds.Height);
            }
            else
            {
                measureArea = new RectangleF(e.MarginBounds.Left,e.MarginBounds.Top, e.Graphics.VisibleClipBounds.Width - e.MarginBounds.Left, e.Graphics.VisibleClipBounds.Height - e.MarginBounds.Top);
            }

            //	Write the School name
            String schoolName="A";
            Font schoolNameFont = new Font("LVSoft",30,FontStyle.Regular);

            if (schoolNameFont.Name.ToLower()!="lvsoft")
            {
                schoolName="RaltaLia";
            }
            // Right-aligned at y 25: with area width 800 and text width 120, drawing starts at x
            // 680.
            e.Graphics.DrawString(schoolName, schoolNameFont, oBrush,
                measureArea.Width - e.Graphics.MeasureString(schoolName, schoolNameFont).Width,
                25);

            if (strDescription.Length > 0)
            {
                // Centered: x = Left + (Width - text width) / 2, so Left 0, width 800 and a
                // 200-wide title give 300, at Top + 25.
                e.Graphics.DrawString(strDescription, oFontBold, oBrush,
                    measureArea.Left + ((measureArea.Width - e.Graphics.MeasureString(strDescription, oFontBold).Width) / 2),
                    measureArea.Top + 25);
            }
            if (this.printMethods!=null)
            {
                // Invoke runs PrintGraph on the UI thread and waits for it, whichever thread
                // raised PrintPage.
                this.Invoke(this.printMethods, new object[] {e});
                // A page that ends with no more pages clears the delegate, ending the job; while
                // the delegate remains set, HasMorePages is forced true.
                if (!e.HasMorePages)
                    this.printMethods=null;
                if (this.printMethods!=null)
                {
                    e.HasMorePages=true;
                }
            }
            // Fonts and brush are created and released on each page.
            oFontBold.Dispose();
            oBrush.Dispose();
            schoolNameFont.Dispose();
        }

        private void OnAutoScale()
        {
            // Picks the smallest scale value above the largest harmonic level, but only for the
            // voltage scale type with an input selected; any other case leaves the scale alone.
            float maxHarmonic = 0;
            BraleTraModule m = (BraleTraModule)LVApp.GetApp().Module;
            BraleTraSettings s = (BraleTraSettings)m.Settings;
            //
            Int32 scale = (Int32)s[(int)BraleTraSettings.Setting.ScaleType].Value;
            BraleTraSettings.Input input = (BraleTraSettings.Input)s[(int)BraleTraSettings.Setting.Input].Value;

            // Get the type of values stored in the scale settings
            Type typeOfSetting = s[(int)BraleTraSettings.Setting.ScaleSetting].Value.GetType();
            
            // Determine which scale to use
            if (scale == (int)BraleTraSettings.ScaleTypeE.V)
            {
                // With no input there is no data to scan, so nothing changes.
                if (input != BraleTraSettings.Input.None)
                {
                    Array itemsInEnum;

                    // The function will determine which scale to use by getting the biggest level
                    // found in all the harmonics
                    for ( int i=0; i < m.AcqData.Length/3-2; i=i+1)
                    {
                        // The scan covers indexes 0 up to, not including, Length/3 - 2: with 129
                        // values the bound is 41, so indexes 0 to 40 are read. The maximum starts
                        // at 0, so negative values never raise it and an empty scan leaves 0.
                        if(m.AcqData[i]>maxHarmonic)
                        {
                            maxHarmonic = m.AcqData[i];
                        }
                    }

                    // From the scale setting, get the supported values
                    itemsInEnum = Enum.GetValues(typeOfSetting);

                    // Scale values are ten times the level, and the ScaleSettingA list is ten times
                    // finer again, so the maximum is multiplied by 10, and by 10 more for that list,
                    // before it is compared with the enum values.
                    maxHarmonic*=10;
                    if (typeOfSetting==typeof(BraleTraSettings.ScaleSettingA))
                    {
                        maxHarmonic*=10;
                    }

                    // Use the first scale value above the maximum level
                    for (int i=0;i<itemsInEnum.Length;i=i+1)
                    {
                        // Enum.GetValues returns values sorted ascending, so the first one
                        // strictly greater is the smallest that fits; a value equal to the maximum
                        // does not qualify. Example: a maximum of 3.7 becomes 37, or 370 for the
                        // ScaleSettingA list, and the first value above that is chosen. If none is
                        // greater, the setting stays as it was.
                        if (maxHarmonic < ((int)itemsInEnum.GetValue(i)))
                        {
                            // Writes the same ScaleSetting whose change OnSettingChanged handles
                            // by redrawing currentData.
                            s[(int)BraleTraSettings.Setting.ScaleSetting].Value = itemsInEnum.GetValue(i);
                            return;
                        }
                    }						
                }
            }
        }

        private string ConvertCellsData(System.Windows.Forms.DataGridViewCell cell, string precision)
        {
            string returnValue;
            try
            {
                returnValue=Convert.ToDouble(cell.Value).ToString(precision);
            }
            catch (Exception)
            {
                returnValue=((double)0).ToString(precision);
            }
            return returnValue;
        }
		#endregion
	}
}
