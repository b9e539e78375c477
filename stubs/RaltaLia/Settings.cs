// Stand-in for the instrument framework's settings classes (settings, validators, persistence),
// written from their callers in the instrument.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Xml;

namespace RaltaLia
{
    /// <summary>Checks a value before a setting takes it.</summary>
    public interface IValidater
    {
        bool Validate(object value);
    }

    /// <summary>Accepts only values of the given type.</summary>
    public class LVTypeValidater : IValidater
    {
        private Type mType;

        public LVTypeValidater(Type type)
        {
            mType = type;
        }

        public bool Validate(object value)
        {
            return mType.IsInstanceOfType(value);
        }
    }

    /// <summary>Accepts only numbers within [min, max].</summary>
    public class LVDomainValidater : IValidater
    {
        private float mMin;
        private float mMax;

        public LVDomainValidater(float min, float max)
        {
            mMin = min;
            mMax = max;
        }

        public bool Validate(object value)
        {
            float v = Convert.ToSingle(value);
            return v >= mMin && v <= mMax;
        }
    }

    /// <summary>Section of settings shown together in one settings panel.</summary>
    public class LVSettingCategory
    {
        public LVSettingCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// One setting: an id, a value, and the translation keys of its name, category and description.
    /// </summary>
    public class LVSetting
    {
        private object mValue;
        private IValidater[] mValidaters;

        /// <summary>Raised each time the value is set, even to the same value.</summary>
        public event EventHandler SettingChanged;

        public LVSetting(object value, int id, Type type)
            : this(value, id, type, null)
        {
        }

        public LVSetting(object value, int id, Type type, IValidater[] validaters)
            : this(value, id, null, null, null, type, null, null, validaters)
        {
        }

        public LVSetting(object value, int id, string name, string category, string description, Type type,
            LVSettingCategory[] sections, UITypeEditor editor, IValidater[] validaters)
            : this(value, id, name, category, description, type, sections, editor, validaters, null)
        {
        }

        public LVSetting(object value, int id, string name, string category, string description, Type type,
            LVSettingCategory[] sections, UITypeEditor editor, IValidater[] validaters, string typeConverter)
        {
            mValue = value;
            Id = id;
            Name = name;
            Category = category;
            Description = description;
            ValueType = type;
            Sections = sections ?? new LVSettingCategory[0];
            Editor = editor;
            mValidaters = validaters ?? new IValidater[0];
            TypeConverterName = typeConverter;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Category { get; private set; }
        public string Description { get; private set; }
        public Type ValueType { get; private set; }
        public LVSettingCategory[] Sections { get; private set; }
        public UITypeEditor Editor { get; private set; }
        public string TypeConverterName { get; private set; }

        /// <summary>
        /// A value that a validator refuses is ignored and the old value stays.
        /// </summary>
        public object Value
        {
            get { return mValue; }
            set
            {
                if (!IsValid(value))
                    return;
                mValue = value;
                if (SettingChanged != null)
                    SettingChanged(this, EventArgs.Empty);
            }
        }

        internal bool IsValid(object value)
        {
            foreach (IValidater v in mValidaters)
            {
                if (!v.Validate(value))
                    return false;
            }
            return true;
        }

        /// <summary>Takes a stored value without notifying anyone.</summary>
        internal void LoadValue(object value)
        {
            if (IsValid(value))
                mValue = value;
        }
    }

    /// <summary>A setting whose value is one member of an enum, chosen from a list.</summary>
    public class LVComboBoxSetting : LVSetting
    {
        public LVComboBoxSetting(object value, int id, string name, string category, string description, Type type,
            LVSettingCategory[] sections, UITypeEditor editor, IValidater[] validaters)
            : base(value, id, name, category, description, type, sections, editor, validaters)
        {
        }

        /// <summary>Position of the value in the enum's list, or -1.</summary>
        public int GetIndexFromValue(object value)
        {
            Array values = Enum.GetValues(ValueType);
            for (int i = 0; i < values.Length; i++)
            {
                if (Convert.ToInt64(values.GetValue(i)) == Convert.ToInt64(value))
                    return i;
            }
            return -1;
        }

