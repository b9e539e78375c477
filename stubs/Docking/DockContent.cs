// Stand-in for the WeifenLuo docking library, written from its callers in src/. A content is a
// form shown as a child control in a DockPane. Show() and Hide() show or hide it where it was
// placed, with its pane, and VisibleChanged follows each change.
using System;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class DockContent : Form
    {
        protected System.Windows.Forms.HelpProvider mHelpProvider;
        private DockPane pane;
        private string tabText;
        private bool closeButton = true;
        private bool hidden = true;

        public DockContent()
        {
            mHelpProvider = new HelpProvider();
            DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom;
        }

        public DockAreas DockAreas { get; set; }
        public DockState ShowHint { get; set; }
        /// <summary>The caption's X, or closing the float window, hides rather than closes.</summary>
        public bool HideOnClose { get; set; }

        public DockPane Pane { get { return pane; } }

        /// <summary>True until the content is shown, and whenever it is hidden or closed.</summary>
        public bool IsHidden { get { return hidden; } }

        public bool CloseButton
        {
            get { return closeButton; }
            set { closeButton = value; UpdateCaption(); }
        }

        public string TabText
        {
            get { return string.IsNullOrEmpty(tabText) ? Text : tabText; }
            set { tabText = value; UpdateCaption(); }
        }

        /// <summary>Shows the content where ShowHint says; as the document if it names no place.</summary>
        public void Show(DockPanel dockPanel)
        {
            Show(dockPanel, ShowHint == DockState.Unknown ? DockState.Document : ShowHint);
        }

        public void Show(DockPanel dockPanel, DockState dockState)
        {
            if (dockPanel == null || dockState == DockState.Unknown)
                throw new ArgumentException("A dock panel and a place are needed.");
            Place(dockPanel, dockState, null, true);
            Show();
        }

        /// <summary>
        /// Moves the content into a new pane left or right of a right-hand pane. A pane holds one
        /// content, so contentIndex has nothing to choose.
        /// </summary>
        public void DockTo(DockPane pane, DockStyle dockStyle, int contentIndex)
        {
            if (pane == null || pane.State != DockState.DockRight || (dockStyle != DockStyle.Left && dockStyle != DockStyle.Right))
                throw new NotSupportedException("Only left or right of a right-hand pane.");
            Place(pane.DockPanel, DockState.DockRight, pane, dockStyle == DockStyle.Right);
        }

        private void Place(DockPanel dockPanel, DockState state, DockPane beside, bool after)
        {
            if (state != DockState.Document && (DockAreas & (state == DockState.Float ? DockAreas.Float : DockAreas.DockRight)) == 0)
                throw new InvalidOperationException("DockAreas does not allow " + state + ".");
            // The new pane takes the content before the old one goes, so a shown content stays shown.
            DockPane old = pane;
            pane = new DockPane(dockPanel, state, this, beside, after);
            if (old != null)
                old.Remove();
            pane.SyncVisible();
        }

        // The pane is shown before the content and hidden after it, so Visible and IsHidden are
        // right when VisibleChanged is raised.
        protected override void SetVisibleCore(bool value)
        {
            hidden = !value;
            if (value && pane != null)
                pane.SyncVisible();
            base.SetVisibleCore(value);
            if (!value && pane != null)
                pane.SyncVisible();
        }

        internal void CloseByUser()
        {
            if (HideOnClose)
                Hide();
            else
                Close();
        }

        // Hidden before it goes, so the pane goes too and VisibleChanged tells of it.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Hide();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateCaption();
        }

        private void UpdateCaption()
        {
            if (pane != null)
                pane.UpdateCaption();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && pane != null)
            {
                pane.Remove();
                pane = null;
            }
            if (disposing)
                mHelpProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
