/*
 * Builds the instrument's colour configuration as six LVSetting entries. Each entry holds a
 * default colour, its position from the Setting enum, three localization keys, the Color type, a
 * single "Color" category and a validator restricted to System.Drawing.Color. The enum-typed
 * indexer turns a Setting value into the integer index of the base collection. OnSettingsChanged
 * is overridden with an empty body, so a changed colour triggers nothing from this class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Localization;
using RaltaLia.Instruments.BraleTra;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
	/// Configuration des couleurs de l'instrument.
	/// </summary>
	public class BraleTraColorSettings : RaltaLia.LVCommonSettings
    {
        #region Class Enum
		/// <summary>
		/// Permet de spécifier les index de l'option de configuration.
		/// </summary>
        public enum Setting
        {
			/// <summary>
			/// Values run from 0 to 5 in declaration order. Each one is passed as the index of its
			/// LVSetting and is reused by the indexer, so a new colour needs both a member here and
			/// a matching Add call.
			/// </summary>
			Background = 0, Graduations, Grid, Cursor1, Cursor2, Components
        }
		#endregion Class Enum

		#region Constructeur
		/// <summary>
		/// Constructeur.
		/// </summary>
		public BraleTraColorSettings()
		{
			// Every entry shares "LKEY_102" as its second key, while its first and third keys are
			// its own; every entry also carries the same category and type validator.
			mSettings.Add( new RaltaLia.LVSetting(Color.Black, (int)Setting.Background, "LKEY_103", "LKEY_102", "LKEY_109", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));

			mSettings.Add( new RaltaLia.LVSetting(Color.White, (int)Setting.Graduations, "LKEY_104", "LKEY_102", "LKEY_110", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));

			mSettings.Add( new RaltaLia.LVSetting(Color.White, (int)Setting.Grid, "LKEY_105", "LKEY_102", "LKEY_111", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));

			// The two cursors get different defaults, red here and cornflower blue next, while
			// Graduations and Grid above both default to white.
			mSettings.Add( new RaltaLia.LVSetting(Color.Red, (int)Setting.Cursor1, "LKEY_106", "LKEY_102", "LKEY_112", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));
			
			mSettings.Add( new RaltaLia.LVSetting(Color.CornflowerBlue, (int)Setting.Cursor2, "LKEY_107", "LKEY_102", "LKEY_113", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));
			
			mSettings.Add( new RaltaLia.LVSetting(Color.Cyan, (int)Setting.Components, "LKEY_108", "LKEY_102", "LKEY_114", typeof(System.Drawing.Color),
				new LVSettingCategory[]{new LVSettingCategory("Color")}, null, new RaltaLia.IValidater[]{new RaltaLia.LVTypeValidater(typeof(System.Drawing.Color))}));
		}
        #endregion Constructor

        #region Fonction Membre
        /// <summary>
        /// Permet d'obtenir la configuration spécifiée.
        /// </summary>
        /// <param name="s">La configuration à obtenir.</param>
        public new LVSetting this[Setting s] { get { return base[(int)s]; } }
       
		/// <summary>
		/// Permet de redéfinir le comportement de l'application quand un setting à changé.
		/// </summary>
		/// <remarks>sender &amp; e à null</remarks>
		/// <param name="sender">Pas utilisé</param>
		/// <param name="e">Pas utilisé</param>
		protected override void OnSettingsChanged(object sender, EventArgs e)
		{
		}	
        #endregion Method
    }
}
