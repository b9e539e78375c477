#region Namespace
using RaltaLia.AcqInterfaces;
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
#endregion

namespace RaltaLia.Instruments.BraleTra
{

    /// <summary>
    /// Application principale de l'instrument
    /// </summary>
    public class BraleTra : LVInstrument, IInstrument, IDisposable,
        ISavingStateInstrument
    {
        #region Événements

        /// <summary>
        /// Événement qui est généré lorsqu'on demande la fermeture 
        /// de la fenêtre principale de l'application.
        /// </summary>
        public event InstrumentClosingHandler Closing;

        /// <summary>
        /// Événement qui est généré lorsque la fenêtre principale de l'application
        /// est chargée.
        /// </summary>
        public event InstrumentLoadedHandler Loaded;


        /// <summary>
        /// Événement qui est généré lorsqu'on cherche à sauvegarder l'état courant de 
        /// l'instrument.
        /// </summary>
        public event InstrumentSavingStateHandler SavingState;

        #endregion

        #region Attributs

        /// <summary>
        /// Référence vers le module logique de l'instrument
        /// </summary>
        protected BraleTraModule module;

        /// <summary>
        /// Type de l'instrument. Utiliser par le factory pour
        /// crée une instance.
        /// </summary>
        protected static Type HarmonicType;

        /// <summary>
        /// Configuration de l'application
        /// </summary>
        protected BraleTraAppSettings appSettings;

        /// <summary>
        /// Index de l'instance de l'instrument
        /// </summary>
        private int instance;
        #endregion

        #region Constructeur

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="uri">Chemin du serveur .Net Remoting</param>
        /// <param name="harmonicModule">Instance du module logique</param>
        public BraleTra(BraleTraModule harmonicModule, string uri, string ahMainWnd, int index) 
            : base((IFactory)Activator.GetObject(typeof(IFactory), uri), ahMainWnd)
        {
            //Initialise le remoting de l'instrument pour conserver ses dépendances
            //envers "LVDacEmsAcq" en dehors du remoting et libérer la mémoire intelligemment
            //lorsque l'application quitte.
            InitRemoteService(typeof(BraleTra), typeof(BraleTraFactory),
                harmonicModule.ClientPort);

            // Kept so the Closing and Loaded event args can tell listeners which instance raised
            // them.
            instance = index;
            mMainForm = harmonicModule.ModuleForm;
            module = harmonicModule;

            //Construit la liste des settings pour conserver la langue
            HarmonicType = this.GetType();
            // The form proxy writes the language into these settings by
            // BraleTraAppSettings.Setting index, so that enum must keep matching the order
            // settings are added in.
            mSettings = new BraleTraAppSettings();

            // Closing the form saves state, raises Closing, then disposes this instance, so the
            // instance cannot be used after the form has closed.
            mMainForm.Closed += new EventHandler(OnMainFormClosing);
            mMainForm.Load += new EventHandler(OnMainFormLoading);
        }

        /// <summary>
        /// Permet de forcer la libération des ressources du module logique.
        /// </summary>
        public override void Dispose()
        {
            //Clean all internal event
            mMainForm.Closed -= new EventHandler(OnMainFormClosing);
            // Removing with a new delegate still works: delegates compare equal when target and
            // method match.
            mMainForm.Load -= new EventHandler(OnMainFormLoading);

            //Libere les ressources du module lotique
            this.Module.Dispose();

            //Remove Singleton Pattern Reference
            base.Dispose();
        }

        #endregion

        #region Propriétés
        /// <summary>
        /// Expose la référence de l'usine de création des instances de l'application.
        /// </summary>
        public IFactory AcqFactory
        {
            get
            {
                return (IFactory)mAcqFactory;
            }
        }

        /// <summary>
        /// Permet d'accéder au module logique de l'instrument.
        /// </summary>
        public BraleTraModule Module
        {
            get
            {
                return this.module;
            }
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Démarre la boucle de message principale.
        /// </summary>
        public void run()
        {
            // Blocks the calling thread until mMainForm closes.
            Application.Run(mMainForm);
        }

        /// <summary>
        /// Permet d'obtenir la référence unique du module logique de l'application.
        /// </summary>
        /// <returns>Référence du module logique.</returns>
        public static BraleTra GetApp()
        {
            // HarmonicType is only set by the constructor, so before any instance is built this
            // passes null.
            return (BraleTra)LVApp.GetApp(HarmonicType);
        }

        #endregion


        #region Méthodes privées


        /// <summary>
        /// Initialise les options du serveur .Net Remoting pour l'instrument.
        /// </summary>
        /// <param name="instrumentType">Type de l'instrument</param>
        /// <param name="instrumentFactoryType">Type du factory de l'instrument</param>
        /// <param name="portNumber">Numéro du port d'écoute</param>
        private static  void InitRemoteService(Type instrumentType, Type instrumentFactoryType, int portNumber)
        {
            // The channel name comes from the type's full name, so a second channel for the same
            // instrument type in one process would clash on the name.
            string channelName = instrumentType.FullName + ".Channel";

            IDictionary dico = new Hashtable();
            dico["name"] = channelName;
            dico["port"] = portNumber;
            // With rejectRemoteRequests set, the TCP channel only accepts connections from the
            // local machine.
            dico["rejectRemoteRequests"] = true;

            BinaryServerFormatterSinkProvider binProv =
                new BinaryServerFormatterSinkProvider();
            // Full lets the server deserialize types such as object references and delegates in
            // incoming calls; Low would reject them.
            binProv.TypeFilterLevel = TypeFilterLevel.Full;
            IChannel canal = new TcpChannel(dico, 
                new BinaryClientFormatterSinkProvider(), 
                binProv);

            ChannelServices.RegisterChannel(canal,false);

            // Singleton: every client shares one factory object, published at the factory's short
            // name plus ".rem", e.g. "BraleTraFactory.rem".
            RemotingConfiguration.RegisterWellKnownServiceType(
                instrumentFactoryType,
                instrumentFactoryType.Name + ".rem",
                WellKnownObjectMode.Singleton
                );
        }

        private void OnMainFormClosing(object sender, EventArgs e)
        {
            // State is saved first because SaveState reads settings from the module, which Dispose
            // releases below.
            SaveState();

            if (Closing != null)
            {
                Closing(new LVInstrumentEventArgs(this, this.instance));
            }

            // Unhooks the form handlers and disposes the module.
            Dispose();
        }

        private void SaveState()
        {
            if (SavingState != null)
            {
                // Settings are read from the module registered with LVApp rather than this.module.
                BraleTraModule harmonicModule = BraleTra.GetApp().Module;
                LVDacEms.LVEmsCommon.BraleTraEmsSerializable settings = new LVDacEms.LVEmsCommon.BraleTraEmsSerializable();
                harmonicModule.GetSettings(ref settings);
                SavingState(new LVSavedStateEventArgs(settings,settings.GetType()));
            }
        }

        private void OnMainFormLoading(object sender, EventArgs e)
        {
            int count = 0;
            // Waits up to 10 × 100 ms, about one second, for a Loaded subscriber, pumping messages
            // so the form stays responsive; if none arrives the event is not raised.
            while (Loaded == null && count < 10)
            {
                Application.DoEvents();
                Thread.Sleep(100); 
                count++;
            }
            if (Loaded != null)
            {
                Loaded(new LVInstrumentEventArgs(this, this.instance));
            }
        }

        #endregion
    }
}
