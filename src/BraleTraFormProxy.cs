/*
 * Wraps an instrument window so that callers on other threads can drive it. Most overrides check
 * InvokeRequired; when called off the window's thread, they re-run themselves through
 * Control.Invoke with a delegate of the same signature, which blocks until the window's thread
 * finishes. On the window's thread they cast the form to BraleTraModuleForm and forward the call,
 * or for settings they go through the module returned by BraleTra.GetApp(). SetConnectionState and
 * GetConnectionState skip that check and call the form directly on the calling thread.
 */
#region Namespace
using System.Collections;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Localization;
using RaltaLia.LVDacEms.LVEmsCommon;
#endregion

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Proxy du module de visualisation.
    /// </summary>
    public class BraleTraFormProxy : LVAppFormProxy
	{
		#region Constructeur
		/// <summary>
		/// Initialise une nouvelle instance
		/// </summary>
		/// <param name="f">Instance du module de visualisation.</param>
		public BraleTraFormProxy(Form f)
            : base(f)
		{
		}
		#endregion

		#region Méthodes membres
        /// <summary>
        /// Ferme l'instance du module de visualisation.
        /// </summary>
        public override void Close()
		{
            // Invoke re-enters Close on the window's thread, and the return keeps the caller's
            // thread from closing the form a second time.
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new MethodInvoker(Close));
                return;
            }
            ((BraleTraModuleForm)mInstrumentMainForm).releaseParent();
			mInstrumentMainForm.Close();
		}


	    public override void SetLanguage(string language)
        {
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new SetLanguageGoodThread(SetLanguage),
                    new object[] { language });
                return;
            }

            // While the instrument is closing, the language change is dropped. Otherwise it is
            // applied globally and stored in the Language entry of the application settings, which
            // is index 0 with a default of "en".
            if (!this.mInstrumentIsClosing)
            {
                LVLanguage.SetLanguage(language);
                BraleTra.GetApp().Settings[(int)BraleTraAppSettings.Setting.Language].Value = language;
            }
        }

		/// <summary>
		/// Obtient l'entête du tableau des mesures.
		/// </summary>
		/// <param name="instrument">Le numéro de série de l'instrument</param>
		/// <param name="instrumentName">Le nom de l'instrument.</param>
		/// <param name="setting">Liste des noms des colonnes.</param>
		public override void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting)
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                // Ref arguments cannot cross Invoke directly, so they travel in an object array.
                // Reflection writes the values set by the re-entered call back into that array,
                // and the following lines copy them out to the caller's ref parameters.
                object[] param = { instrument, instrumentName, setting };
                this.mInstrumentMainForm.Invoke(new GetTableSettingThreadSafe(GetTableSetting), param);
                instrument =(string) param[0];
                instrumentName = (string)param[1];
                setting =(ArrayList) param[2];
                return;
            }
            ((BraleTraModuleForm)mInstrumentMainForm).GetTableSetting(ref instrument, ref instrumentName, ref setting);
		}

		/// <summary>
		/// Obtient les données du tableau des mesures.
		/// </summary>
		/// <param name="data">Sert pour passer les données</param>
        public override void GetTableData(ref ArrayList data)
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                object[] param = { data };
                // This is the same round trip as in GetTableSetting: the list assigned on the
                // window's thread comes back through param[0].
                this.mInstrumentMainForm.Invoke(new GetTableDataThreadSafe(GetTableData), param);
                data = (ArrayList)param[0];
                return;
            }
            ((BraleTraModuleForm)mInstrumentMainForm).GetTableData(ref data);
		}

		/// <summary>
		/// Obtient les settings en format LVEmsSeriablization (point 2.2.15)
		/// </summary>
		/// <returns></returns>
        public override IEmsSerializable GetSettings()
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                // The settings built on the window's thread come back as Invoke's object result
                // and are cast to IEmsSerializable.
                return (IEmsSerializable)mInstrumentMainForm.Invoke(new GetSettingsThreadSafe(GetSettings));
            }
			BraleTraModule module = BraleTra.GetApp().Module;
            // The module fills a fresh object through the ref parameter, so each call returns a
            // new snapshot.
            BraleTraEmsSerializable settings = new BraleTraEmsSerializable();
			module.GetSettings(ref settings);
			return settings;
		}

		/// <summary>
		/// Permet de restaurer la configuration de l'instrument en format LVEmsSeriablization (point 2.2.15)
		/// </summary>
		/// <param name="harmonicDeserialize"></param>
		public override void SetSettings( IEmsSerializable harmonicDeserialize, string daiVersion )
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new SetSettingsThreadSafe(SetSettings), new object[] { harmonicDeserialize, daiVersion });
                return;
            }
			BraleTraModule module = BraleTra.GetApp().Module;
			// The argument must be a BraleTraEmsSerializable; any other IEmsSerializable makes
			// this cast throw InvalidCastException.
			module.SetSettings((BraleTraEmsSerializable)harmonicDeserialize);
		}

		public override void AIChanged(int[] types)
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                // The int array is wrapped as the single element of the argument array, so Invoke
                // hands it to AIChanged as one parameter instead of spreading it.
                mInstrumentMainForm.Invoke(new AIChangedThreadSafe(AIChanged),
                    new object[] { types });
                return;
            }
			((BraleTraModuleForm)mInstrumentMainForm).AIChanged(types);
		}
		
		public override void UnitsChanged(int unitsType)
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new UnitsChangedThreadSafe(UnitsChanged),
                    new object[] { unitsType });
                return;
            }
            ((BraleTraModuleForm)mInstrumentMainForm).UnitsChanged(unitsType);
		}

		public override void SetACNetwork(RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal.ACNetwork network)
		{
            if (this.mInstrumentMainForm.InvokeRequired)
            {
                mInstrumentMainForm.Invoke(new SetACNetworkThreadSafe(SetACNetwork), new object[] { network });
                return;
            }
            ((BraleTraModuleForm)mInstrumentMainForm).SetACNetwork(network);
		}

		public override void SetConnectionState(string serialNumber, RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal.ConnectionState state)
		{
            ((BraleTraModuleForm)mInstrumentMainForm).SetConnectionState(serialNumber, state);
		}

		public override RaltaLia.LVDacEms.LVEmsCommon.LVEmsGlobal.ConnectionState GetConnectionState()
		{
			return ((BraleTraModuleForm)mInstrumentMainForm).GetConnectionState();
		}

		/// <summary>
		/// Each delegate mirrors the signature of the method it calls back into, which
		/// Control.Invoke requires.
		/// </summary>
		private delegate IEmsSerializable GetSettingsThreadSafe();
		private delegate void SetSettingsThreadSafe(IEmsSerializable settings, string daiVersion);
		private delegate void SetACNetworkThreadSafe(LVEmsGlobal.ACNetwork network);

		#endregion
	}
}
