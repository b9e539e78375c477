using System;
using System.Diagnostics;
using System.Reflection;
using RaltaLia;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia.Instruments.BraleTra
{
	/// <summary>
	/// Configuration générale de l'application.
	/// </summary>
	public class BraleTraAppSettings : RaltaLia.LVCommonSettings
	{
		/// <summary>
		/// Index des options de configuration.
		/// </summary>
		public enum Setting
		{
			/// <summary>
			/// Each value is the position of its setting in mSettings; the constructor adds them in
			/// this order and the indexer relies on it.
			/// </summary>
			Language = 0,
			Version,
			FromYear,
			ToYear,
		}

		/// <summary>
		/// Constructeur.
		/// </summary>
		public BraleTraAppSettings()
		{
			mSettings.Add( new LVSetting("en", 0, typeof(string), null) );


			FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			mSettings.Add( new LVSetting(info.ProductVersion, 1, typeof(string)) );	// Version

			// Fixed start year.
			mSettings.Add( new LVSetting(2009, 2, typeof(int)) );						// FromYer

			// Read once at construction, so it holds the year the settings object was built.
			mSettings.Add( new LVSetting(DateTime.Now.Year, 3, typeof(int)) );			// ToYear	
		}

		/// <summary>
		/// Permet d'obtenir la configuration spécifiée.
		/// </summary>
		public new LVSetting this[Setting s] { get { return base[(int)s]; } }
	}
}
