// Stand-in for the instrument framework's settings panel and property bag, written from their
// callers: a property grid that shows and edits settings with their translated texts.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using RaltaLia.Localization;
using WeifenLuo.WinFormsUI.Docking;

namespace RaltaLia.Windows.GuiComponents
{
    /// <summary>
    /// Docked panel whose property grid edits a section of settings.
    /// </summary>
    public abstract class LVSettingsPanel : DockContent
    {
        protected PropertyGrid propertyGrid;

        public LVSettingsPanel()
        {
            propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
            HideOnClose = true;
        }

        /// <summary>Builds the bag that the grid shows, or null.</summary>
        protected abstract PropertyBag InitializePropertyGrid();

        /// <summary>Rebuilds the grid with the texts of the current language.</summary>
        public virtual void SetLanguage(string language)
        {
            propertyGrid.SelectedObject = InitializePropertyGrid();
        }

        /// <summary>Puts each setting of that section into the bag.</summary>
        protected void ActivateSection(LVCommonSettings settings, PropertyBag bag, LVSettingCategory category)
        {
            ITranslatableContainer container = this as ITranslatableContainer;
            ResourceManager manager = container != null ? container.GetRessMgr() : null;
            foreach (LVSetting setting in settings.All)
            {
                foreach (LVSettingCategory section in setting.Sections)
                {
                    if (section.Name == category.Name)
                        bag.Add(setting, manager);
                }
            }
        }

        /// <summary>Locks or unlocks the setting of that name and category in the bag.</summary>
        protected void SetSettingReadOnly(bool readOnly, string name, string category, PropertyBag bag)
        {
            if (bag != null)
                bag.SetReadOnly(name, category, readOnly);
        }

        public void RefreshGrid()
        {
            propertyGrid.Refresh();
        }
    }

    /// <summary>
    /// Type descriptor whose properties read and write settings.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        private ArrayList mProperties = new ArrayList();

        internal void Add(LVSetting setting, ResourceManager manager)
        {
            mProperties.Add(new SettingPropertyDescriptor(setting, manager));
        }

        internal void SetReadOnly(string name, string category, bool readOnly)
        {
            foreach (SettingPropertyDescriptor p in mProperties)
            {
                if (p.Setting.Name == name && p.Setting.Category == category)
                    p.ReadOnly = readOnly;
            }
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection((PropertyDescriptor[])mProperties.ToArray(typeof(PropertyDescriptor)));
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
    }

    /// <summary>One setting as a grid property, with its translated name, category and description.</summary>
    internal class SettingPropertyDescriptor : PropertyDescriptor
    {
        private ResourceManager mManager;
        private TypeConverter mConverter;

        public SettingPropertyDescriptor(LVSetting setting, ResourceManager manager)
            : base("Setting" + setting.Id, null)
        {
            Setting = setting;
            mManager = manager;
            if (setting.TypeConverterName != null)
                mConverter = (TypeConverter)Activator.CreateInstance(Type.GetType(setting.TypeConverterName));
            else if (setting.ValueType.IsEnum)
                mConverter = new TranslatedEnumConverter(setting.ValueType, manager);
        }

        public LVSetting Setting { get; private set; }
        public bool ReadOnly { get; set; }

        public override string DisplayName { get { return LVLanguage.Translate(mManager, Setting.Name); } }
        /// <summary>
        /// Mono's property grid drops a category whose text equals the text of one of its
        /// properties, so such a category gets a trailing space.
        /// </summary>
        public override string Category
        {
            get
            {
                string category = LVLanguage.Translate(mManager, Setting.Category);
                return category == DisplayName ? category + " " : category;
            }
        }
        public override string Description { get { return LVLanguage.Translate(mManager, Setting.Description); } }
        public override Type ComponentType { get { return typeof(PropertyBag); } }
        public override Type PropertyType { get { return Setting.ValueType; } }
        public override bool IsReadOnly { get { return ReadOnly; } }
        public override TypeConverter Converter { get { return mConverter ?? base.Converter; } }

        public override object GetEditor(Type editorBaseType)
        {
            return Setting.Editor ?? base.GetEditor(editorBaseType);
        }

        public override object GetValue(object component) { return Setting.Value; }
        public override void SetValue(object component, object value) { Setting.Value = value; }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }
    }

    /// <summary>Enum values shown as the translated texts of their Description keys.</summary>
    internal class TranslatedEnumConverter : EnumConverter
    {
        private ResourceManager mManager;

        public TranslatedEnumConverter(Type type, ResourceManager manager)
            : base(type)
        {
            mManager = manager;
        }

        private string TextOf(object value)
        {
            FieldInfo field = EnumType.GetField(Enum.GetName(EnumType, value));
            DescriptionAttribute d = field == null ? null
                : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return d == null ? value.ToString() : LVLanguage.Translate(mManager, d.Description);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
                return TextOf(value);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                foreach (object v in Enum.GetValues(EnumType))
                {
                    if (TextOf(v) == (string)value)
                        return v;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
