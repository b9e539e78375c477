using System;
using System.Collections;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.LVDacEms.LVEmsCommon;
using RaltaLia.AcqInterfaces;
using System.Diagnostics;

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
    /// Fabrique qui permet d'obtenir des instances de certains objets.
    /// </summary>
    public sealed class BraleTraFactory : MarshalByRefObject, IFactory
    {
        #region Variables internes

        private Hashtable mRemoteObjects = new Hashtable();
        #endregion

        /// <summary>
        /// Constructeur.
        /// </summary>
        public BraleTraFactory()
            : base()
        {
            Trace.WriteLine("Création d'une instance de " 
                + this.GetType().FullName);
        }
        #region Methods public
        /// <summary>
        /// Crée une nouvelle instance de l'objet spécifié.
        /// </summary>
        /// <param name="interfaceType">Type de l'instance à créer.</param>
        /// <param name="args">Args de création des instances du type fourni</param>
        /// <returns>Une nouvelle instance.</returns>
        public object CreateInstance(Type interfaceType, object[] args)
        {
            // Dispatch is on the short type name only, so an interface of the same name from any
            // namespace matches.
            string name = interfaceType.Name;
            object obj = null;
            switch (name)
            {
                case "IInstrument":
                     // Returns the existing application instance registered for BraleTra rather
                     // than creating one; this is null until the BraleTra constructor has run.
                     obj = LVApp.GetApp(typeof(BraleTra));
                    break;
                case "IWindowsFormProxy":
                    Form form = BraleTra.GetApp().MainForm;
                    // Returns null when the application has no main form yet.
                    if (form == null)
                        break;
                    obj = new BraleTraFormProxy(form);
                    break;
                default:
                    // Any other requested interface type is rejected with an exception naming it.
                    throw new Exception("Le type " 
                        + interfaceType.FullName 
                        + " n'est pas connu de " 
                        + this.GetType().FullName);
            }
            return obj;
        }

        #region IFactory Members
        /// <summary>
        /// Obtient une instance de n'importe quel type.
        /// </summary>
        /// <param name="type">Type d'instance.</param>
        /// <returns>Une instance du type spécifié.</returns>
        public object GetInstanceOf(Type type)
        {
            // Only CreateInstance is served by this factory.
            throw new NotSupportedException();
        }
        #endregion

        #region IFactoryWithMultiInstance Members
        /// <summary>
        /// Crée une nouvelle instance de l'objet spécifié.
        /// </summary>
        /// <param name="type">Type de l'instance à créer.</param>
        /// <param name="index">L'index à associé a la nouvelle instance.</param>
        /// <param name="args">Args de création des instances du type fourni</param>
        /// <returns>Une nouvelle instance.</returns>
        public object CreateMultiInstance(Type type, int index, object[] args)
        {
            //Should be not used with a single instance
            return null;
        }

        /// <summary>
        /// Obtient l'instance associé a l'index spécifié.
        /// </summary>
        /// <param name="type">Type d'instance.</param>
        /// <param name="index">Index de l'instance que l'on désire obtenir.</param>
        /// <returns>Une instance du type.</returns>
        public object GetMultiInstanceOf(Type type, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Permet de l'obtenir le nombre d'instance de l'objet spécifié.
        /// </summary>
        /// <param name="type">Type des instances à retourner.</param>
        /// <returns></returns>
        public int GetNbInstance(Type type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Do not remove this method
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps remoting from disconnecting this singleton after idle time; with
            // the default lease, clients would start getting errors once it expired.
            return null;
        }
        #endregion
        #endregion methods
    }
}
