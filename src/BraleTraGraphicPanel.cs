/*
 * Shows harmonic levels as a bar histogram with two pairs of measuring cursors, and prints the
 * graph and a table of levels. The constructor builds the controls, but the histogram, axes, grid
 * and cursors are only created by Initialize, which also subscribes to the module's settings and
 * colour settings, so anything that touches those drawables needs Initialize first. Levels arrive
 * either from the levels panel grid through UpdateData() or from a flat buffer through
 * UpdateData(float[]). Both overloads clamp each bar to the y range, repaint, may write the
 * measured fundamental frequency back into the settings, and then update the cursor readouts
 * through RefreshLabel. OnSettingsChanged rebuilds the bars, the level scale, the units and the
 * cursor visibility as settings change, while the mouse and button handlers move the cursors. The
 * harmonic count, the AI types, the units text and the grabbed cursor are fields that many of
 * these methods share.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using RaltaLia;
using RaltaLia.Localization;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.Windows.Forms;
using RaltaLia.Instruments.BraleTra.Properties;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments.BraleTra.Resources.Translation;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.BraleTra
{
	/// <summary>
	/// Dockable window with no close button or control box. Its drawing area is an LVGraphicPanel,
	/// and below it sit the readout labels and four step buttons for the cursors. The constructor
	/// registers the window with LVLanguage so that it can be translated.
	/// </summary>
	public class BraleTraGraphicPanel : DockContent, ITranslatableContainer
	{
		#region internal variables

		/// <summary>
		/// Number of level divisions of the grid.
		/// </summary>
		public const int NBR_VERTICAL_DIVISIONS = 10;

		/// <summary>
		/// Holds one bar for each harmonic order from 0 to nbHarmonics. InitializeHarmonics
		/// rebuilds it, and the UpdateData overloads and the Harmonics case of OnSettingsChanged
		/// overwrite the bar values. It is null until Initialize runs.
		/// </summary>
		private LVGraphicBarHistogram histogram;

		private LVGraphicPanel graphicPanel;
		private LVLabel labelFrequency;
		private LVLabel labelHarmonic;
		private LVLabel labelLevel;
		private LVLabel labelDataCur1;
		private LVLabel labelDataCur2;
		private LVLabel labelHarmonicCur1;
		private LVLabel labelFrequencyCur1;
		private LVLabel labelLevelCur1;
		private LVLabel labelHarmonicCur2;
		private LVLabel labelFrequencyCur2;
		private LVLabel labelLevelCur2;
		private LVLabel labelCtrlCur1;
		private LVLabel labelCtrlCur2;
		private LVLabel labelxUnits;
		private LVLabel labelyUnits;
		/// <summary>
		/// Visible frequency axis. InitializeHarmonics sets its Max to nbHarmonics + 1, so each bar
		/// takes one unit, with bar k between k and k + 1.
		/// </summary>
		private LVGraphicHistogramAxis xAxis;
		/// <summary>
		/// Hidden axis (DoDraw false) that converts mouse x pixels into axis units for the vertical
		/// cursors. InitializeHarmonics keeps its Max equal to xAxis.Max, so both axes map pixels
		/// in the same way.
		/// </summary>
		private LVGraphicLinAxis xVirtualAxis;
		/// <summary>
		/// Level axis. Min stays 0, and once OnSettingsChanged has applied a scale, Max is ten
		/// times Spacing, so the ten grid divisions fall on the tick marks. Bars and horizontal
		/// cursors are clamped to this range.
		/// </summary>
		private LVGraphicLinAxis yAxis;
		private LVGraphicGrid graphicGrid;
		/// <summary>
		/// The horizontal cursors mark levels on yAxis and are drawn only in Horizontal cursor
		/// mode. The vertical cursors sit on bar centres, at k + 0.5 for harmonic k, and are drawn
		/// only in Vertical mode.
		/// </summary>
		private LVGraphicCursor cursorHorizontal1;
		private LVGraphicCursor cursorHorizontal2;
		private LVGraphicCursor cursorVertical1;
		private LVGraphicCursor cursorVertical2;
		/// <summary>
		/// Cursor picked by the last mouse-down on the grid. Mouse moves drag it while it is set,
		/// and mouse-up resets it to null.
		/// </summary>
		private LVGraphicDrawable selectedCursor;
		private IContainer components;

		/// <summary>
		/// Source of the level values. In its DataGridViewLevels grid, row i of column
		/// harmonicsLevelsColumn is read as the value for bar i. PrintData also reads row 0 of
		/// DataGridViewDistortion.
		/// </summary>
		private BraleTraLevelsPanel levelsPanel = new BraleTraLevelsPanel ();

		/// <summary>
		/// Unit text that OnSettingsChanged sets to "%", "V" or "A" when the scale changes. It
		/// starts as "%" and is exposed through Units.
		/// </summary>
		private String units = "%";
		private LVButton cur1BackButton;
		private LVButton cur1ForwButton;
		private LVButton cur2BackButton;
		private LVButton cur2ForwButton;
		/// <summary>
		/// Highest harmonic order shown; the histogram holds nbHarmonics + 1 bars, for orders 0 to
		/// nbHarmonics. Initialize and InitializeHarmonics reload it from the Harmonics setting,
		/// and the cursor, bar and IsEmpty loops all run from 0 to this value.
		/// </summary>
		private Int32 nbHarmonics;
		/// <summary>
		/// One entry for each analog input, AI1 to AI8. A value of 0 makes the input use the
		/// ScaleTypeE enum and 1 the ScaleTypeI enum. All entries are zero until AIChanged replaces
		/// the array.
		/// </summary>
		private int[] aiTypes = new int[8];
		/// <summary>
		/// Created inside InitializeComponent and then added to LVLanguage's provider table by the
		/// constructor.
		/// </summary>
		LVLanguagePropertyProvider languageProvider;
		/// <summary>
		/// Instance index passed to the acquisition factory when an UpdateData overload fetches the
		/// IEmsDaiController. It is 0 until SetModule9063Index changes it.
		/// </summary>
		private int module9063Index = 0;

		#endregion

		#region constructors
		/// <summary>
		/// Default constuctor
		/// </summary>
		public BraleTraGraphicPanel ()
		{
			this.InitializeComponent ();
			// This must come after InitializeComponent, because languageProvider is only assigned
			// there; registering earlier would store null for this panel.
			LVLanguage.LanguagePropertyProviderHashtable.Add (this, languageProvider);
		}
		#endregion

		/// <summary>
		/// Gets the resource manager used for translation
		/// </summary>
		/// <returns></returns>
		public ResourceManager GetRessMgr ()
		{
			// Looks up the translation resources for the assembly that contains this panel.
			return LVLanguage.GetTranslateResManager (Assembly.GetExecutingAssembly ());
		}

		#region public getters

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelCtrlCur1
		{
			// The TextLabel properties read and write the label controls directly, with no
			// translation or formatting. OnSettingsChanged sets TextLabelLevel by name through
			// LVThreadSafe, and RefreshLabel compares that text to choose how many decimals to
			// show.
			get { return labelCtrlCur1.Text; }
			set { labelCtrlCur1.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelCtrlCur2
		{
			get { return labelCtrlCur2.Text; }
			set { labelCtrlCur2.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelDataCur1
		{
			get { return labelDataCur1.Text; }
			set { labelDataCur1.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelDataCur2
		{
			get { return labelDataCur2.Text; }
			set { labelDataCur2.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelFrequencyCur1
		{
			get { return labelFrequencyCur1.Text; }
			set { labelFrequencyCur1.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelFrequencyCur2
		{
			get { return labelFrequencyCur2.Text; }
			set { labelFrequencyCur2.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelHarmonicCur1
		{
			get { return labelHarmonicCur1.Text; }
			set { labelHarmonicCur1.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelHarmonicCur2
		{
			get { return labelHarmonicCur2.Text; }
			set { labelHarmonicCur2.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelLevelCur1
		{
			get { return labelLevelCur1.Text; }
			set { labelLevelCur1.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelLevelCur2
		{
			get { return labelLevelCur2.Text; }
			set { labelLevelCur2.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelHarmonic
		{
			get { return labelHarmonic.Text; }
			set { labelHarmonic.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelFrequency
		{
			get { return labelFrequency.Text; }
			set { labelFrequency.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelLevel
		{
			get { return labelLevel.Text; }
			set { labelLevel.Text = value; }
		}

		/// <summary>
		/// text for graph xlabel
		/// </summary>
		public string TextLabelxUnits
		{
			get { return labelxUnits.Text; }
			set { labelxUnits.Text = value; }
		}

		/// <summary>
		/// text for graph ylabel
		/// </summary>
		public string TextLabelyUnits
		{
			get { return labelyUnits.Text; }
			set { labelyUnits.Text = value; }
		}

		/// <summary>
		/// Gets the units, either %, V or A
		/// </summary>
		public String Units
		{
			// Returns the text last stored by OnSettingsChanged, or "%" before any scale change.
			// GetUnits instead reads the settings at call time and returns translated strings for
			// V and A, so the two can differ in text.
			get { return units; }
		}

		/// <summary>
		/// sets the number format for the first number on the gaph axis.
		/// </summary>
		public String FirstNumberFormat
		{
			// Write-only and forwarded to the frequency axis, so it needs Initialize to have
			// created xAxis. Initialize itself applies Strings.LKEY_100 as the first-number
			// format.
			set { xAxis.SetFirstNumberFormat (value); }
		}

		/// <summary>
		/// Gets a reference to the harmonic levels panel
		/// </summary>
		public BraleTraLevelsPanel LevelsPanel
		{
			// Replacing the panel changes the grid that UpdateData(), PrintData, RefreshLabel and
			// the Harmonics case of OnSettingsChanged read. The field starts with a new, empty
			// panel.
			get { return this.levelsPanel; }
			set { this.levelsPanel = value; }
		}
		#endregion

		#region public methods

		/// <summary>
		/// Call this method after construction every time the instrument starts.
		/// </summary>
		public void Initialize ()
		{
			// Each call creates new drawables and stores them in the fields, and each call adds
			// the event handlers below again with +=.
			histogram = new LVGraphicBarHistogram ();
			xAxis = new LVGraphicHistogramAxis ();
			yAxis = new LVGraphicLinAxis ();
			xVirtualAxis = new LVGraphicLinAxis ();
			graphicGrid = new LVGraphicGrid ();
			cursorHorizontal1 = new LVGraphicCursor ();
			cursorHorizontal2 = new LVGraphicCursor ();
			cursorVertical1 = new LVGraphicCursor ();
			cursorVertical2 = new LVGraphicCursor ();
			// Settings are read by index, and the casts below expect each Value to hold the cast
			// type: Int32 for Harmonics and Color for every colour setting.
			BraleTraModule m = BraleTra.GetApp ().Module;

			// nbHarmonics must be set before any loop over the bars runs. InitializeHarmonics,
			// called further down, reads the same setting again.
			nbHarmonics = (Int32)m.Settings[(int)BraleTraSettings.Setting.Harmonics].Value;
			// ScaleSetting and ScaleType are also handled by InitEventPropertyGrid, which detaches them
			// before attaching to avoid duplicates.
			m.Settings[(int)BraleTraSettings.Setting.Cursors].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.FundFreqType].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.Harmonics].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.Input].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.ScaleSetting].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.ScaleType].SettingChanged += OnSettingsChanged;
			m.ColorSettings[BraleTraColorSettings.Setting.Background].SettingChanged += OnColorSettingChanged;
			m.ColorSettings[(int)BraleTraColorSettings.Setting.Components].SettingChanged += OnColorSettingChanged;
			m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].SettingChanged += OnColorSettingChanged;
			m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].SettingChanged += OnColorSettingChanged;
			m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].SettingChanged += OnColorSettingChanged;
			m.ColorSettings[(int)BraleTraColorSettings.Setting.Graduations].SettingChanged += OnColorSettingChanged;

			//--Create and customize histogram
			this.histogram.HorizontalAxis = xAxis;
			this.histogram.VerticalAxis = yAxis;
			this.histogram.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Components].Value;

			// This runs before the x axis is configured. It sets xAxis.Max, xVirtualAxis.Max and
			// the bars, and the vertical cursor setup below depends on the xAxis.Max it leaves.
			InitializeHarmonics ();

			// axe des X
			this.xAxis.Min = 0;
			this.xAxis.Spacing = 1;
			this.xAxis.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.xAxis.TextColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.xAxis.ScaleFormat = this.xAxis.ScaleFormat + "f";
			this.xAxis.Orientation = RaltaLia.Windows.Forms.Orientation.Down;
			this.xAxis.Header = "Frequency (f)";
			this.xAxis.ShowFirstNumber = true;
			this.xAxis.ShowLastNumber = true;
			this.xAxis.SetFirstNumberFormat (Strings.LKEY_100);
			this.labelxUnits.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;

			// The hidden axis starts at the same Min and Spacing as xAxis, so converting a mouse x
			// pixel gives the same units as the visible bars.
			this.xVirtualAxis.Min = 0;
			this.xVirtualAxis.Spacing = 1;
			this.xVirtualAxis.Orientation = RaltaLia.Windows.Forms.Orientation.Down;
			this.xVirtualAxis.DoDraw = false;

			//axe des Y
			this.yAxis.Min = 0;
			// Provisional range. OnSettingsChanged replaces Max and Spacing once ScaleSetting or ScaleType
			// changes.
			this.yAxis.Max = 1;
			this.yAxis.Spacing = 0.1F;
			this.yAxis.Name = "yAxis";
			this.yAxis.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.yAxis.TextColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.yAxis.ScaleFormat = "N1";
			this.yAxis.Orientation = RaltaLia.Windows.Forms.Orientation.Left;
			this.yAxis.Header = "Level (%)";
			this.yAxis.ShowLastNumber = true;
			this.labelyUnits.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;

			//grille
			this.graphicGrid.HorizontalDivisionNb = NBR_VERTICAL_DIVISIONS;
			this.graphicGrid.VerticalDivisionNb = 0;
			this.graphicGrid.BackgroundColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;
			this.graphicGrid.BorderColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Graduations].Value;
			this.graphicGrid.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Graduations].Value;

			//the two horizontal cursors
			this.cursorHorizontal1.Axis = yAxis;
			this.cursorHorizontal1.DrawTriangles = false;
			this.cursorHorizontal1.Orientation = LVGraphicCursor.CursorOrientation.horizontal;
			this.cursorHorizontal1.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			// The horizontal cursors start at the bottom and top of the provisional range, 0 and
			// 1. OnSettingsChanged moves them to the new Min and Max when the scale changes.
			this.cursorHorizontal1.Position = 0;
			this.cursorHorizontal1.DoDraw = false;
			this.cursorHorizontal2.Axis = yAxis;
			this.cursorHorizontal2.DrawTriangles = false;
			this.cursorHorizontal2.Orientation = LVGraphicCursor.CursorOrientation.horizontal;
			this.cursorHorizontal2.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			this.cursorHorizontal2.Position = yAxis.Max;
			this.cursorHorizontal2.DoDraw = false;
			
			//the two vertical cursors
			this.cursorVertical1.Axis = xAxis;
			this.cursorVertical1.DrawTriangles = false;
			this.cursorVertical1.Orientation = LVGraphicCursor.CursorOrientation.vertical;
			this.cursorVertical1.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			// The vertical cursors start on the first and last bar centres. For example, with 10
			// harmonics xAxis.Max is 11, so cursor 2 sits at 10.5, which is harmonic 10. All four
			// cursors start hidden until the Cursors setting selects a mode.
			this.cursorVertical1.Position = 0.5F;
			this.cursorVertical1.DoDraw = false;
			this.cursorVertical2.Axis = xAxis;
			this.cursorVertical2.DrawTriangles = false;
			this.cursorVertical2.Orientation = LVGraphicCursor.CursorOrientation.vertical;
			this.cursorVertical2.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			this.cursorVertical2.Position = xAxis.Max - 0.5F;
			this.cursorVertical2.DoDraw = false;

			//labels below GraphicPanel
			this.labelCtrlCur1.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			this.labelCtrlCur1.BackColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;
			this.labelCtrlCur2.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			this.labelCtrlCur2.BackColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;
			this.labelDataCur1.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			this.labelDataCur1.BackColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;
			this.labelDataCur2.ForeColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			this.labelDataCur2.BackColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;

			//add created elements to graphic panel
			this.graphicPanel.AddDrawableToPanel (xAxis, RaltaLia.Windows.Forms.Orientation.Down);
			this.graphicPanel.AddDrawableToPanel (xVirtualAxis, RaltaLia.Windows.Forms.Orientation.Down);
			this.graphicPanel.AddDrawableToPanel (yAxis, RaltaLia.Windows.Forms.Orientation.Left);
			this.graphicPanel.AddDrawableToPanel (this.graphicGrid, RaltaLia.Windows.Forms.Orientation.Center);
			this.graphicPanel.AddDrawableToPanel (histogram, RaltaLia.Windows.Forms.Orientation.Center);
			this.graphicPanel.AddDrawableToPanel (this.cursorHorizontal1, RaltaLia.Windows.Forms.Orientation.Center);
			this.graphicPanel.AddDrawableToPanel (this.cursorHorizontal2, RaltaLia.Windows.Forms.Orientation.Center);
			this.graphicPanel.AddDrawableToPanel (this.cursorVertical1, RaltaLia.Windows.Forms.Orientation.Center);
			this.graphicPanel.AddDrawableToPanel (this.cursorVertical2, RaltaLia.Windows.Forms.Orientation.Center);
		}

		/// <summary>
		/// Initialises Event Handlers for PropertyGrid.
		/// </summary>
		public void InitEventPropertyGrid ()
		{
			BraleTraModule m = BraleTra.GetApp ().Module;
			// Removing before adding leaves exactly one subscription on each of these two events,
			// provided there was at most one before. Removing a handler that is not attached does
			// nothing, so a first call is harmless.
			m.Settings[(int)BraleTraSettings.Setting.ScaleSetting].SettingChanged -= OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.ScaleType].SettingChanged -= OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.ScaleSetting].SettingChanged += OnSettingsChanged;
			m.Settings[(int)BraleTraSettings.Setting.ScaleType].SettingChanged += OnSettingsChanged;
		}

		/// <summary>
		/// Draws a representation of the BraleTraGraphicPanel on the specified Graphics object
		/// </summary>
		/// <param name="g"></param>
		///<param name="downScale"></param>
		public void Print (Graphics g, Size downScale)
		{
			// Switches every visible drawable to black on a white background, prints, and then
			// restores the colours. The restored colours come from the module's colour settings,
			// not from the values in use before printing.
			BraleTraModule m = BraleTra.GetApp ().Module;
      
			this.xAxis.ItemColor = Color.Black;
			this.xAxis.TextColor = Color.Black;
			this.yAxis.ItemColor = Color.Black;
			this.yAxis.TextColor = Color.Black;
			this.graphicGrid.ItemColor = Color.Black;
			this.graphicGrid.BorderColor = Color.Black;
			this.histogram.ItemColor = Color.Black;
			this.cursorHorizontal1.ItemColor = Color.Black;
			this.cursorHorizontal2.ItemColor = Color.Black;
			this.cursorVertical1.ItemColor = Color.Black;
			this.cursorVertical2.ItemColor = Color.Black;

      graphicPanel.BackColor = System.Drawing.Color.White;
			// Draws at the origin of g and passes downScale to LVGraphicPanel.Print unchanged.
			graphicPanel.Print (g, new Point(0, 0), downScale);

			// Uses the same mapping as Initialize and OnColorSettingChanged: Grid for the axes,
			// Graduations for the grid, Components for the bars, and Cursor1 and Cursor2 for each
			// cursor pair.
			this.xAxis.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.xAxis.TextColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.yAxis.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.yAxis.TextColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Grid].Value;
			this.graphicGrid.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Graduations].Value;
			this.graphicGrid.BorderColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Graduations].Value;
			this.histogram.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Components].Value;
			this.cursorHorizontal1.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			this.cursorHorizontal2.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			this.cursorVertical1.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor1].Value;
			this.cursorVertical2.ItemColor = (Color)m.ColorSettings[(int)BraleTraColorSettings.Setting.Cursor2].Value;
			graphicPanel.BackColor = (Color)m.ColorSettings[BraleTraColorSettings.Setting.Background].Value;
		}

		/// <summary>
		/// Add graphic axis label to the print object
		/// </summary>
		/// <param name="g"></param>
		/// <param name="graphSize"></param>
		public void PrintGraphicAxisLabel (System.Drawing.Graphics g, Size graphSize)
		{
			// Draws the two unit labels in black 12-point text around a graph of size graphSize.
			// The y label goes above and to the left of the origin, at (-30, -25). The x label
			// goes 75 px left of the right edge and 5 px below the bottom. The brush and font are
			// disposed here; g belongs to the caller.
			System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush (Color.Black);
			System.Drawing.Font drawFont = new System.Drawing.Font ("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			g.DrawString (TextLabelyUnits, drawFont, drawBrush, -30F, -25);
			g.DrawString (TextLabelxUnits, drawFont, drawBrush, graphSize.Width - 75, graphSize.Height + 5);
			drawBrush.Dispose ();
			drawFont.Dispose ();
		}

		/// <summary>
		/// Draws the data in a table
		/// </summary>
		/// <param name="g"></param>
		/// <param name="offset"></param>
		public void PrintData (Graphics g, Point offset)
		{
			// The layout is in pixels from offset, with rows 33 px tall and columns 30 px wide.
			// X_Space and X_Step hold the same value, as do Y_Space and Y_Step. Lines use one of
			// each pair and text uses the other, so change them together to keep text inside the
			// cells. Text sits 4 px right of and 8 px below each cell corner.
			int X_Start = offset.X;
			int Y_Start = offset.Y;
			int X_BaseTxt = offset.X + 4;
			int X_Space = 30;
			int Y_BaseTxt = offset.Y + 8;
			int Y_Space = 33;
			int X_Step = 30;
			int Y_Step = 33;
			SolidBrush drawBrush = new SolidBrush (Color.Black);
			System.Drawing.Pen drawPen = new Pen (Color.Black);
			System.Drawing.Font drawFont = new System.Drawing.Font ("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			System.Drawing.Font headerFont = new System.Drawing.Font ("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			BraleTraModule m = BraleTra.GetApp ().Module;

			// Summary lines sit 200 px right, on rows 0.5 to 3.5. The fundamental frequency is
			// printed in Hz with two decimals.
			g.DrawString (Strings.LKEY_74 + " : " + Convert.ToDouble (m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value).ToString ("N2") + " Hz", drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (0.5F * Y_Space));
			try
			{
				// The distortion value uses the default ToString format, while the fundamental
				// frequency above uses N2.
				g.DrawString (Strings.LKEY_120 + " : " + Convert.ToDouble (this.levelsPanel.DataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value).ToString () + " %", drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (1.5F * Y_Space));
				g.DrawString (Strings.LKEY_100 + " : " + Convert.ToDouble (this.levelsPanel.DataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value).ToString (), drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (2.5F * Y_Space));
			}
			catch (Exception)
			{
				g.DrawString (Strings.LKEY_120 + " : 0.0 %", drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (1.5F * Y_Space));
				g.DrawString (Strings.LKEY_100 + " : 0.0", drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (2.5F * Y_Space));
			}
			// Prints the input as text on the fourth summary row.
			g.DrawString (Strings.LKEY_40 + " : " + m.Settings[(int)BraleTraSettings.Setting.Input].Value.ToString (), drawFont, drawBrush, X_BaseTxt + 200, Y_BaseTxt + (3.5F * Y_Space));

			#region draw table
			// The table has four blocks of ten harmonics each, covering harmonics 1 to 40. Row 0
			// of the levels grid is printed above the table, not inside it.
			//draw horizontal line
			g.DrawLine (drawPen, X_Start, Y_Start + (5 * Y_Step), X_Start + (5 * X_Space), Y_Start + (5 * Y_Step));
			// The horizontal rules run at rows 5 to 16, 33 px apart. Row 5 is the top of the
			// header, and rows 6 to 16 bound the ten data rows. Each rule spans the 150 px (5 ×
			// 30) block width.
			g.DrawLine (drawPen, X_Start, Y_Start + (6 * Y_Step), X_Start + (5 * X_Space), Y_Start + (6 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (7 * Y_Step), X_Start + (5 * X_Space), Y_Start + (7 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (8 * Y_Step), X_Start + (5 * X_Space), Y_Start + (8 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (9 * Y_Step), X_Start + (5 * X_Space), Y_Start + (9 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (10 * Y_Step), X_Start + (5 * X_Space), Y_Start + (10 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (11 * Y_Step), X_Start + (5 * X_Space), Y_Start + (11 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (12 * Y_Step), X_Start + (5 * X_Space), Y_Start + (12 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (13 * Y_Step), X_Start + (5 * X_Space), Y_Start + (13 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (14 * Y_Step), X_Start + (5 * X_Space), Y_Start + (14 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (15 * Y_Step), X_Start + (5 * X_Space), Y_Start + (15 * Y_Step));
			g.DrawLine (drawPen, X_Start, Y_Start + (16 * Y_Step), X_Start + (5 * X_Space), Y_Start + (16 * Y_Step));
			//draw vertical line
			g.DrawLine (drawPen, X_Start, Y_Start + (5 * Y_Step), X_Start, Y_Start + (16 * Y_Step));
			// The verticals at 0, 2 and 5 column widths split the block into a 60 px order column
			// and a 90 px level column.
			g.DrawLine (drawPen, X_Start + (2 * X_Space), Y_Start + (5 * Y_Step), X_Start + (2 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (5 * X_Space), Y_Start + (5 * Y_Step), X_Start + (5 * X_Space), Y_Start + (16 * Y_Step));
			// The same grid repeats for the second, third and fourth blocks. Each block starts six
			// column widths after the previous one, so the blocks start at 180, 360 and 540 px
			// from X_Start and leave a 30 px gap between them.
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (5 * Y_Step), X_Start + (11 * X_Space), Y_Start + (5 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (6 * Y_Step), X_Start + (11 * X_Space), Y_Start + (6 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (7 * Y_Step), X_Start + (11 * X_Space), Y_Start + (7 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (8 * Y_Step), X_Start + (11 * X_Space), Y_Start + (8 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (9 * Y_Step), X_Start + (11 * X_Space), Y_Start + (9 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (10 * Y_Step), X_Start + (11 * X_Space), Y_Start + (10 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (11 * Y_Step), X_Start + (11 * X_Space), Y_Start + (11 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (12 * Y_Step), X_Start + (11 * X_Space), Y_Start + (12 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (13 * Y_Step), X_Start + (11 * X_Space), Y_Start + (13 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (14 * Y_Step), X_Start + (11 * X_Space), Y_Start + (14 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (15 * Y_Step), X_Start + (11 * X_Space), Y_Start + (15 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (16 * Y_Step), X_Start + (11 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (6 * X_Space), Y_Start + (5 * Y_Step), X_Start + (6 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (8 * X_Space), Y_Start + (5 * Y_Step), X_Start + (8 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (11 * X_Space), Y_Start + (5 * Y_Step), X_Start + (11 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (5 * Y_Step), X_Start + (17 * X_Space), Y_Start + (5 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (6 * Y_Step), X_Start + (17 * X_Space), Y_Start + (6 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (7 * Y_Step), X_Start + (17 * X_Space), Y_Start + (7 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (8 * Y_Step), X_Start + (17 * X_Space), Y_Start + (8 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (9 * Y_Step), X_Start + (17 * X_Space), Y_Start + (9 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (10 * Y_Step), X_Start + (17 * X_Space), Y_Start + (10 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (11 * Y_Step), X_Start + (17 * X_Space), Y_Start + (11 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (12 * Y_Step), X_Start + (17 * X_Space), Y_Start + (12 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (13 * Y_Step), X_Start + (17 * X_Space), Y_Start + (13 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (14 * Y_Step), X_Start + (17 * X_Space), Y_Start + (14 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (15 * Y_Step), X_Start + (17 * X_Space), Y_Start + (15 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (16 * Y_Step), X_Start + (17 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (12 * X_Space), Y_Start + (5 * Y_Step), X_Start + (12 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (14 * X_Space), Y_Start + (5 * Y_Step), X_Start + (14 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (17 * X_Space), Y_Start + (5 * Y_Step), X_Start + (17 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (5 * Y_Step), X_Start + (23 * X_Space), Y_Start + (5 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (6 * Y_Step), X_Start + (23 * X_Space), Y_Start + (6 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (7 * Y_Step), X_Start + (23 * X_Space), Y_Start + (7 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (8 * Y_Step), X_Start + (23 * X_Space), Y_Start + (8 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (9 * Y_Step), X_Start + (23 * X_Space), Y_Start + (9 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (10 * Y_Step), X_Start + (23 * X_Space), Y_Start + (10 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (11 * Y_Step), X_Start + (23 * X_Space), Y_Start + (11 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (12 * Y_Step), X_Start + (23 * X_Space), Y_Start + (12 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (13 * Y_Step), X_Start + (23 * X_Space), Y_Start + (13 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (14 * Y_Step), X_Start + (23 * X_Space), Y_Start + (14 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (15 * Y_Step), X_Start + (23 * X_Space), Y_Start + (15 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (16 * Y_Step), X_Start + (23 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (18 * X_Space), Y_Start + (5 * Y_Step), X_Start + (18 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (20 * X_Space), Y_Start + (5 * Y_Step), X_Start + (20 * X_Space), Y_Start + (16 * Y_Step));
			g.DrawLine (drawPen, X_Start + (23 * X_Space), Y_Start + (5 * Y_Step), X_Start + (23 * X_Space), Y_Start + (16 * Y_Step));

			//print header
			g.DrawString (Strings.LKEY_132, headerFont, drawBrush, X_BaseTxt, Y_BaseTxt + (5 * Y_Space));
			// Each block's bold header puts Strings.LKEY_132 over the order column and the y unit
			// label text over the level column, all on row 5.
			g.DrawString (TextLabelyUnits, headerFont, drawBrush, X_BaseTxt + (2 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (Strings.LKEY_132, headerFont, drawBrush, X_BaseTxt + (6 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (TextLabelyUnits, headerFont, drawBrush, X_BaseTxt + (8 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (Strings.LKEY_132, headerFont, drawBrush, X_BaseTxt + (12 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (TextLabelyUnits, headerFont, drawBrush, X_BaseTxt + (14 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (Strings.LKEY_132, headerFont, drawBrush, X_BaseTxt + (18 * X_Step), Y_BaseTxt + (5 * Y_Space));
			g.DrawString (TextLabelyUnits, headerFont, drawBrush, X_BaseTxt + (20 * X_Step), Y_BaseTxt + (5 * Y_Space));

			//print data
			for (int i = 1; i <= 10; i++)
			{
				// Harmonic i goes on row i + 5, so orders 1 to 10 fill rows 6 to 15 under the
				// header. The first column shows the order followed by " f".
				g.DrawString (i.ToString () + " f", drawFont, drawBrush, X_BaseTxt, Y_BaseTxt + ((i + 5) * Y_Space));
				try
				{
					// Grid row i is read directly, so the table expects row i to hold harmonic i.
					// When the grid has fewer rows, Rows[i] throws and the catch leaves the level
					// cell blank.
					g.DrawString (Convert.ToDouble (this.levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value).ToString (), drawFont, drawBrush, X_BaseTxt + (2 * X_Step), Y_BaseTxt + ((i + 5) * Y_Space));
				}
				catch (Exception)
				{
					g.DrawString ("", drawFont, drawBrush, X_BaseTxt + (2 * X_Step), Y_BaseTxt + ((i + 5) * Y_Space));
				}
			}
			// Orders 11 to 20 fill the second block, and subtracting 10 puts them back on rows 6
			// to 15. For example, harmonic 13 lands on row 8, at Y_BaseTxt + 264.
			for (int i = 11; i <= 20; i++)
			{
				g.DrawString (i.ToString () + " f", drawFont, drawBrush, X_BaseTxt + (6 * X_Step), Y_BaseTxt + ((i - 10 + 5) * Y_Space));
				try
				{
					g.DrawString (Convert.ToDouble (this.levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value).ToString (), drawFont, drawBrush, X_BaseTxt + (8 * X_Step), Y_BaseTxt + ((i - 10 + 5) * Y_Space));
				}
				catch (Exception)
				{
					g.DrawString ("", drawFont, drawBrush, X_BaseTxt + (8 * X_Step), Y_BaseTxt + ((i - 10 + 5) * Y_Space));
				}
			}
			// The third block holds orders 21 to 30, starting at column 12 (360 px).
			for (int i = 21; i <= 30; i++)
			{
				g.DrawString (i.ToString () + " f", drawFont, drawBrush, X_BaseTxt + (12 * X_Step), Y_BaseTxt + ((i - 20 + 5) * Y_Space));
				try
				{
					g.DrawString (Convert.ToDouble (this.levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value).ToString (), drawFont, drawBrush, X_BaseTxt + (14 * X_Step), Y_BaseTxt + ((i - 20 + 5) * Y_Space));
				}
				catch (Exception)
				{
					g.DrawString ("", drawFont, drawBrush, X_BaseTxt + (14 * X_Step), Y_BaseTxt + ((i - 20 + 5) * Y_Space));
				}
			}
			// The fourth block holds orders 31 to 40, starting at column 18 (540 px). No order
			// above 40 is printed, whatever the Harmonics setting.
			for (int i = 31; i <= 40; i++)
			{
				g.DrawString (i.ToString () + " f", drawFont, drawBrush, X_BaseTxt + (18 * X_Step), Y_BaseTxt + ((i - 30 + 5) * Y_Space));
				try
				{
					g.DrawString (Convert.ToDouble (this.levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value).ToString (), drawFont, drawBrush, X_BaseTxt + (20 * X_Step), Y_BaseTxt + ((i - 30 + 5) * Y_Space));
				}
				catch (Exception)
				{
					g.DrawString ("", drawFont, drawBrush, X_BaseTxt + (20 * X_Step), Y_BaseTxt + ((i - 30 + 5) * Y_Space));
				}
			}
			#endregion

			// The pen, the brush and both fonts are created on each call and disposed here.
			drawPen.Dispose ();
			drawBrush.Dispose ();
			drawFont.Dispose ();
			headerFont.Dispose ();
		}

		/// <summary>
		/// Call this method when all new samples were acquired and should be
		/// process next. Eg update the graphic.
		/// </summary>
		public void UpdateData ()
		{
			Single lvl = 0;
			LVModule m = BraleTra.GetApp ().Module;
			IFactory f = m.AcqFactory;
			// The controller instance is chosen by module9063Index and is used only for the
			// automatic fundamental frequency below.
			IEmsDaiController daiController = (IEmsDaiController)f.GetMultiInstanceOf (typeof (IEmsDaiController),
				module9063Index);

			// Grid row i feeds bar i, so the grid needs at least as many rows as there are bars,
			// otherwise Rows[i] throws out of this method. RowCount > 0 only covers an empty grid,
			// in which case every bar keeps its current value.
			for (int i = 0; i < histogram.GetBarQty (); i++)
			{
				if (levelsPanel.DataGridViewLevels.RowCount > 0)
				{
					lvl = (Single)Convert.ToDouble (levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value);
					// Clamps to the y range. For example, with Max 5 a level of 7.2 is drawn as 5,
					// and a negative level is drawn at 0.
					if (lvl > yAxis.Max)
					{
						lvl = yAxis.Max;
					}
					else if (lvl < yAxis.Min)
					{
						lvl = yAxis.Min;
					}
					histogram.GetBar (i).Value = lvl;
				}
			}
			// Repaints the new bars before asking the controller for the fundamental frequency.
			this.Refresh ();
			// In Automatic mode the measured fundamental is written into FundFreqValue.
			// RefreshLabel multiplies that value by the harmonic order for the frequency readouts.
			// In other modes this method leaves the setting as it is.
			if ((BraleTraSettings.FundFreqType)m.Settings[(int)BraleTraSettings.Setting.FundFreqType].Value ==
				BraleTraSettings.FundFreqType.Automatic)
			{
				m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value = daiController.GetFundamentalFreq ();
			}
			RefreshLabel ();
		}

		/// <summary>
		/// Fills the bars from a flat buffer holding three blocks of 43 values. The scale picks the
		/// block: PercentDC reads from offset 43, Percent1F from offset 86, and any other scale from
		/// offset 0. For example, bar 2 under Percent1F reads data[88].
		/// </summary>
		public void UpdateData (float[] data)
		{
			Single lvl = 0;
			LVModule m = BraleTra.GetApp ().Module;
			IFactory f = m.AcqFactory;
			IEmsDaiController daiController = (IEmsDaiController)f.GetMultiInstanceOf (typeof (IEmsDaiController),
				module9063Index);
			BraleTraSettings s = (BraleTraSettings)m.Settings;
			// The input is read once per call. The scale type is read again for every bar inside
			// the switch.
			BraleTraSettings.Input input = (BraleTraSettings.Input)s[BraleTraSettings.Setting.Input].Value;
			for (int i = 0; i < histogram.GetBarQty (); i++)
			{
				// E1–E4 read the scale as ScaleTypeE and I1–I4 as ScaleTypeI. Both map PercentDC
				// to offset 43, Percent1F to offset 86 and any other scale to offset 0. An input
				// that matches no case, such as None, leaves lvl at 0 for every bar.
				switch (input)
				{
					case BraleTraSettings.Input.E1:
					case BraleTraSettings.Input.E2:
					case BraleTraSettings.Input.E3:
					case BraleTraSettings.Input.E4:
						BraleTraSettings.ScaleTypeE scaleE = (BraleTraSettings.ScaleTypeE)s[(int)BraleTraSettings.Setting.ScaleType].Value;
						if (scaleE == BraleTraSettings.ScaleTypeE.PercentDC)
						{
							lvl = data[i + 43];
						}
						else if (scaleE == BraleTraSettings.ScaleTypeE.Percent1F)
						{
							lvl = data[i + 86];
						}
						else
						{
							lvl = data[i];
						}
						break;
					case BraleTraSettings.Input.I1:
					case BraleTraSettings.Input.I2:
					case BraleTraSettings.Input.I3:
					case BraleTraSettings.Input.I4:
						BraleTraSettings.ScaleTypeI scaleI = (BraleTraSettings.ScaleTypeI)s[(int)BraleTraSettings.Setting.ScaleType].Value;
						if (scaleI == BraleTraSettings.ScaleTypeI.PercentDC)
						{
							lvl = data[i + 43];
						}
						else if (scaleI == BraleTraSettings.ScaleTypeI.Percent1F)
						{
							lvl = data[i + 86];
						}
						else
						{
							lvl = data[i];
						}
						break;
					case BraleTraSettings.Input.AI1:
					case BraleTraSettings.Input.AI2:
					case BraleTraSettings.Input.AI3:
					case BraleTraSettings.Input.AI4:
					case BraleTraSettings.Input.AI5:
					case BraleTraSettings.Input.AI6:
					case BraleTraSettings.Input.AI7:
					case BraleTraSettings.Input.AI8:
						// input - AI1 gives index 0 to 7 in aiTypes.
						if (aiTypes[input - BraleTraSettings.Input.AI1] == 0)
						{
							// Type 0 reads the setting as ScaleTypeE, the same way as the E
							// inputs.
							BraleTraSettings.ScaleTypeE aiscaleE = (BraleTraSettings.ScaleTypeE)s[(int)BraleTraSettings.Setting.ScaleType].Value;
							if (aiscaleE == BraleTraSettings.ScaleTypeE.PercentDC)
							{
								lvl = data[i + 43];
							}
							else if (aiscaleE == BraleTraSettings.ScaleTypeE.Percent1F)
							{
								lvl = data[i + 86];
							}
							else
							{
								lvl = data[i];
							}
						}
						else if (aiTypes[input - BraleTraSettings.Input.AI1] == 1)
						{
							// Type 1 reads the setting as ScaleTypeI. An aiTypes entry other than
							// 0 or 1 takes neither branch, so the bar repeats lvl from the
							// previous bar, or 0 for bar 0.
							BraleTraSettings.ScaleTypeI aiscaleI = (BraleTraSettings.ScaleTypeI)s[(int)BraleTraSettings.Setting.ScaleType].Value;
							if (aiscaleI == BraleTraSettings.ScaleTypeI.PercentDC)
							{
								lvl = data[i + 43];
							}
							else if (aiscaleI == BraleTraSettings.ScaleTypeI.Percent1F)
							{
								lvl = data[i + 86];
							}
							else
							{
								lvl = data[i];
							}
						}
						break;
				}
				// Clamping keeps every bar inside the y range set from ScaleSetting.
				if (lvl > yAxis.Max)
				{
					lvl = yAxis.Max;
				}
				else if (lvl < yAxis.Min)
				{
					lvl = yAxis.Min;
				}

				// Bar values come only from data; this overload does not read the levels grid.
				histogram.GetBar (i).Value = lvl;
			}
			Refresh ();
			if ((BraleTraSettings.FundFreqType)m.Settings[(int)BraleTraSettings.Setting.FundFreqType].Value ==
				BraleTraSettings.FundFreqType.Automatic)
			{
				// Same automatic fundamental update as in UpdateData().
				m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value = daiController.GetFundamentalFreq ();
			}
			RefreshLabel ();
		}

		/// <summary>
		/// gets the units, either %, V or A
		/// </summary>
		/// <returns></returns>
		public string GetUnits ()
		{
			BraleTraModule m = BraleTra.GetApp ().Module;
			// The type of the scale type value tells whether the current input uses voltage or
			// current scales.
			if (m.Settings[(int)BraleTraSettings.Setting.ScaleType].Value.GetType () == typeof (BraleTraSettings.ScaleTypeE))
			{
				// For the percent scales this returns the literal "%", and for V or A it returns
				// the translated strings LKEY_43 and LKEY_58.
				if ((BraleTraSettings.ScaleTypeE)m.Settings[(int)BraleTraSettings.Setting.ScaleType].Value == BraleTraSettings.ScaleTypeE.V)
					return Strings.LKEY_43;
				else
					return "%";
			}
			else
			{
				if ((BraleTraSettings.ScaleTypeI)m.Settings[(int)BraleTraSettings.Setting.ScaleType].Value == BraleTraSettings.ScaleTypeI.A)
					return Strings.LKEY_58;
				else
					return "%";
			}
		}

		/// <summary>
		/// Notify the GraphicPanel when there has been AI types change
		/// </summary>
		/// <param name="types">the new ai types </param>
		public void AIChanged (int[] types)
		{
			// Stores a reference to the caller's array, not a copy, so later edits to it change
			// how UpdateData(float[]) reads AI inputs. OnSettingsChanged picks up the new types
			// for labels and units only at the next ScaleSetting or ScaleType change.
			aiTypes = types;
		}

		/// <summary>
		/// Gets the ai types of the graphic panel
		/// </summary>
		public int[] AITypes
		{
			// Returns the stored array itself, so writes through it change the panel's state.
			get { return aiTypes; }
		}

		/// <summary>
		/// sets the 9063 index
		/// </summary>
		/// <param name="index"></param>
		public void SetModule9063Index (int index)
		{
			// Takes effect the next time either UpdateData overload fetches the controller.
			module9063Index = index;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Handle change of different settings comming from the PropertyGrid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnSettingsChanged (object sender, EventArgs e)
		{
			// sender must be an LVSetting, and its Id selects the case. Every case, including the
			// default, ends by refreshing the readouts, the graph and the settings panel grid.
			BraleTraModule module = BraleTra.GetApp ().Module;
			// Requires the module form to be a BraleTraModuleForm. The panel fetched here is used
			// only for the final RefreshGrid call.
			BraleTraSettingsPanel panel = ((BraleTraModuleForm)module.ModuleForm).HarmonicSettingsPanel;
			System.Type resType = typeof (Strings);
			switch (((LVSetting)sender).Id)
			{
				case (int)BraleTraSettings.Setting.Harmonics:
					// Rebuilds the bars for the new count, which also moves both vertical cursors
					// to the end bars, and then copies the grid values in without clamping. When a
					// row is absent or its cell does not convert, the try fails for that bar,
					// which stays at 0.
					InitializeHarmonics ();
					for (int i = 0; i <= nbHarmonics; i++)
					{
						try
						{
							histogram.GetBar (i).Value = (float)Convert.ToDouble (levelsPanel.DataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value);
						}
						catch (Exception)
						{
						}
					}
					break;

				case (int)BraleTraSettings.Setting.Cursors:
					// The four step buttons are enabled unless the setting equals the Off member.
					// The same value is then compared with the Cursors enum to choose which cursor
					// pair to draw.
					this.cur1BackButton.Enabled = !((OnOffEnumFullText)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == OnOffEnumFullText.Off);
					this.cur1ForwButton.Enabled = !((OnOffEnumFullText)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == OnOffEnumFullText.Off);
					this.cur2BackButton.Enabled = !((OnOffEnumFullText)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == OnOffEnumFullText.Off);
					this.cur2ForwButton.Enabled = !((OnOffEnumFullText)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == OnOffEnumFullText.Off);
					// Horizontal mode shows only the two level cursors, Vertical mode only the two
					// bar cursors, and any other value hides all four.
					if ((BraleTraSettings.Cursors)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == BraleTraSettings.Cursors.Horizontal)
					{
						this.cursorHorizontal1.DoDraw = true;
						this.cursorHorizontal2.DoDraw = true;
						this.cursorVertical1.DoDraw = false;
						this.cursorVertical2.DoDraw = false;
					}
					else if ((BraleTraSettings.Cursors)module.Settings[(int)BraleTraSettings.Setting.Cursors].Value == BraleTraSettings.Cursors.Vertical)
					{
						this.cursorHorizontal1.DoDraw = false;
						this.cursorHorizontal2.DoDraw = false;
						this.cursorVertical1.DoDraw = true;
						this.cursorVertical2.DoDraw = true;
					}
					else //Off
					{
						this.cursorHorizontal1.DoDraw = false;
                        this.cursorHorizontal2.DoDraw = false;
						this.cursorVertical1.DoDraw = false;
						this.cursorVertical2.DoDraw = false;
					}
					break;

				case (int)BraleTraSettings.Setting.ScaleSetting:
				case (int)BraleTraSettings.Setting.ScaleType:
					// The axis is split into ten divisions. Scale values are ten times the axis max,
					// so a ScaleSetting of 50 gives a Max of 5 and a spacing of 0.5; one decimal is
					// shown because the spacing is below 1.
					yAxis.Spacing = (Int32)module.Settings[(int)BraleTraSettings.Setting.ScaleSetting].Value / 100F;
					yAxis.Max = 10 * yAxis.Spacing;
					if (yAxis.Spacing < 1)
					{
						yAxis.ScaleFormat = "N1";
					}
					else
					{
						yAxis.ScaleFormat = "N0";
					}

					//set Y axis max labels and units depending on the input in IM
					if ((Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value >= (int)BraleTraSettings.Input.E1 &&
						(Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value <= (int)BraleTraSettings.Input.E4)
					{
						// The Input tests compare the raw value, so they depend on E1–E4, I1–I4
						// and AI1–AI8 each being consecutive members of the Input enum. For
						// voltage inputs, any scale other than V counts as percent, and LKEY_125
						// goes to both the unit label and TextLabelLevel.
						if ((BraleTraSettings.ScaleTypeE)module.Settings[(int)BraleTraSettings.Setting.ScaleType].Value != BraleTraSettings.ScaleTypeE.V)
						{
							LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_125", "Text", null);
							LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_125", "TextLabelLevel", null);
							units = "%";
						}
						else
						{
							LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_128", "Text", null);
							LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_128", "TextLabelLevel", null);
							units = "V";
						}
						// SetHistogram(false) keeps the bars and only attaches both axes again.
						SetHistogram (false);
					}
					if ((Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value >= (int)BraleTraSettings.Input.I1 &&
						(Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value <= (int)BraleTraSettings.Input.I4)
					{
						// For current inputs, any scale other than A counts as percent.
						if ((BraleTraSettings.ScaleTypeI)module.Settings[(int)BraleTraSettings.Setting.ScaleType].Value != BraleTraSettings.ScaleTypeI.A)
						{
							LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_125", "Text", null);
							LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_125", "TextLabelLevel", null);
							units = "%";
						}
						else
						{
							LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_129", "Text", null);
							LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_129", "TextLabelLevel", null);
							units = "A";

							// The ampere scale is ten times finer. For example, a ScaleSetting of 50
							// gives a spacing of 0.05, a Max of 0.5, and two decimals.
							yAxis.Spacing /= 10;
							yAxis.Max = 10 * yAxis.Spacing;
							// For example, a ScaleSetting of 200 gives a spacing of 2, or 0.2
							// after the division by ten, which is not below 0.1, so one decimal is
							// shown.
							if (yAxis.Spacing < 0.1F)
							{
								yAxis.ScaleFormat = "N2";
							}
							else
							{
								yAxis.ScaleFormat = "N1";
							}
						}
						SetHistogram (false);
					}
					if ((Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value >= (int)BraleTraSettings.Input.AI1 &&
						(Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value <= (int)BraleTraSettings.Input.AI8)
					{
						// The raw Input value minus AI1 indexes aiTypes, so AI1 gives 0 and AI8
						// gives 7.
						int aioIndex = (Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value;
						if (aiTypes[aioIndex - (int)BraleTraSettings.Input.AI1] == 0)
						{
							// Type 0 follows the voltage rules and type 1 the current rules. In
							// the ampere case here the spacing computed above is kept; unlike
							// I1–I4, it is not divided by ten. An entry other than 0 or 1 leaves
							// the labels and units unchanged.
							if ((BraleTraSettings.ScaleTypeE)module.Settings[(int)BraleTraSettings.Setting.ScaleType].Value != BraleTraSettings.ScaleTypeE.V)
							{
								LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_125", "Text", null);
								LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_125", "TextLabelLevel", null);
								units = "%";
							}
							else
							{
								LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_128", "Text", null);
								LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_128", "TextLabelLevel", null);
								units = "V";
							}
						}
						else if (aiTypes[aioIndex - (int)BraleTraSettings.Input.AI1] == 1)
						{
							if ((BraleTraSettings.ScaleTypeI)module.Settings[(int)BraleTraSettings.Setting.ScaleType].Value != BraleTraSettings.ScaleTypeI.A)
							{
								LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_125", "Text", null);
								LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_125", "TextLabelLevel", null);
								units = "%";
							}
							else
							{
								LVThreadSafe.SetPropertyFromResKey (labelyUnits, resType, "LKEY_129", "Text", null);
								LVThreadSafe.SetPropertyFromResKey (this, resType, "LKEY_129", "TextLabelLevel", null);
								units = "A";
							}
						}
						SetHistogram (false);
					}
					// Input None clears all bars, which leaves the histogram empty until the
					// harmonics are rebuilt.
					if ((Int32)module.Settings[(int)BraleTraSettings.Setting.Input].Value == (int)BraleTraSettings.Input.None)
					{
						SetHistogram (true);
					}
					// The horizontal cursors move to the ends of the new range, 0 and the new Max.
					cursorHorizontal1.Position = yAxis.Min;
					cursorHorizontal2.Position = yAxis.Max;
					try
					{
						// Rereads the grid so the bars are clamped to the new range. Any
						// exception, for example from a grid shorter than the bar list, is
						// ignored, and bars before the failing row keep their new values.
						UpdateData ();
					}
					catch (Exception)
					{
					}
					break;

				// An Input change alone only refreshes the labels and the display. The units are
				// recomputed only when ScaleSetting or ScaleType changes.
				case (int)BraleTraSettings.Setting.Input:
				default:
					break;
			}
			RefreshLabel ();
			graphicPanel.Refresh ();
			panel.RefreshGrid ();
		}

		/// <summary>
		/// Builds the fixed-pixel layout for a 677 × 476 client area. The graph is anchored to all
		/// four edges, and the readout labels and buttons to the bottom edge, so they follow the
		/// window when it is resized.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			this.graphicPanel = new RaltaLia.Windows.Forms.LVGraphicPanel ();
			this.labelFrequency = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelHarmonic = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelLevel = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelDataCur1 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelDataCur2 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelHarmonicCur1 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelFrequencyCur1 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelLevelCur1 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelHarmonicCur2 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelFrequencyCur2 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelLevelCur2 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelCtrlCur1 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelCtrlCur2 = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelxUnits = new RaltaLia.Windows.Forms.LVLabel ();
			this.labelyUnits = new RaltaLia.Windows.Forms.LVLabel ();
			this.languageProvider = new LVLanguagePropertyProvider (this.components);
			this.cur2ForwButton = new LVButton ();
			this.cur2BackButton = new LVButton ();
			this.cur1ForwButton = new LVButton ();
			this.cur1BackButton = new LVButton ();
			this.SuspendLayout ();
			// 
			// graphicPanel
			// 
			this.graphicPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) |
					System.Windows.Forms.AnchorStyles.Left) |
					System.Windows.Forms.AnchorStyles.Right));
			this.graphicPanel.BackColor = System.Drawing.Color.Black;
			this.graphicPanel.EastPanelcolor = System.Drawing.SystemColors.Control;
			// Only the south (20 px) and west (30 px) border regions get a width; the north and
			// east regions are 0.
			this.graphicPanel.EastPanelWidth = 0;
			this.graphicPanel.Location = new System.Drawing.Point (2, 24);
			this.graphicPanel.MainPanelcolor = System.Drawing.Color.Black;
			this.graphicPanel.Name = "graphicPanel";
			this.graphicPanel.NorthPanelcolor = System.Drawing.SystemColors.Control;
			this.graphicPanel.NorthPanelWidth = 0;
			this.graphicPanel.ScalePanel = 1;
			this.graphicPanel.ScrollablePanel = false;
			this.graphicPanel.SelectableCurve = false;
			this.graphicPanel.Size = new System.Drawing.Size (663, 328);
			this.graphicPanel.SouthPanelcolor = System.Drawing.Color.Black;
			this.graphicPanel.SouthPanelWidth = 20;
			this.graphicPanel.TabIndex = 0;
			this.graphicPanel.WestPanelcolor = System.Drawing.Color.Black;
			this.graphicPanel.WestPanelWidth = 30;
			// These mouse events on objects in the centre region drive cursor selection, dragging
			// and release.
			this.graphicPanel.CenterPanelObjMouseUp += new RaltaLia.Windows.Forms.ObjectMouseUp (this.OnCenterPanelObjMouseUp);
			this.graphicPanel.Load += new System.EventHandler (this.graphicPanel_Load);
			this.graphicPanel.CenterPanelObjMove += new RaltaLia.Windows.Forms.ObjectMove (this.OnCenterPanelObjMove);
			this.graphicPanel.CenterPanelObjMouseDown += new RaltaLia.Windows.Forms.ObjectClick (this.OnCenterPanelObjMouseDown);
			// 
			// labelFrequency
			// 
			this.labelFrequency.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelFrequency.BackColor = System.Drawing.Color.Black;
			this.labelFrequency.ForeColor = System.Drawing.Color.White;
			this.labelFrequency.Location = new System.Drawing.Point (355, 440);
			this.labelFrequency.Name = "labelFrequency";
			this.labelFrequency.Size = new System.Drawing.Size (95, 17);
			this.labelFrequency.TabIndex = 1;
			this.labelFrequency.Text = "Frequency (Hz)";
			this.labelFrequency.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelHarmonic
			// 
			this.labelHarmonic.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHarmonic.BackColor = System.Drawing.Color.Black;
			this.labelHarmonic.ForeColor = System.Drawing.Color.White;
			this.labelHarmonic.Location = new System.Drawing.Point (370, 420);
			this.labelHarmonic.Name = "labelHarmonic";
			this.labelHarmonic.Size = new System.Drawing.Size (80, 17);
			this.labelHarmonic.TabIndex = 0;
			this.labelHarmonic.Text = "Harmonic (f)";
			this.labelHarmonic.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelLevel
			// 
			this.labelLevel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLevel.BackColor = System.Drawing.Color.Black;
			this.labelLevel.ForeColor = System.Drawing.Color.White;
			this.labelLevel.Location = new System.Drawing.Point (370, 460);
			this.labelLevel.Name = "labelLevel";
			this.labelLevel.Size = new System.Drawing.Size (80, 17);
			this.labelLevel.TabIndex = 2;
			this.labelLevel.Text = "Level (%)";
			this.labelLevel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDataCur1
			// 
			this.labelDataCur1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDataCur1.BackColor = System.Drawing.Color.Black;
			this.labelDataCur1.ForeColor = System.Drawing.Color.White;
			this.labelDataCur1.Location = new System.Drawing.Point (465, 400);
			this.labelDataCur1.Name = "labelDataCur1";
			this.labelDataCur1.Size = new System.Drawing.Size (45, 17);
			this.labelDataCur1.TabIndex = 3;
			this.labelDataCur1.Text = "Cur 1";
			this.labelDataCur1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelDataCur2
			// 
			this.labelDataCur2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDataCur2.BackColor = System.Drawing.Color.Black;
			this.labelDataCur2.ForeColor = System.Drawing.Color.White;
			this.labelDataCur2.Location = new System.Drawing.Point (525, 400);
			this.labelDataCur2.Name = "labelDataCur2";
			this.labelDataCur2.Size = new System.Drawing.Size (45, 17);
			this.labelDataCur2.TabIndex = 4;
			this.labelDataCur2.Text = "Cur 2";
			this.labelDataCur2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelHarmonicCur1
			// 
			this.labelHarmonicCur1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHarmonicCur1.BackColor = System.Drawing.Color.Black;
			this.labelHarmonicCur1.ForeColor = System.Drawing.Color.White;
			this.labelHarmonicCur1.Location = new System.Drawing.Point (465, 420);
			this.labelHarmonicCur1.Name = "labelHarmonicCur1";
			this.labelHarmonicCur1.Size = new System.Drawing.Size (45, 17);
			this.labelHarmonicCur1.TabIndex = 5;
			this.labelHarmonicCur1.Text = ".";
			this.labelHarmonicCur1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelFrequencyCur1
			// 
			this.labelFrequencyCur1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelFrequencyCur1.BackColor = System.Drawing.Color.Black;
			this.labelFrequencyCur1.ForeColor = System.Drawing.Color.White;
			this.labelFrequencyCur1.Location = new System.Drawing.Point (465, 440);
			this.labelFrequencyCur1.Name = "labelFrequencyCur1";
			this.labelFrequencyCur1.Size = new System.Drawing.Size (45, 17);
			this.labelFrequencyCur1.TabIndex = 6;
			this.labelFrequencyCur1.Text = ".";
			this.labelFrequencyCur1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLevelCur1
			// 
			this.labelLevelCur1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLevelCur1.BackColor = System.Drawing.Color.Black;
			this.labelLevelCur1.ForeColor = System.Drawing.Color.White;
			this.labelLevelCur1.Location = new System.Drawing.Point (465, 460);
			this.labelLevelCur1.Name = "labelLevelCur1";
			this.labelLevelCur1.Size = new System.Drawing.Size (45, 17);
			this.labelLevelCur1.TabIndex = 7;
			this.labelLevelCur1.Text = ".";
			this.labelLevelCur1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelHarmonicCur2
			// 
			this.labelHarmonicCur2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHarmonicCur2.BackColor = System.Drawing.Color.Black;
			this.labelHarmonicCur2.ForeColor = System.Drawing.Color.White;
			this.labelHarmonicCur2.Location = new System.Drawing.Point (525, 420);
			this.labelHarmonicCur2.Name = "labelHarmonicCur2";
			this.labelHarmonicCur2.Size = new System.Drawing.Size (45, 17);
			this.labelHarmonicCur2.TabIndex = 8;
			this.labelHarmonicCur2.Text = ".";
			this.labelHarmonicCur2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelFrequencyCur2
			// 
			this.labelFrequencyCur2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelFrequencyCur2.BackColor = System.Drawing.Color.Black;
			this.labelFrequencyCur2.ForeColor = System.Drawing.Color.White;
			this.labelFrequencyCur2.Location = new System.Drawing.Point (525, 440);
			this.labelFrequencyCur2.Name = "labelFrequencyCur2";
			this.labelFrequencyCur2.Size = new System.Drawing.Size (45, 17);
			this.labelFrequencyCur2.TabIndex = 9;
			this.labelFrequencyCur2.Text = ".";
			this.labelFrequencyCur2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLevelCur2
			// 
			this.labelLevelCur2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLevelCur2.BackColor = System.Drawing.Color.Black;
			this.labelLevelCur2.ForeColor = System.Drawing.Color.White;
			this.labelLevelCur2.Location = new System.Drawing.Point (525, 460);
			this.labelLevelCur2.Name = "labelLevelCur2";
			this.labelLevelCur2.Size = new System.Drawing.Size (45, 17);
			this.labelLevelCur2.TabIndex = 10;
			this.labelLevelCur2.Text = ".";
			this.labelLevelCur2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelCtrlCur1
			// 
			this.labelCtrlCur1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelCtrlCur1.BackColor = System.Drawing.Color.Black;
			this.labelCtrlCur1.ForeColor = System.Drawing.Color.Red;
			this.labelCtrlCur1.Location = new System.Drawing.Point (40, 422);
			this.labelCtrlCur1.Name = "labelCtrlCur1";
			this.labelCtrlCur1.Size = new System.Drawing.Size (35, 17);
			this.labelCtrlCur1.TabIndex = 11;
			this.labelCtrlCur1.Text = "Cur 1";
			this.labelCtrlCur1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelCtrlCur2
			// 
			this.labelCtrlCur2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelCtrlCur2.BackColor = System.Drawing.Color.Black;
			this.labelCtrlCur2.ForeColor = System.Drawing.Color.Blue;
			this.labelCtrlCur2.Location = new System.Drawing.Point (40, 447);
			this.labelCtrlCur2.Name = "labelCtrlCur2";
			this.labelCtrlCur2.Size = new System.Drawing.Size (35, 17);
			this.labelCtrlCur2.TabIndex = 12;
			this.labelCtrlCur2.Text = "Cur 2";
			this.labelCtrlCur2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelxUnits
			// 
			this.labelxUnits.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelxUnits.BackColor = System.Drawing.Color.Black;
			this.labelxUnits.ForeColor = System.Drawing.Color.White;
			this.labelxUnits.Location = new System.Drawing.Point (595, 360);
			this.labelxUnits.Name = "labelxUnits";
			this.labelxUnits.Size = new System.Drawing.Size (80, 17);
			this.labelxUnits.TabIndex = 13;
			this.labelxUnits.Text = "Frequency (f)";
			// 
			// labelyUnits
			// 
			this.labelyUnits.BackColor = System.Drawing.Color.Black;
			this.labelyUnits.ForeColor = System.Drawing.Color.White;
			this.labelyUnits.Location = new System.Drawing.Point (0, 5);
			this.labelyUnits.Name = "labelyUnits";
			this.labelyUnits.Size = new System.Drawing.Size (55, 17);
			this.labelyUnits.TabIndex = 14;
			this.labelyUnits.Text = "Level (%)";
			// 
			// cur2ForwButton
			// 
			this.cur2ForwButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			// Each step button starts disabled. The Cursors case of OnSettingsChanged enables them
			// unless cursors are Off.
			this.cur2ForwButton.Enabled = false;
			this.cur2ForwButton.Image = global::RaltaLia.Instruments.BraleTra.Properties.Resources.CursCtrlForw;
			this.cur2ForwButton.Location = new System.Drawing.Point (106, 442);
			this.cur2ForwButton.Name = "cur2ForwButton";
			this.cur2ForwButton.Size = new System.Drawing.Size (22, 22);
			this.cur2ForwButton.TabIndex = 19;
			this.cur2ForwButton.UseVisualStyleBackColor = true;
			this.cur2ForwButton.Click += new System.EventHandler (this.cur2ForwButton_Click);
			// 
			// cur2BackButton
			// 
			this.cur2BackButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cur2BackButton.Enabled = false;
			this.cur2BackButton.Image = global::RaltaLia.Instruments.BraleTra.Properties.Resources.CursCtrlBack;
			this.cur2BackButton.Location = new System.Drawing.Point (78, 442);
			this.cur2BackButton.Name = "cur2BackButton";
			this.cur2BackButton.Size = new System.Drawing.Size (22, 22);
			this.cur2BackButton.TabIndex = 18;
			this.cur2BackButton.UseVisualStyleBackColor = true;
			this.cur2BackButton.Click += new System.EventHandler (this.cur2BackButton_Click);
			// 
			// cur1ForwButton
			// 
			this.cur1ForwButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cur1ForwButton.Enabled = false;
			this.cur1ForwButton.Image = global::RaltaLia.Instruments.BraleTra.Properties.Resources.CursCtrlForw;
			this.cur1ForwButton.Location = new System.Drawing.Point (106, 417);
			this.cur1ForwButton.Name = "cur1ForwButton";
			this.cur1ForwButton.Size = new System.Drawing.Size (22, 22);
			this.cur1ForwButton.TabIndex = 17;
			this.cur1ForwButton.UseVisualStyleBackColor = true;
			this.cur1ForwButton.Click += new System.EventHandler (this.cur1ForwButton_Click);
			// 
			// cur1BackButton
			// 
			this.cur1BackButton.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cur1BackButton.Enabled = false;
			this.cur1BackButton.Image = global::RaltaLia.Instruments.BraleTra.Properties.Resources.CursCtrlBack;
			this.cur1BackButton.Location = new System.Drawing.Point (78, 417);
			this.cur1BackButton.Name = "cur1BackButton";
			this.cur1BackButton.Size = new System.Drawing.Size (22, 22);
			this.cur1BackButton.TabIndex = 16;
			this.cur1BackButton.UseVisualStyleBackColor = true;
			this.cur1BackButton.Click += new System.EventHandler (this.cur1BackButton_Click);
			// 
			// BraleTraGraphicPanel
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size (677, 476);
			this.CloseButton = false;
			this.ControlBox = false;
			this.Controls.Add (this.cur2ForwButton);
			this.Controls.Add (this.cur2BackButton);
			this.Controls.Add (this.cur1ForwButton);
			this.Controls.Add (this.cur1BackButton);
			this.Controls.Add (this.labelHarmonic);
			this.Controls.Add (this.labelFrequency);
			this.Controls.Add (this.labelLevel);
			this.Controls.Add (this.labelDataCur1);
			this.Controls.Add (this.labelDataCur2);
			this.Controls.Add (this.labelHarmonicCur1);
			this.Controls.Add (this.labelFrequencyCur1);
			this.Controls.Add (this.labelLevelCur1);
			this.Controls.Add (this.labelHarmonicCur2);
			this.Controls.Add (this.labelFrequencyCur2);
			this.Controls.Add (this.labelLevelCur2);
			this.Controls.Add (this.labelCtrlCur1);
			this.Controls.Add (this.labelCtrlCur2);
			this.Controls.Add (this.labelxUnits);
			this.Controls.Add (this.labelyUnits);
			this.Controls.Add (this.graphicPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BraleTraGraphicPanel";
      			mHelpProvider.SetShowHelp (this, true);
			this.ShowInTaskbar = false;
			this.ResumeLayout (false);

		}

		private void graphicPanel_Load (object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// set the histogram with vertical and horizontal axis
		/// </summary>
		/// <param name="clear">clear the graph data</param>
		private void SetHistogram (bool clear)
		{
			// Clearing removes every bar, so a caller that clears must add bars again before
			// anything calls GetBar; InitializeHarmonics does this. The axes are attached again on
			// every call.
			if (clear)
				histogram.ClearBars ();
			this.histogram.HorizontalAxis = xAxis;
			this.histogram.VerticalAxis = yAxis;
		}

		/// <summary>
		/// add the harmonic to the histogram
		/// </summary>
		private void AddHarmonicToHistogram ()
		{
			// Adds nbHarmonics + 1 bars, all at level 0. For bar 3 the arguments are 3.1, 3.9 and
			// 0, and the vertical cursor position for bar 3, 3.5, lies midway between the first
			// two.
			for (int i = 0; i <= nbHarmonics; i++)
			{
				histogram.AddBar (new LVHistogramBar (i + 0.1F, i + 1 - 0.1F, 0.0F));
			}
		}

		private void cur1BackButton_Click (object sender, EventArgs e)
		{
			// In Horizontal mode the cursor steps down to the next lower bar level. The levels are
			// first copied and sorted ascending: each new value is swapped past every larger
			// earlier value, which keeps the sorted prefix in order.
			if (this.cursorHorizontal1.DoDraw)
			{
				float temp = 0.0F;
				float[] lvl = new float[nbHarmonics + 1];
				for (int i = 0; i <= nbHarmonics; i++)
				{
					lvl[i] = (float)histogram.GetBar (i).Value;
					for (int j = 0; j < i; j++)
					{
						if (lvl[i] < lvl[j])
						{
							temp = lvl[i];
							lvl[i] = lvl[j];
							lvl[j] = temp;
						}
					}
				}

				// Finds the first sorted level at or above the cursor and moves to the level
				// before it, which is the largest level strictly below the cursor. For example,
				// with levels 0, 2 and 5 and the cursor at 3, the cursor goes to 2, and a cursor
				// above every level goes to 5. At or below the smallest level, i is 0, lvl[-1]
				// throws, and the catch leaves the cursor where it is.
				for (int i = 0; i <= nbHarmonics; i++)
				{
					if (this.cursorHorizontal1.Position <= lvl[i])
					{
						try
						{
							this.cursorHorizontal1.Position = lvl[i - 1];
						}
						catch (Exception)
						{
						}
						break;
					}
					else if (i == nbHarmonics)
					{
						this.cursorHorizontal1.Position = lvl[i];
					}
				}
			}
			// In Vertical mode the cursor moves one bar to the left and stops at 0.5, the centre
			// of bar 0.
			if (this.cursorVertical1.DoDraw)
			{
				if (this.cursorVertical1.Position - 1 >= 0.5F)
				{
					this.cursorVertical1.Position = this.cursorVertical1.Position - 1;
				}
				else
				{
					this.cursorVertical1.Position = 0.5F;
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
		}

		private void cur1ForwButton_Click (object sender, EventArgs e)
		{
			// Builds the same ascending copy of the levels as the back button.
			if (this.cursorHorizontal1.DoDraw)
			{
				float temp = 0.0F;
				float[] lvl = new float[nbHarmonics + 1];
				for (int i = 0; i <= nbHarmonics; i++)
				{
					lvl[i] = (float)histogram.GetBar (i).Value;
					for (int j = 0; j < i; j++)
					{
						if (lvl[i] < lvl[j])
						{
							temp = lvl[i];
							lvl[i] = lvl[j];
							lvl[j] = temp;
						}
					}
				}

				// Moves to the first level strictly above the cursor. For example, with levels 0,
				// 2 and 5 and the cursor at 2, the cursor goes to 5; a cursor at or above the
				// largest level does not move.
				for (int i = 0; i <= nbHarmonics; i++)
				{
					if (this.cursorHorizontal1.Position < lvl[i])
					{
						try
						{
							this.cursorHorizontal1.Position = lvl[i];
						}
						catch (Exception)
						{
						}
						break;
					}
				}
			}
			// Moves one bar to the right and stops at nbHarmonics + 0.5, the centre of the last
			// bar. With 10 harmonics that limit is 10.5.
			if (this.cursorVertical1.DoDraw)
			{
				if (this.cursorVertical1.Position + 1 <= nbHarmonics + 0.5F)
				{
					this.cursorVertical1.Position = this.cursorVertical1.Position + 1;
				}
				else
				{
					this.cursorVertical1.Position = nbHarmonics + 0.5F;
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
		}

		private void cur2BackButton_Click (object sender, EventArgs e)
		{
			// Works like cur1BackButton_Click, but on the second cursor pair; the sort and the
			// step rules are the same.
			if (this.cursorHorizontal2.DoDraw)
			{
				float temp = 0.0F;
				float[] lvl = new float[nbHarmonics + 1];
				for (int i = 0; i <= nbHarmonics; i++)
				{
					lvl[i] = (float)histogram.GetBar (i).Value;
					for (int j = 0; j < i; j++)
					{
						if (lvl[i] < lvl[j])
						{
							temp = lvl[i];
							lvl[i] = lvl[j];
							lvl[j] = temp;
						}
					}
				}

				for (int i = 0; i <= nbHarmonics; i++)
				{
					if (this.cursorHorizontal2.Position <= lvl[i])
					{
						try
						{
							this.cursorHorizontal2.Position = lvl[i - 1];
						}
						catch (Exception)
						{
						}
						break;
					}
					else if (i == nbHarmonics)
					{
						this.cursorHorizontal2.Position = lvl[i];
					}
				}
			}
			if (this.cursorVertical2.DoDraw)
			{
				if (this.cursorVertical2.Position - 1 >= 0.5F)
				{
					this.cursorVertical2.Position = this.cursorVertical2.Position - 1;
				}
				else
				{
					this.cursorVertical2.Position = 0.5F;
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
		}

		private void cur2ForwButton_Click (object sender, EventArgs e)
		{
			// Works like cur1ForwButton_Click, but on the second cursor pair.
			if (this.cursorHorizontal2.DoDraw)
			{
				float temp = 0.0F;
				float[] lvl = new float[nbHarmonics + 1];
				for (int i = 0; i <= nbHarmonics; i++)
				{
					lvl[i] = (float)histogram.GetBar (i).Value;
					for (int j = 0; j < i; j++)
					{
						if (lvl[i] < lvl[j])
						{
							temp = lvl[i];
							lvl[i] = lvl[j];
							lvl[j] = temp;
						}
					}
				}

				for (int i = 0; i <= nbHarmonics; i++)
				{
					if (this.cursorHorizontal2.Position < lvl[i])
					{
						try
						{
							this.cursorHorizontal2.Position = lvl[i];
						}
						catch (Exception)
						{
						}
						break;
					}
				}
			}
			if (this.cursorVertical2.DoDraw)
			{
				if (this.cursorVertical2.Position + 1 <= nbHarmonics + 0.5F)
				{
					this.cursorVertical2.Position = this.cursorVertical2.Position + 1;
				}
				else
				{
					this.cursorVertical2.Position = nbHarmonics + 0.5F;
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
		}

		/// <summary>
		/// refresh frequency and harmonic, level label
		/// </summary>
		private void RefreshLabel ()
		{
			// Fills the readouts for the current cursor mode. In Off mode neither branch runs, so
			// the last readings stay on screen.
			BraleTraModule m = BraleTra.GetApp ().Module;
			if (((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
				BraleTraSettings.Cursors.Vertical))
			{
				// Vertical cursors sit at k + 0.5, so subtracting 0.5 gives harmonic order k, and
				// k times the fundamental frequency gives the frequency. For example, position 3.5
				// with a fundamental of 50 gives harmonic 3 and 150.0.
				this.labelHarmonicCur1.Text = (this.cursorVertical1.Position - 0.5F).ToString ("N0");
				this.labelHarmonicCur2.Text = (this.cursorVertical2.Position - 0.5F).ToString ("N0");
				this.labelFrequencyCur1.Text = ((this.cursorVertical1.Position - 0.5F) * (float)Convert.ToDecimal (m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value)).ToString ("N1");
				this.labelFrequencyCur2.Text = ((this.cursorVertical2.Position - 0.5F) * (float)Convert.ToDecimal (m.Settings[(int)BraleTraSettings.Setting.FundFreqValue].Value)).ToString ("N1");
				try
				{
					// Shows three decimals when the level label holds the ampere text that
					// OnSettingsChanged assigns from LKEY_129, and one decimal otherwise. The grid
					// row index is the harmonic order. When that row is absent or its value fails
					// to convert, both readouts become ".".
					if (TextLabelLevel == Strings.LKEY_129)
					{
						this.labelLevelCur1.Text = Convert.ToDouble (
							this.levelsPanel.DataGridViewLevels.Rows[(int)(this.cursorVertical1.Position - 0.5F)].Cells["harmonicsLevelsColumn"].Value).ToString ("N3");
						this.labelLevelCur2.Text = Convert.ToDouble (
							this.levelsPanel.DataGridViewLevels.Rows[(int)(this.cursorVertical2.Position - 0.5F)].Cells["harmonicsLevelsColumn"].Value).ToString ("N3");
					}
					else
					{
						this.labelLevelCur1.Text = Convert.ToDouble (
							this.levelsPanel.DataGridViewLevels.Rows[(int)(this.cursorVertical1.Position - 0.5F)].Cells["harmonicsLevelsColumn"].Value).ToString ("N1");
						this.labelLevelCur2.Text = Convert.ToDouble (
							this.levelsPanel.DataGridViewLevels.Rows[(int)(this.cursorVertical2.Position - 0.5F)].Cells["harmonicsLevelsColumn"].Value).ToString ("N1");
					}
				}
				catch
				{
					this.labelLevelCur1.Text = ".";
					this.labelLevelCur2.Text = ".";
				}
			}
			if ((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
				BraleTraSettings.Cursors.Horizontal)
			{
				// Horizontal cursors carry only a level, so the harmonic and frequency readouts
				// are set to "." and the level readout shows the cursor position itself.
				this.labelHarmonicCur1.Text = ".";
				this.labelHarmonicCur2.Text = ".";
				this.labelFrequencyCur1.Text = ".";
				this.labelFrequencyCur2.Text = ".";
				if (TextLabelLevel == Strings.LKEY_129)
				{
					this.labelLevelCur1.Text = this.cursorHorizontal1.Position.ToString ("N3");
					this.labelLevelCur2.Text = this.cursorHorizontal2.Position.ToString ("N3");
				}
				else
				{
					this.labelLevelCur1.Text = this.cursorHorizontal1.Position.ToString ("N1");
					this.labelLevelCur2.Text = this.cursorHorizontal2.Position.ToString ("N1");
				}
			}
		}

		/// <summary>
		/// Mouse Has Been Clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="obj"></param>
		private void OnCenterPanelObjMouseDown (object sender, Int32 x, Int32 y, LVGraphicDrawable[] obj)
		{
			BraleTraModule m = BraleTra.GetApp ().Module;
			if ((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
				BraleTraSettings.Cursors.Horizontal)
			{
				// Only a hit on the grid moves a cursor. The y pixel is converted to a level on
				// yAxis.
				for (int i = 0; i < obj.Length; i++)
				{
					if (obj.GetValue (i) is LVGraphicGrid) // Move the nearest cursor if the click is on the "grid"
					{
						float data = yAxis.GetAxisDataFromImgData (y);
						// Picks the nearer cursor; on a tie cursor 1 wins because the test uses
						// <=.
						if (Math.Abs (data - cursorHorizontal1.Position) <= Math.Abs (data - cursorHorizontal2.Position)) // the click is closer to one cursor than the other
							selectedCursor = this.cursorHorizontal1;
						else
							selectedCursor = this.cursorHorizontal2;
						//Control      
						if (ModifierKeys == Keys.Control)
						{
							// ModifierKeys equals Keys.Control only when Ctrl is the sole modifier
							// held. The other cursor is shifted by the amount the picked cursor is
							// about to move, which keeps their gap, and is then clamped to the
							// axis. For example, with cursor 1 at 2 and cursor 2 at 5, a
							// Ctrl-click at 6 picks cursor 2; cursor 1 moves by 1 to 3, and cursor
							// 2 goes to 6.
							if (selectedCursor == this.cursorHorizontal2)//shifting the horizontal cursor down
							{
								this.cursorHorizontal1.Position += data - this.cursorHorizontal2.Position;
								if (cursorHorizontal1.Position > cursorHorizontal1.Axis.Max)
									cursorHorizontal1.Position = cursorHorizontal1.Axis.Max;
								if (cursorHorizontal1.Position < cursorHorizontal1.Axis.Min)
									cursorHorizontal1.Position = cursorHorizontal1.Axis.Min;
							}
							else if (selectedCursor == this.cursorHorizontal1)//shifting the horizontal cursor up
							{
								this.cursorHorizontal2.Position += data - this.cursorHorizontal1.Position;
								if (cursorHorizontal2.Position > cursorHorizontal2.Axis.Max)
									cursorHorizontal2.Position = cursorHorizontal2.Axis.Max;
								if (cursorHorizontal2.Position < cursorHorizontal2.Axis.Min)
									cursorHorizontal2.Position = cursorHorizontal2.Axis.Min;
							}
						}
						((LVGraphicCursor)selectedCursor).Position = data;
						break;
					}
				}
			}
			if ((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
				BraleTraSettings.Cursors.Vertical)
			{
				for (int i = 0; i < obj.Length; i++)
				{
					if (obj.GetValue (i) is LVGraphicGrid) // Move the nearest cursor if the click is on the "grid"
					{
						// The x pixel goes through the hidden xVirtualAxis, which covers the same
						// 0 to nbHarmonics + 1 range as xAxis.
						float data = xVirtualAxis.GetAxisDataFromImgData (x);
						if (Math.Abs (data - cursorVertical1.Position) <= Math.Abs (data - cursorVertical2.Position)) // the click is closer to one cursor than the other
							selectedCursor = this.cursorVertical1;
						else
							selectedCursor = this.cursorVertical2;
						//Control      
						if (ModifierKeys == Keys.Control)
						{
							if (selectedCursor == this.cursorVertical2)//shifting the vertical cursor left
							{
								// The other cursor is shifted by the same offset, truncated onto a
								// bar centre, and kept between Min + 0.5 and Max - 0.5.
								this.cursorVertical1.Position = (int)(this.cursorVertical1.Position + data - this.cursorVertical2.Position) + 0.5F;
								if (cursorVertical1.Position > cursorVertical1.Axis.Max - 0.5F)
									cursorVertical1.Position = cursorVertical1.Axis.Max - 0.5F;
								if (cursorVertical1.Position < cursorVertical1.Axis.Min + 0.5F)
									cursorVertical1.Position = cursorVertical1.Axis.Min + 0.5F;
							}
							else if (selectedCursor == this.cursorVertical1)//shifting the vertical cursor right
							{
								this.cursorVertical2.Position = (int)(this.cursorVertical2.Position + data - this.cursorVertical1.Position) + 0.5F;
								if (cursorVertical2.Position > cursorVertical2.Axis.Max - 0.5F)
									cursorVertical2.Position = cursorVertical2.Axis.Max - 0.5F;
								if (cursorVertical2.Position < cursorVertical2.Axis.Min + 0.5F)
									cursorVertical2.Position = cursorVertical2.Axis.Min + 0.5F;
							}
						}
						// The picked cursor snaps to the centre of the bar under the click, so
						// data 3.7 becomes 3.5. A value at or beyond Max - 0.5 is first set to Max
						// - 0.5, so with Max 11 a click at 10.8 lands on 10.5, the last bar.
						if (data >= ((LVGraphicCursor)selectedCursor).Axis.Max - 0.5F)
							data = ((LVGraphicCursor)selectedCursor).Axis.Max - 0.5F;
						((LVGraphicCursor)selectedCursor).Position = (int)data + 0.5F;
						break;
					}
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
			this.Refresh ();
		}

		/// <summary>
		/// Mouse Has Been Moved
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private void OnCenterPanelObjMove (object sender, Int32 x, Int32 y)
		{
			LVModule m = BraleTra.GetApp ().Module;
			// Acts only while a drag is in progress, that is, after a mouse-down on the grid has
			// set selectedCursor and before mouse-up clears it. The cursor mode is read again on
			// every move.
			if (selectedCursor != null)
			{
				if ((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
					BraleTraSettings.Cursors.Horizontal)
				{
					float data = yAxis.GetAxisDataFromImgData (y);
					// Unlike mouse-down, this clamps the level to yAxis before using it, so a drag
					// past either edge stops at 0 or Max.
					if (data > yAxis.Max)
					{
						data = yAxis.Max;
					}
					else if (data < yAxis.Min)
					{
						data = yAxis.Min;
					}
					//Control      
					if (ModifierKeys == Keys.Control)
					{
						// Applies the same paired Ctrl shift as mouse-down, on every move event.
						if (selectedCursor == this.cursorHorizontal2)//shifting the horizontal cursor down
						{
							this.cursorHorizontal1.Position += data - this.cursorHorizontal2.Position;
							if (cursorHorizontal1.Position > cursorHorizontal1.Axis.Max)
								cursorHorizontal1.Position = cursorHorizontal1.Axis.Max;
							if (cursorHorizontal1.Position < cursorHorizontal1.Axis.Min)
								cursorHorizontal1.Position = cursorHorizontal1.Axis.Min;
						}
						else if (selectedCursor == this.cursorHorizontal1)//shifting the horizontal cursor up
						{
							this.cursorHorizontal2.Position += data - this.cursorHorizontal1.Position;
							if (cursorHorizontal2.Position > cursorHorizontal2.Axis.Max)
								cursorHorizontal2.Position = cursorHorizontal2.Axis.Max;
							if (cursorHorizontal2.Position < cursorHorizontal2.Axis.Min)
								cursorHorizontal2.Position = cursorHorizontal2.Axis.Min;
						}
					}
					((LVGraphicCursor)selectedCursor).Position = data;
				}
				if ((BraleTraSettings.Cursors)m.Settings[(int)BraleTraSettings.Setting.Cursors].Value ==
					BraleTraSettings.Cursors.Vertical)
				{
					float data = xVirtualAxis.GetAxisDataFromImgData (x);
					// Clamps the x value to the hidden axis range and then snaps it to a bar
					// centre below, as on mouse-down.
					if (data > xVirtualAxis.Max)
					{
						data = xVirtualAxis.Max;
					}
					else if (data < xVirtualAxis.Min)
					{
						data = xVirtualAxis.Min;
					}
					//Control      
					if (ModifierKeys == Keys.Control)
					{
						if (selectedCursor == this.cursorVertical2)//shifting the vertical cursor left
						{
							this.cursorVertical1.Position = (int)(this.cursorVertical1.Position + data - this.cursorVertical2.Position) + 0.5F;
							if (cursorVertical1.Position > cursorVertical1.Axis.Max - 0.5F)
								cursorVertical1.Position = cursorVertical1.Axis.Max - 0.5F;
							if (cursorVertical1.Position < cursorVertical1.Axis.Min + 0.5F)
								cursorVertical1.Position = cursorVertical1.Axis.Min + 0.5F;
						}
						else if (selectedCursor == this.cursorVertical1)//shifting the vertical cursor right
						{
							this.cursorVertical2.Position = (int)(this.cursorVertical2.Position + data - this.cursorVertical1.Position) + 0.5F;
							if (cursorVertical2.Position > cursorVertical2.Axis.Max - 0.5F)
								cursorVertical2.Position = cursorVertical2.Axis.Max - 0.5F;
							if (cursorVertical2.Position < cursorVertical2.Axis.Min + 0.5F)
								cursorVertical2.Position = cursorVertical2.Axis.Min + 0.5F;
						}
					}
					if (data >= ((LVGraphicCursor)selectedCursor).Axis.Max - 0.5F)
						data = ((LVGraphicCursor)selectedCursor).Axis.Max - 0.5F;
					((LVGraphicCursor)selectedCursor).Position = (int)data + 0.5F;
				}
			}
			RefreshLabel ();
			this.graphicPanel.Refresh ();
			this.Refresh ();
		}

		/// <summary>
		/// Mouse Click Has Been Release
		/// </summary>
		private void OnCenterPanelObjMouseUp ()
		{
			// Ends the drag, so later moves no longer change any cursor.
			selectedCursor = null;
		}

		/// <summary>
		/// Notify if there has been a color setting changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnColorSettingChanged (object sender, EventArgs e)
		{
			// sender must be an LVSetting whose Id is a BraleTraColorSettings member, and its
			// Value is cast to Color in each case.
			switch (((LVSetting)sender).Id)
			{
				case (int)BraleTraColorSettings.Setting.Background:
          // Background sets the graph's back colour, its north, south, east, west and main panel
          // colours, the window's back colour, and the back colour of every readout label.
          graphicPanel.BackColor = (System.Drawing.Color)((LVSetting)sender).Value;
					graphicPanel.NorthPanelcolor = (Color)((LVSetting)sender).Value;
					graphicPanel.SouthPanelcolor = (Color)((LVSetting)sender).Value;
					graphicPanel.WestPanelcolor = (Color)((LVSetting)sender).Value;
					graphicPanel.EastPanelcolor = (Color)((LVSetting)sender).Value;
					graphicPanel.MainPanelcolor = (Color)((LVSetting)sender).Value;
					this.BackColor = (Color)((LVSetting)sender).Value;
					this.labelCtrlCur1.BackColor = (Color)((LVSetting)sender).Value;
					this.labelCtrlCur2.BackColor = (Color)((LVSetting)sender).Value;
					this.labelDataCur1.BackColor = (Color)((LVSetting)sender).Value;
					this.labelDataCur2.BackColor = (Color)((LVSetting)sender).Value;
					this.labelFrequency.BackColor = (Color)((LVSetting)sender).Value;
					this.labelFrequencyCur1.BackColor = (Color)((LVSetting)sender).Value;
					this.labelFrequencyCur2.BackColor = (Color)((LVSetting)sender).Value;
					this.labelHarmonic.BackColor = (Color)((LVSetting)sender).Value;
					this.labelHarmonicCur1.BackColor = (Color)((LVSetting)sender).Value;
					this.labelHarmonicCur2.BackColor = (Color)((LVSetting)sender).Value;
					this.labelLevel.BackColor = (Color)((LVSetting)sender).Value;
					this.labelLevelCur1.BackColor = (Color)((LVSetting)sender).Value;
					this.labelLevelCur2.BackColor = (Color)((LVSetting)sender).Value;
					this.labelxUnits.BackColor = (Color)((LVSetting)sender).Value;
					this.labelyUnits.BackColor = (Color)((LVSetting)sender).Value;
					break;

				case (int)BraleTraColorSettings.Setting.Components:
					this.histogram.ItemColor = (Color)((LVSetting)sender).Value;
					break;

				case (int)BraleTraColorSettings.Setting.Cursor1:
					this.cursorHorizontal1.ItemColor = (Color)((LVSetting)sender).Value;
					this.cursorVertical1.ItemColor = (Color)((LVSetting)sender).Value;
					this.labelCtrlCur1.ForeColor = (Color)((LVSetting)sender).Value;
					this.labelDataCur1.ForeColor = (Color)((LVSetting)sender).Value;
					break;

				case (int)BraleTraColorSettings.Setting.Cursor2:
					this.cursorHorizontal2.ItemColor = (Color)((LVSetting)sender).Value;
					this.cursorVertical2.ItemColor = (Color)((LVSetting)sender).Value;
					this.labelCtrlCur2.ForeColor = (Color)((LVSetting)sender).Value;
					this.labelDataCur2.ForeColor = (Color)((LVSetting)sender).Value;
					break;

				// Grid colours both axes, including the hidden one, and the text of the two unit
				// labels.
				case (int)BraleTraColorSettings.Setting.Grid:
					this.xAxis.ItemColor = (Color)((LVSetting)sender).Value;
					this.xAxis.TextColor = (Color)((LVSetting)sender).Value;
					this.xVirtualAxis.ItemColor = (Color)((LVSetting)sender).Value;
					this.xVirtualAxis.TextColor = (Color)((LVSetting)sender).Value;
					this.yAxis.ItemColor = (Color)((LVSetting)sender).Value;
					this.yAxis.TextColor = (Color)((LVSetting)sender).Value;
					this.labelxUnits.ForeColor = (Color)((LVSetting)sender).Value;
					this.labelyUnits.ForeColor = (Color)((LVSetting)sender).Value;
					break;

				case (int)BraleTraColorSettings.Setting.Graduations:
					this.graphicGrid.ItemColor = (Color)((LVSetting)sender).Value;
					this.graphicGrid.BorderColor = (Color)((LVSetting)sender).Value;
					break;

				default:
					break;
			}
			// Repaints the whole window after any colour change, including ones that match no
			// case.
			this.Refresh ();
		}

		/// <summary>
		/// check if all harmonics are null(equal to zero).
		/// </summary>
		/// <returns>returns true if all harmonics are null, false otherwise</returns>
		public Boolean IsEmpty ()
		{
			// Checks bars 0 to nbHarmonics. The values are stored after clamping, so a negative
			// level drawn at 0 counts as zero. The bar count must match nbHarmonics, which
			// InitializeHarmonics ensures.
			for (int i = 0; i <= nbHarmonics; i++)
			{
				if (histogram.GetBar (i).Value != 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// initialize the number of harmonics displayed, in X-axis
		/// </summary>
		public void InitializeHarmonics ()
		{
			LVModule m = BraleTra.GetApp ().Module;
			this.nbHarmonics = (Int32)m.Settings[(int)BraleTraSettings.Setting.Harmonics].Value;
			xAxis.Max = nbHarmonics + 1;
			xVirtualAxis.Max = xAxis.Max;
			// Sets the number spacing and bar spacing for 5, 10, 15 and so on up to 40 harmonics
			// (Max 6 to 41). Any other count keeps the values already set. For example, 20
			// harmonics give Max 21, NumberSpacing 2 and BarSpacing 2.
			switch ((Int32)xAxis.Max)
			{
				case 6:
					xAxis.NumberSpacing = 1;
					histogram.BarSpacing = 3;
					break;

				case 11:
					xAxis.NumberSpacing = 1;
					histogram.BarSpacing = 3;
					break;

				case 16:
					xAxis.NumberSpacing = 3;
					histogram.BarSpacing = 2;
					break;

				case 21:
					xAxis.NumberSpacing = 2;
					histogram.BarSpacing = 2;
					break;

				case 26:
					xAxis.NumberSpacing = 5;
					histogram.BarSpacing = 2;
					break;

				case 31:
					xAxis.NumberSpacing = 3;
					histogram.BarSpacing = 1;
					break;

				case 36:
					xAxis.NumberSpacing = 5;
					histogram.BarSpacing = 1;
					break;

				case 41:
					xAxis.NumberSpacing = 4;
					histogram.BarSpacing = 1;
					break;
			}
			// Clears the old bars before adding the new ones at 0, so earlier levels are not shown
			// until the next UpdateData or Harmonics refresh.
			SetHistogram (true);
			AddHarmonicToHistogram ();
			// Moves the vertical cursors to the first and last bar centres and leaves the
			// horizontal cursors where they are.
			this.cursorVertical1.Position = xAxis.Min + 0.5F;
			this.cursorVertical2.Position = xAxis.Max - 0.5F;
		}

		#endregion
	}
}
