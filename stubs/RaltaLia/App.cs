// Stand-in for the instrument framework's application classes (application, instrument, module,
// window proxy), written from their callers in the instrument.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using RaltaLia.AcqInterfaces;
using RaltaLia.Instruments;
using RaltaLia.LVDacEms.LVEmsCommon;

namespace RaltaLia
{
    public interface IInitializable
    {
        int Initialize();
    }

    /// <summary>
    /// The running application: one per process, found with GetApp.
    /// </summary>
    public class LVApp : MarshalByRefObject
    {
        private static LVApp sApp;

        protected Form mMainForm;
        protected LVCommonSettings mSettings;
        protected IntPtr mWndParent;

        public LVApp()
        {
            sApp = this;
        }

        public static LVApp GetApp()
        {
            return sApp;
        }

        /// <summary>The application if it is of that type, else null.</summary>
        public static LVApp GetApp(Type type)
        {
            return (type != null && type.IsInstanceOfType(sApp)) ? sApp : null;
        }

        public LVModule Module
        {
            get { return LVModule.sCurrent; }
        }

        public Form MainForm
        {
            get { return mMainForm; }
        }

        public LVCommonSettings Settings
        {
            get { return mSettings; }
        }

        /// <summary>Handle of the host window that owns the application's windows.</summary>
        public IntPtr GetWndParent()
        {
            return mWndParent;
        }

        public virtual void Dispose()
        {
            if (sApp == this)
                sApp = null;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// An application started by the acquisition host, which hands it the host's factory.
    /// </summary>
    public class LVInstrument : LVApp
    {
        protected internal IFactory mAcqFactory;

        public LVInstrument(IFactory factory, string mainWindowHandle)
        {
            mAcqFactory = factory;
            mWndParent = new IntPtr(long.Parse(mainWindowHandle, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The logic of an instrument: its settings, its windows and its acquisition.
    /// </summary>
    public abstract class LVModule : MarshalByRefObject
    {
        internal static LVModule sCurrent;

        protected LVCommonSettings mSettings;
        private ArrayList mControls = new ArrayList();

        public LVModule()
        {
            sCurrent = this;
        }

        public LVCommonSettings Settings
        {
            get { return mSettings; }
        }

        /// <summary>The module's windows; the first form is the module form.</summary>
        public IList Controls
        {
            get { return mControls; }
        }

        public Form ModuleForm
        {
            get
            {
                foreach (object o in mControls)
                {
                    if (o is Form)
                        return (Form)o;
                }
                return null;
            }
        }

        /// <summary>The host's factory, once the instrument exists.</summary>
        public IFactory AcqFactory
        {
            get
            {
                LVInstrument app = LVApp.GetApp() as LVInstrument;
                return app != null ? app.mAcqFactory : null;
            }
        }

        /// <summary>Port of the instrument's own remoting channel.</summary>
        public int ClientPort { get; set; }

        public abstract void StartInstrument(Type instrument);

        protected abstract void InitializeAcq();

        protected virtual void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
        {
        }

        protected virtual void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
        }

        protected virtual void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
        }

        public virtual void Dispose()
        {
            if (sCurrent == this)
                sCurrent = null;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// What the host may ask of the instrument's main window, served over remoting.
    /// </summary>
    public abstract class LVAppFormProxy : MarshalByRefObject, IWindowsFormProxy
    {
        protected Form mInstrumentMainForm;
        protected bool mInstrumentIsClosing;

        protected delegate void SetLanguageGoodThread(string language);
        protected delegate void GetTableSettingThreadSafe(ref string instrument, ref string instrumentName, ref ArrayList setting);
        protected delegate void GetTableDataThreadSafe(ref ArrayList data);
        protected delegate void AIChangedThreadSafe(int[] types);
        protected delegate void UnitsChangedThreadSafe(int unitsType);

        public LVAppFormProxy(Form f)
        {
            mInstrumentMainForm = f;
            f.Closing += delegate { mInstrumentIsClosing = true; };
        }

        public abstract void Close();
        public abstract void SetLanguage(string language);
        public abstract void GetTableSetting(ref string instrument, ref string instrumentName, ref ArrayList setting);
        public abstract void GetTableData(ref ArrayList data);
        public abstract IEmsSerializable GetSettings();
        public abstract void SetSettings(IEmsSerializable settings, string daiVersion);
        public abstract void AIChanged(int[] types);
        public abstract void UnitsChanged(int unitsType);
        public abstract void SetACNetwork(LVEmsGlobal.ACNetwork network);
        public abstract void SetConnectionState(string serialNumber, LVEmsGlobal.ConnectionState state);
        public abstract LVEmsGlobal.ConnectionState GetConnectionState();

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
