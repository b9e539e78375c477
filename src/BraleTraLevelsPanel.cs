using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;

using RaltaLia.Instruments.BraleTra.Resources.Translation;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Docked panel with a table of the DC level and 40 harmonic levels above a two-row distortion
    /// table.
    /// </summary>
    public class BraleTraLevelsPanel : DockContent
    {
        public const int NBR_DC = 1;
        public const int NBR_HARMONICS = 40;
        /// <summary>
        /// One DC row plus one row per harmonic gives 41 rows, which is also the number of levels
        /// in each block of an acquisition.
        /// </summary>
        public const int NBR_HARMONICS_ROWS = NBR_HARMONICS + NBR_DC;
        public const int NBR_DISTORTION_ROWS = 2;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.DataGridView dataGridViewLevels;
        private System.Windows.Forms.DataGridView dataGridViewDistortion;
        private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn distortionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn distortionLevelColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn harmonicsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn harmonicsLevelsColumn;

        int[] aiTypes = new int[8];

        public BraleTraLevelsPanel()
        {
            InitializeComponent();
        }

        #region Accessors

        /// <summary>
        /// Gets/sets the levels units header text
        /// </summary>
        public string LevelsUnitsText
        {
            get
            {
                return dataGridViewLevels.Columns["harmonicsLevelsColumn"].HeaderText;
            }
            set
            {
                // UpdateScale and UpdateData pick their number format by matching this text
                // exactly, so keep the "[ unit ]" form.
                dataGridViewLevels.Columns["harmonicsLevelsColumn"].HeaderText = value;
                // Mono repaints no column header for a new header text.
                dataGridViewLevels.Invalidate();
            }
        }

        /// <summary>
        /// Gets/sets the levels harmonics header text
        /// </summary>
        public string HarmonicsHeaderText
        {
            get
            {
                return dataGridViewLevels.Columns["harmonicsColumn"].HeaderText;
            }
            set
            {
                dataGridViewLevels.Columns["harmonicsColumn"].HeaderText = value;
            }
        }

        /// <summary>
        /// Gets/sets the DataGridView displaying the levels
        /// </summary>
        public DataGridView DataGridViewLevels
        {
            get
            {
                return dataGridViewLevels;
            }
            set
            {
                dataGridViewLevels = value;
            }
        }

        /// <summary>
        /// Gets/sets the distortion header text
        /// </summary>
        public string DistortionHeaderText
        {
            get
            {
                return dataGridViewDistortion.Columns["distortionColumn"].HeaderText;
            }
            set
            {
                dataGridViewDistortion.Columns["distortionColumn"].HeaderText = value;
            }
        }

        /// <summary>
        /// Gets/sets the distortion content as a string
        /// </summary>
        public string DistortionTHDText
        {
            get
            {
                // Row 0 is the THD row and row 1 the THD 1 row, as InitializeDistortionLevels
                // labels them.
                return dataGridViewDistortion.Rows[0].Cells["distortionColumn"].Value.ToString();
            }
            set
            {
                dataGridViewDistortion.Rows[0].Cells["distortionColumn"].Value = value;
            }
        }

        public string DistortionTHD1Text
        {
            get
            {
                return dataGridViewDistortion.Rows[1].Cells["distortionColumn"].Value.ToString();
            }
            set
            {
                dataGridViewDistortion.Rows[1].Cells["distortionColumn"].Value = value;
            }
        }

        /// <summary>
        /// Gets/sets the DataGridView displaying the distortion
        /// </summary>
        public DataGridView DataGridViewDistortion
        {
            get
            {
                return dataGridViewDistortion;
            }
            set
            {
                dataGridViewDistortion = value;
            }
        }

        public void AIChanged(int[] types)
        {
            // The caller's array is kept as it is, not copied; UpdateData indexes it by AI input,
            // so it needs an entry for every AI input in use.
            this.aiTypes = types;
        }

        public int[] AITypes
        {
            get
            {
                return this.aiTypes;
            }
        }

        /// <summary>
        /// Updates the scale
        /// </summary>
        public void UpdateScale()
        {
            // A table emptied by Clear holds no levels to reformat.
            if (Convert.ToString(dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value) == "")
                return;
            LVModule module = BraleTra.GetApp().Module;
            // The input comes from the running application's settings, so the application must
            // exist before any reformat.
            BraleTraSettings settings = (BraleTraSettings)(module.Settings);
            BraleTraSettings.Input inputSignal = (BraleTraSettings.Input)settings[BraleTraSettings.Setting.Input].Value;

            String levelsFormat = "N1";

            // Only the LKEY_58 unit shows three decimals; every other header text, matched or not,
            // keeps N1.
            if (LevelsUnitsText == "[ " + Strings.LKEY_43 + " ]")
            {
                levelsFormat = "N1";
            }
            else if (LevelsUnitsText == "[ " + Strings.LKEY_58 + " ]")
            {
                levelsFormat = "N3";
            }
            else if (LevelsUnitsText == "[ % ]")
            {
                levelsFormat = "N1";
            }

            // The three input groups reformat the same way; an input outside them leaves the cells
            // as they are.
            switch (inputSignal)
            {
                case BraleTraSettings.Input.E1:
                case BraleTraSettings.Input.E2:
                case BraleTraSettings.Input.E3:
                case BraleTraSettings.Input.E4:
                    // Values are parsed back from their shown text, so a switch from N1 to N3
                    // turns 1.2 into 1.200 until the next acquisition refills the cells.
                    dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    for (int row = 1; row <= NBR_HARMONICS; row++)
                    {
                        dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    }

                    // Distortion rows always keep one decimal, whatever the units.
                    dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value)).ToString("N1");
                    dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value)).ToString("N1");

                    break;
                case BraleTraSettings.Input.I1:
                case BraleTraSettings.Input.I2:
                case BraleTraSettings.Input.I3:
                case BraleTraSettings.Input.I4:
                    dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    for (int row = 1; row <= NBR_HARMONICS; row++)
                    {
                        dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    }

                    dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value)).ToString("N1");
                    dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value)).ToString("N1");

                    break;
                case BraleTraSettings.Input.AI1:
                case BraleTraSettings.Input.AI2:
                case BraleTraSettings.Input.AI3:
                case BraleTraSettings.Input.AI4:
                case BraleTraSettings.Input.AI5:
                case BraleTraSettings.Input.AI6:
                case BraleTraSettings.Input.AI7:
                case BraleTraSettings.Input.AI8:
                    dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    for (int row = 1; row <= NBR_HARMONICS; row++)
                    {
                        dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (Convert.ToDouble(dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value)).ToString(levelsFormat);
                    }
                    
                    dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value)).ToString("N1");
                    dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (Convert.ToDouble(dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value)).ToString("N1");

                    break;
            }
        }

        #endregion

        /// <summary>
        /// Updates the data
        /// </summary>
        public void UpdateData(float[] data)
        {
            LVModule module = BraleTra.GetApp().Module;
            BraleTraSettings settings = (BraleTraSettings)(module.Settings);
            BraleTraSettings.Input inputSignal = (BraleTraSettings.Input)settings[BraleTraSettings.Setting.Input].Value;

            String levelsFormat = "N1";

            if (LevelsUnitsText == "[ " + Strings.LKEY_43 + " ]")
            {
                levelsFormat = "N1";
            }
            else if (LevelsUnitsText == "[ " + Strings.LKEY_58 + " ]")
            {
                levelsFormat = "N3";
            }
            else if (LevelsUnitsText == "[ % ]")
            {
                levelsFormat = "N1";
            }

            // data holds three blocks of 43 values each: 41 levels, then THD, then THD 1. Block 0
            // starts at 0, the PercentDC block at 43 and the Percent1F block at 86, so Percent1F
            // needs at least 129 values. For example, harmonic 5 under PercentDC is data[5 + 41 +
            // 2] = data[48].
            switch (inputSignal)
            {
                case BraleTraSettings.Input.E1:
                case BraleTraSettings.Input.E2:
                case BraleTraSettings.Input.E3:
                case BraleTraSettings.Input.E4:
                    {
                        BraleTraSettings.ScaleTypeE scaleType = (BraleTraSettings.ScaleTypeE)(settings[BraleTraSettings.Setting.ScaleType].Value);
                        // PercentDC reads block 1: levels from 43 to 83, THD at 84 and THD 1 at
                        // 85.
                        if (scaleType == BraleTraSettings.ScaleTypeE.PercentDC)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 2]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 3]).ToString("N1");
                        }
                        else if (scaleType == BraleTraSettings.ScaleTypeE.Percent1F)
                        {
                            // Percent1F reads block 2: levels from 86 to 126, THD at 127 and THD 1
                            // at 128.
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 4]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 5]).ToString("N1");
                        }
                        else
                        {
                            // Any other scale type reads block 0: levels from 0 to 40, THD at 41
                            // and THD 1 at 42.
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[0]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS + 1]).ToString("N1");
                        }
                    } break;
                case BraleTraSettings.Input.I1:
                case BraleTraSettings.Input.I2:
                case BraleTraSettings.Input.I3:
                case BraleTraSettings.Input.I4:
                    {
                        BraleTraSettings.ScaleTypeI scaleTypeI = (BraleTraSettings.ScaleTypeI)(settings[BraleTraSettings.Setting.ScaleType].Value);
                        if (scaleTypeI == BraleTraSettings.ScaleTypeI.PercentDC)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 2]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 3]).ToString("N1");
                        }
                        else if (scaleTypeI == BraleTraSettings.ScaleTypeI.Percent1F)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 4]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 5]).ToString("N1");
                        }
                        else
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[0]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS + 1]).ToString("N1");
                        }
                    } break;
                case BraleTraSettings.Input.AI1:
                case BraleTraSettings.Input.AI2:
                case BraleTraSettings.Input.AI3:
                case BraleTraSettings.Input.AI4:
                case BraleTraSettings.Input.AI5:
                case BraleTraSettings.Input.AI6:
                case BraleTraSettings.Input.AI7:
                case BraleTraSettings.Input.AI8:
                    // Type 0 reads the scale type as for E inputs; an AI input beyond the end of
                    // aiTypes throws.
                    if (this.aiTypes[inputSignal - BraleTraSettings.Input.AI1] == 0)
                    {
                        BraleTraSettings.ScaleTypeE scaleType = (BraleTraSettings.ScaleTypeE)(settings[BraleTraSettings.Setting.ScaleType].Value);
                        if (scaleType == BraleTraSettings.ScaleTypeE.PercentDC)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 2]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 3]).ToString("N1");
                        }
                        else if (scaleType == BraleTraSettings.ScaleTypeE.Percent1F)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 4]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 5]).ToString("N1");
                        }
                        else
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[0]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS + 1]).ToString("N1");
                        }

                        
                    }
                    else if (this.aiTypes[inputSignal - BraleTraSettings.Input.AI1] == 1)
                    {
                        BraleTraSettings.ScaleTypeI scaleTypeI = (BraleTraSettings.ScaleTypeI)(settings[BraleTraSettings.Setting.ScaleType].Value);
                        if (scaleTypeI == BraleTraSettings.ScaleTypeI.PercentDC)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (1 * NBR_HARMONICS_ROWS) + 2]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 2]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 3]).ToString("N1");
                        }
                        else if (scaleTypeI == BraleTraSettings.ScaleTypeI.Percent1F)
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[(2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row + (2 * NBR_HARMONICS_ROWS) + 4]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 4]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[(3 * NBR_HARMONICS_ROWS) + 5]).ToString("N1");
                        }
                        else
                        {
                            dataGridViewLevels.Rows[0].Cells["harmonicsLevelsColumn"].Value = (data[0]).ToString(levelsFormat);
                            for (int row = 1; row <= NBR_HARMONICS; row++)
                            {
                                dataGridViewLevels.Rows[row].Cells["harmonicsLevelsColumn"].Value = (data[row]).ToString(levelsFormat);
                            }

                            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS]).ToString("N1");
                            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = (data[NBR_HARMONICS_ROWS + 1]).ToString("N1");
                        }

                    }
                    break;
            }
        }

        /// <summary>
        /// Clears all the displayed values
        /// </summary>
        public void Clear()
        {
            // Rows 0 to 40 inclusive, all 41 level rows; UpdateScale takes an empty row 0 to mean
            // a cleared table.
            for (int i = 0; i <= NBR_HARMONICS; i++)
            {
                dataGridViewLevels.Rows[i].Cells["harmonicsLevelsColumn"].Value = "";
            }

            dataGridViewDistortion.Rows[0].Cells["distortionLevelColumn"].Value = "";
            dataGridViewDistortion.Rows[1].Cells["distortionLevelColumn"].Value = ""; 
        }

        public void Translate()
        {
            // Before OnLoad adds the rows there is no row 0 to relabel; only row 0 has a
            // translated label, since the harmonic rows read "n f".
            if(dataGridViewLevels != null && dataGridViewLevels.Rows.Count > 0)
            {
                dataGridViewLevels.Rows[0].Cells["harmonicsColumn"].Value = Strings.LKEY_100;
            }
        }

        #region Private methods

        /// <summary>
        /// Initializes the harmonics levels
        /// </summary>
        private void InitializeHarmonicsLevels()
        {
            // Fill columns
            dataGridViewLevels.Rows.Clear();
            // Clearing first keeps exactly 41 rows, which UpdateData, UpdateScale and Clear index
            // up to row 40.
            dataGridViewLevels.Rows.Add(NBR_HARMONICS_ROWS);

            // Row 0 is the DC row; rows 1 to 40 read "1 f" to "40 f".
            dataGridViewLevels.Rows[0].Cells["harmonicsColumn"].Value = Strings.LKEY_100;

            for (int row = 1; row < dataGridViewLevels.Rows.Count; row++)
            {
                dataGridViewLevels.Rows[row].Cells["harmonicsColumn"].Value = row.ToString() + " f";
            }
        }

        /// <summary>
        /// Initializes the distortion levels
        /// </summary>
        private void InitializeDistortionLevels()
        {
            // Fill columns
            dataGridViewDistortion.Rows.Clear();
            dataGridViewDistortion.Rows.Add(NBR_DISTORTION_ROWS);

            dataGridViewDistortion.Rows[0].Cells["distortionColumn"].Value = Strings.LKEY_101;
            dataGridViewDistortion.Rows[1].Cells["distortionColumn"].Value = Strings.LKEY_101 +" 1";
        }

        /// <summary>
        /// Initializes the splitter
        /// </summary>
        private void InitializeSplitter()
        {
            // Only if panel's height is non-zero
            if (this.Height <= 0)
                return;

            // Find our best space
            int height = this.Height;
            // The levels get whatever is left after the distortion header and rows, so the
            // distortion table shows in full; with 18-pixel rows, its two rows take 36 pixels.
            height -= dataGridViewDistortion.ColumnHeadersHeight;
            // The visible rows are all the rows; Mono counts no row for the None filter.
            height -= dataGridViewDistortion.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
            height -= splitContainer.SplitterWidth + 2;
            height -= splitContainer.Margin.Vertical;

            // Make sure we are positive
            if (height < 0)
                height = 0;

            // Set the splitter distance
            splitContainer.SplitterDistance = height;
        }

        #endregion

        #region Event handler


        private void OnVisibleChanged(object sender, EventArgs e)
        {
            BraleTraModule module = BraleTra.GetApp().Module;

            // When the module or its form is missing, the menu check is left as it is.
            if(module == null)
                return;

            if (module.ModuleForm == null)
                return;

            // The menu check follows visibility, and HideOnClose makes closing a hide, so closing
            // the panel also clears the check.
            if (!this.Visible)
            {
                ((BraleTraModuleForm)module.ModuleForm).CheckLevelsMenu = false;
            }
            else
            {
                ((BraleTraModuleForm)module.ModuleForm).CheckLevelsMenu = true;
            }
        }

        /// <summary>
        /// On resize, update the splitter's location
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            // Each resize keeps the distortion table at its full height and gives the rest to the
            // levels.
            InitializeSplitter();
        }

        /// <summary>
        /// On load this windows content
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // The rows must exist before Translate, UpdateData, UpdateScale or Clear index into
            // them.
            InitializeHarmonicsLevels();
            InitializeDistortionLevels();
            // The splitter leaves room for the distortion rows, which exist only from here on.
            InitializeSplitter();

            // Drops the cell a grid selects on its own when shown, so no value starts out
            // highlighted.
            dataGridViewLevels.ClearSelection();
            dataGridViewDistortion.ClearSelection();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraleTraLevelsPanel));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.dataGridViewLevels = new System.Windows.Forms.DataGridView();
            this.harmonicsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.harmonicsLevelsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewDistortion = new System.Windows.Forms.DataGridView();
            this.distortionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.distortionLevelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDistortion)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.ForeColor = System.Drawing.Color.Black;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 3);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.dataGridViewLevels);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.dataGridViewDistortion);
            this.splitContainer.Size = new System.Drawing.Size(205, 505);
            this.splitContainer.SplitterDistance = 360;
            this.splitContainer.TabIndex = 1;
            // 
            // dataGridViewLevels
            // 
            this.dataGridViewLevels.AllowUserToAddRows = false;
            this.dataGridViewLevels.AllowUserToDeleteRows = false;
            this.dataGridViewLevels.AllowUserToResizeRows = false;
            this.dataGridViewLevels.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewLevels.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLevels.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewLevels.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ScrollBar;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLevels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewLevels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLevels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.harmonicsColumn,
            this.harmonicsLevelsColumn});
            this.dataGridViewLevels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewLevels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewLevels.EnableHeadersVisualStyles = false;
            this.dataGridViewLevels.GridColor = System.Drawing.SystemColors.ScrollBar;
            this.dataGridViewLevels.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewLevels.Name = "dataGridViewLevels";
            this.dataGridViewLevels.ReadOnly = true;
            this.dataGridViewLevels.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ScrollBar;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLevels.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewLevels.RowHeadersVisible = false;
            this.dataGridViewLevels.RowHeadersWidth = 21;
            this.dataGridViewLevels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLevels.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewLevels.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewLevels.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLevels.RowTemplate.Height = 18;
            this.dataGridViewLevels.RowTemplate.ReadOnly = true;
            this.dataGridViewLevels.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewLevels.Size = new System.Drawing.Size(205, 360);
            this.dataGridViewLevels.TabIndex = 0;
            // 
            // harmonicsColumn
            // 
            this.harmonicsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.harmonicsColumn.FillWeight = 30F;
            this.harmonicsColumn.HeaderText = "Levels";
            this.harmonicsColumn.Name = "harmonicsColumn";
            this.harmonicsColumn.ReadOnly = true;
            this.harmonicsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // harmonicsLevelsColumn
            // 
            this.harmonicsLevelsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.harmonicsLevelsColumn.FillWeight = 70F;
            this.harmonicsLevelsColumn.HeaderText = "[ % ]";
            this.harmonicsLevelsColumn.Name = "harmonicsLevelsColumn";
            this.harmonicsLevelsColumn.ReadOnly = true;
            this.harmonicsLevelsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewDistortion
            // 
            this.dataGridViewDistortion.AllowUserToAddRows = false;
            this.dataGridViewDistortion.AllowUserToDeleteRows = false;
            this.dataGridViewDistortion.AllowUserToResizeRows = false;
            this.dataGridViewDistortion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewDistortion.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewDistortion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewDistortion.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.ScrollBar;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDistortion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewDistortion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewDistortion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.distortionColumn,
            this.distortionLevelColumn});
            this.dataGridViewDistortion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewDistortion.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewDistortion.EnableHeadersVisualStyles = false;
            this.dataGridViewDistortion.GridColor = System.Drawing.SystemColors.ScrollBar;
            this.dataGridViewDistortion.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewDistortion.Name = "dataGridViewDistortion";
            this.dataGridViewDistortion.ReadOnly = true;
            this.dataGridViewDistortion.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.ScrollBar;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewDistortion.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewDistortion.RowHeadersVisible = false;
            this.dataGridViewDistortion.RowHeadersWidth = 21;
            this.dataGridViewDistortion.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDistortion.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewDistortion.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewDistortion.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDistortion.RowTemplate.Height = 18;
            this.dataGridViewDistortion.RowTemplate.ReadOnly = true;
            this.dataGridViewDistortion.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewDistortion.Size = new System.Drawing.Size(205, 141);
            this.dataGridViewDistortion.TabIndex = 0;
            // 
            // distortionColumn
            // 
            this.distortionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.distortionColumn.FillWeight = 30F;
            this.distortionColumn.HeaderText = "Distortion";
            this.distortionColumn.Name = "distortionColumn";
            this.distortionColumn.ReadOnly = true;
            this.distortionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // distortionLevelColumn
            // 
            this.distortionLevelColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.distortionLevelColumn.FillWeight = 70F;
            this.distortionLevelColumn.HeaderText = "[ % ]";
            this.distortionLevelColumn.Name = "distortionLevelColumn";
            this.distortionLevelColumn.ReadOnly = true;
            this.distortionLevelColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BraleTraLevelsPanel
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(205, 511);
            this.Controls.Add(this.splitContainer);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BraleTraLevelsPanel";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
            this.Load += new System.EventHandler(this.OnLoad);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.Resize += new System.EventHandler(this.OnResize);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDistortion)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