        public void SetValueFromIndex(int index)
        {
            Value = Enum.GetValues(ValueType).GetValue(index);
        }
    }

    /// <summary>
    /// The settings of one settings object, found by their id.
    /// </summary>
    public class LVSettingCollection : IEnumerable
    {
        private ArrayList mList = new ArrayList();
        private LVCommonSettings mOwner;

        internal LVSettingCollection(LVCommonSettings owner)
        {
            mOwner = owner;
        }

        public void Add(LVSetting setting)
        {
            mList.Add(setting);
            setting.SettingChanged += mOwner.OnSettingChangedInternal;
        }

        public void Remove(LVSetting setting)
        {
            mList.Remove(setting);
            setting.SettingChanged -= mOwner.OnSettingChangedInternal;
        }

        /// <summary>The setting with that id (not position), or null.</summary>
        public LVSetting this[int id]
        {
            get
            {
                foreach (LVSetting s in mList)
                {
                    if (s.Id == id)
                        return s;
                }
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }

    /// <summary>
    /// Base of every settings object.
    /// </summary>
    public class LVCommonSettings
    {
        protected LVSettingCollection mSettings;

        public LVCommonSettings()
        {
            mSettings = new LVSettingCollection(this);
        }

        /// <summary>The setting with that id.</summary>
        public LVSetting this[int id]
        {
            get { return mSettings[id]; }
        }

        internal IEnumerable All
        {
            get { return mSettings; }
        }

        internal void OnSettingChangedInternal(object sender, EventArgs e)
        {
            OnSettingsChanged(sender, e);
        }

        /// <summary>Called with the setting as sender whenever a setting's value is set.</summary>
        protected virtual void OnSettingsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>Writes every setting to the hardware.</summary>
        public virtual void Write()
        {
        }

        /// <summary>Writes one setting to the hardware.</summary>
        public virtual void Write(LVSetting setting)
        {
        }

        public virtual void Load(LVXmlSettingsPersistor persistor)
        {
            persistor.Load(this);
        }

        public virtual void Save(LVXmlSettingsPersistor persistor)
        {
            persistor.Save(this);
        }
    }

    /// <summary>
    /// Keeps settings in an XML file named after the persistor, in the user's application-data
    /// folder.
    /// </summary>
    public class LVXmlSettingsPersistor
    {
        public LVXmlSettingsPersistor(string name)
        {
            FileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "RaltaLia"), name + ".xml");
        }

        public string FileName { get; private set; }

        public void Save(LVCommonSettings settings)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Settings");
            doc.AppendChild(root);
            foreach (LVSetting s in settings.All)
            {
                if (s.Value == null)
                    continue;
                XmlElement e = doc.CreateElement("Setting");
                e.SetAttribute("id", s.Id.ToString(CultureInfo.InvariantCulture));
                e.SetAttribute("type", s.Value.GetType().FullName);
                e.InnerText = TypeDescriptor.GetConverter(s.Value.GetType()).ConvertToInvariantString(s.Value);
                root.AppendChild(e);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            doc.Save(FileName);
        }

        /// <summary>
        /// Restores each saved value whose setting still holds a value of the same type.
        /// </summary>
        public void Load(LVCommonSettings settings)
        {
            if (!File.Exists(FileName))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("Setting"))
            {
                LVSetting s = settings[int.Parse(e.GetAttribute("id"), CultureInfo.InvariantCulture)];
                if (s == null || s.Value == null || s.Value.GetType().FullName != e.GetAttribute("type"))
                    continue;
                s.LoadValue(TypeDescriptor.GetConverter(s.Value.GetType()).ConvertFromInvariantString(e.InnerText));
            }
        }
    }

    /// <summary>Shows and parses a float with one decimal.</summary>
    public class Inc1FloatTypeConverter : SingleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is float)
                return ((float)value).ToString("0.0", culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public enum OnOffEnumFullText
    {
        Off = 0,
        On = 1
    }
}
