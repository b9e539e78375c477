// Stand-in for the WeifenLuo docking library, written from its callers in src/. The panel lays
// out its panes itself: the right-hand panes side by side in a strip whose width follows
// DockRightPortion, the document in the rest. The gaps between them are splitters.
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
        // The splitter being dragged: -2 none, -1 the document's, i the one after right pane i.
        private int drag = -2;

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
                double total = 0;
                foreach (DockPane p in right)
                    total += p.Weight;
                int x = r.Right - w, free = w - Gap * (right.Count - 1);
                for (int i = 0; i < right.Count; i++)
                {
                    int pw = i == right.Count - 1 ? r.Right - x : (int)(free * right[i].Weight / total);
                    right[i].SetBounds(x, r.Top, Math.Max(0, pw), r.Height);
                    x += pw + Gap;
                }
                r.Width = Math.Max(0, r.Width - w - Gap);
            }
            foreach (DockPane p in Shown(DockState.Document))
                p.Bounds = r;
        }

        // -1 for the gap left of the first right pane, i for the gap right of right pane i.
        private int HitSplitter(int x)
        {
            List<DockPane> right = Shown(DockState.DockRight);
            for (int i = 0; i < right.Count; i++)
                if (x >= right[i].Left - Gap && x < right[i].Left)
                    return i - 1;
            return -2;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                drag = HitSplitter(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag = -2;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = drag != -2 || HitSplitter(e.X) != -2 ? Cursors.VSplit : Cursors.Default;
            List<DockPane> right = Shown(DockState.DockRight);
            if (drag == -1)
            {
                // Dragged, a fraction stays a fraction and pixels stay pixels.
                int w = Math.Max(MinWidth, ClientSize.Width - e.X - Gap / 2);
                DockRightPortion = rightPortion < 1 ? Math.Min(0.95, (double)w / ClientSize.Width) : w;
            }
            else if (drag >= 0 && drag + 1 < right.Count)
            {
                // The two panes share their width anew; their weights keep it when the panel resizes.
                DockPane a = right[drag], b = right[drag + 1];
                int both = a.Width + b.Width;
                int wa = Math.Max(MinWidth, Math.Min(both - MinWidth, e.X - a.Left));
                double sum = a.Weight + b.Weight;
                a.Weight = sum * wa / both;
                b.Weight = sum - a.Weight;
                PerformLayout();
            }
        }
    }
}
