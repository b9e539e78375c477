// Stand-in for the instrument framework's translation classes, written from their callers.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.Localization
{
    /// <summary>A window whose texts come from its assembly's translation resources.</summary>
    public interface ITranslatableContainer
    {
        ResourceManager GetRessMgr();
    }

    /// <summary>
    /// The user-interface language and the windows that follow it.
    /// </summary>
    public static class LVLanguage
    {
        private static Hashtable sProviders = new Hashtable();
        private static Hashtable sManagers = new Hashtable();

        /// <summary>Each translatable container with its language property provider.</summary>
        public static Hashtable LanguagePropertyProviderHashtable
        {
            get { return sProviders; }
        }

        /// <summary>
        /// Sets the UI culture, then translates every registered container again.
        /// </summary>
        public static void SetLanguage(string language)
        {
            CultureInfo culture = new CultureInfo(language);
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            foreach (DictionaryEntry entry in new Hashtable(sProviders))
            {
                Control control = entry.Key as Control;
                if (control != null && control.IsDisposed)
                    continue;
                LVLanguagePropertyProvider provider = entry.Value as LVLanguagePropertyProvider;
                if (provider != null)
                    provider.Translate(entry.Key as ITranslatableContainer);
                if (entry.Key is LVSettingsPanel)
                    ((LVSettingsPanel)entry.Key).SetLanguage(language);
                if (entry.Key is LVModuleForm)
                    ((LVModuleForm)entry.Key).OnTranslate(entry.Key, EventArgs.Empty);
            }
        }

        /// <summary>The manager of the assembly's Resources.Translation.Strings resources.</summary>
        public static ResourceManager GetTranslateResManager(Assembly assembly)
        {
            lock (sManagers)
            {
                ResourceManager manager = (ResourceManager)sManagers[assembly];
                if (manager == null)
                {
                    foreach (string name in assembly.GetManifestResourceNames())
                    {
                        if (name.EndsWith(".Resources.Translation.Strings.resources"))
                            manager = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
                    }
                    sManagers[assembly] = manager;
                }
                return manager;
            }
        }

        internal static string Translate(ResourceManager manager, string key)
        {
            string text = (manager != null && key != null) ? manager.GetString(key) : null;
            return text ?? key;
        }
    }

    /// <summary>Sets control properties from translation keys on the control's own thread.</summary>
    public static class LVThreadSafe
    {
        public static void SetPropertyFromResKey(Control control, Type resClass, string key, string property)
        {
            SetPropertyFromResKey(control, resClass, key, property, null);
        }

        /// <summary>
        /// Reads the key's text through the resource class's ResourceManager and sets the named
        /// property of the control.
        /// </summary>
        public static void SetPropertyFromResKey(Control control, Type resClass, string key, string property, object[] index)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(delegate { SetPropertyFromResKey(control, resClass, key, property, index); }));
                return;
            }
            ResourceManager manager = (ResourceManager)resClass.GetProperty("ResourceManager",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null, null);
            control.GetType().GetProperty(property).SetValue(control, LVLanguage.Translate(manager, key), index);
        }
    }
}

namespace RaltaLia.Windows.Forms
{
    using RaltaLia.Localization;

    /// <summary>
    /// Gives components a translation key; their Text is set from it now and at each language
    /// change.
    /// </summary>
    public class LVLanguagePropertyProvider : Component
    {
        private Hashtable mKeys = new Hashtable();
        private ResourceManager mManager;

        public LVLanguagePropertyProvider(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Sets the component's Text from the key, in the calling assembly's translations.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTranslationID(object component, string key)
        {
            if (mManager == null)
                mManager = LVLanguage.GetTranslateResManager(Assembly.GetCallingAssembly());
            mKeys[component] = key;
            Apply(component, key, mManager);
        }

        internal void Translate(ITranslatableContainer container)
        {
            ResourceManager manager = container != null ? container.GetRessMgr() : mManager;
            foreach (DictionaryEntry entry in mKeys)
                Apply(entry.Key, (string)entry.Value, manager);
        }

        private static void Apply(object component, string key, ResourceManager manager)
        {
            PropertyInfo text = component.GetType().GetProperty("Text", typeof(string));
            if (text != null)
                text.SetValue(component, LVLanguage.Translate(manager, key), null);
        }
    }
}
