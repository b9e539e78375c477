// Stand-in for the instrument framework's window classes (module form, menu, providers),
// written from their callers in the instrument.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>Gives menu items and other components a command id.</summary>
    public class LVIdPropertyProvider : Component
    {
        private Hashtable mIds = new Hashtable();

        public LVIdPropertyProvider(IContainer container)
        {
            container.Add(this);
        }

        public void SetId(object component, string id)
        {
            mIds[component] = id;
        }

        public string GetId(object component)
        {
            return (string)mIds[component];
        }
    }

    public class LVModuleMenuEventArgs : EventArgs
    {
        public LVModuleMenuEventArgs(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    /// <summary>Main menu whose item clicks reach the module form with the item's id.</summary>
    public class LVModuleMenu : MainMenu
    {
        public LVIdPropertyProvider IdProvider { get; set; }

        /// <summary>Routes the clicks of every command item to the form's OnMenuItemClick.</summary>
        public void EnableItemEvents()
        {
            EnableItemEvents(MenuItems);
        }

        private void EnableItemEvents(Menu.MenuItemCollection items)
        {
            foreach (MenuItem item in items)
            {
                if (item.MenuItems.Count > 0)
                    EnableItemEvents(item.MenuItems);
                else
                    item.Click += OnItemClick;
            }
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            RaltaLia.Windows.GuiComponents.LVModuleForm form = GetForm() as RaltaLia.Windows.GuiComponents.LVModuleForm;
            if (form != null)
                form.RaiseMenuItemClick(sender, new LVModuleMenuEventArgs(IdProvider.GetId(sender)));
        }
    }

    public class LVToolStrip : ToolStrip
    {
    }
}

namespace RaltaLia.Windows.GuiComponents
{
    /// <summary>
    /// Main window of an instrument module, with its help settings and menu routing.
    /// </summary>
    public class LVModuleForm : Form
    {
        protected HelpProvider mHelpProvider = new HelpProvider();

        public string HelpFileName { get; set; }
        public string HelpKeyword { get; set; }
        public string HelpNamespace { get; set; }
        public HelpNavigator HelpNavigator { get; set; }

        /// <summary>Translates the form a first time.</summary>
        protected virtual void Initialize()
        {
            OnTranslate(this, EventArgs.Empty);
        }

        /// <summary>Called after the language changes.</summary>
        public virtual void OnTranslate(object sender, EventArgs e)
        {
        }

        protected virtual void OnMenuItemClick(object sender, EventArgs e)
        {
        }

        protected virtual void OnMenuItemDraw(object sender, EventArgs e)
        {
        }

        internal void RaiseMenuItemClick(object sender, EventArgs e)
        {
            OnMenuItemClick(sender, e);
        }
    }
}

namespace RaltaLia
{
    /// <summary>
    /// Window owner, activation and focus calls of the Windows API. They have no counterpart
    /// here, so this plain stand-in does nothing.
    /// </summary>
    public static class Win32
    {
        public const int GWW_HWNDPARENT = -8;

        public static IntPtr SetWindowLong(IntPtr hWnd, int index, IntPtr value)
        {
            return IntPtr.Zero;
        }

        public static int SetActiveWindow(int hWnd)
        {
            return 0;
        }

        public static int SetFocus(int hWnd)
        {
            return 0;
        }
    }
}
