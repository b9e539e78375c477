// Stand-in for the WeifenLuo docking library, written from its callers in src/. The panel lays
// out its panes itself: the right-hand panes side by side in a strip whose width follows
// DockRightPortion, the document in the rest.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class DockPanel : Panel
    {
        private const int Gap = 4;
        private const int MinWidth = 40;

        // Every pane of the panel, the floating ones too; the right-hand ones from left to right.
        internal readonly List<DockPane> Panes = new List<DockPane>();
        private double rightPortion = 0.25;

        public DockContent ActiveAutoHideContent { get; set; }
        public bool DockTabStatusDocument { get; set; }
        public bool DockTabStatusToolWindow { get; set; }
        public DocumentStyle DocumentStyle { get; set; }

        public Color DockBackColor { get { return BackColor; } set { BackColor = value; } }

        /// <summary>The right strip's width: a fraction of the panel below 1, else pixels.</summary>
        public double DockRightPortion
        {
            get { return rightPortion; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value");
                rightPortion = value;
                PerformLayout();
            }
        }

        /// <summary>Its caption gradients colour the captions of the right-hand panes.</summary>
        public DockPanelSkin Skin { get; set; }

        private List<DockPane> Shown(DockState state)
        {
            return Panes.FindAll(p => p.State == state && p.IsShown);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle r = ClientRectangle;
            List<DockPane> right = Shown(DockState.DockRight);
            if (right.Count > 0)
            {
                int w = rightPortion < 1 ? (int)(r.Width * rightPortion) : (int)rightPortion;
                w = Math.Max(0, Math.Min(w, r.Width - Gap - MinWidth));
                int x = r.Right - w, free = w - Gap * (right.Count - 1);
                for (int i = 0; i < right.Count; i++)
                {
                    int pw = i == right.Count - 1 ? r.Right - x : free / right.Count;
                    right[i].SetBounds(x, r.Top, Math.Max(0, pw), r.Height);
                    x += pw + Gap;
                }
                r.Width = Math.Max(0, r.Width - w - Gap);
            }
            foreach (DockPane p in Shown(DockState.Document))
                p.Bounds = r;
        }
    }
}
