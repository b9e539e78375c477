// Stand-in for the instrument framework's graph classes, written from their callers:
// the panel that lays out and draws the graph and reports mouse actions on its plot area.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// A plot area surrounded by north, south, east and west margins. Axes draw their numbers in
    /// the margin on their side; Center drawables draw in the plot area, in the order added.
    /// </summary>
    public class LVGraphicPanel : UserControl
    {
        private readonly List<KeyValuePair<LVGraphicDrawable, Orientation>> drawables = new List<KeyValuePair<LVGraphicDrawable, Orientation>>();
        private int north, south, east, west;
        private Color northColor = SystemColors.Control, southColor = SystemColors.Control,
            eastColor = SystemColors.Control, westColor = SystemColors.Control, mainColor = Color.White;
        private bool dragging;

        public LVGraphicPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>Mouse down in the plot area (x, y from the plot's top-left).</summary>
        public event ObjectClick CenterPanelObjMouseDown;
        /// <summary>Mouse move over the plot area, or anywhere while a press that began there is held.</summary>
        public event ObjectMove CenterPanelObjMove;
        public event ObjectMouseUp CenterPanelObjMouseUp;

        public int NorthPanelWidth { get { return north; } set { Set(ref north, value); } }
        public int SouthPanelWidth { get { return south; } set { Set(ref south, value); } }
        public int EastPanelWidth { get { return east; } set { Set(ref east, value); } }
        public int WestPanelWidth { get { return west; } set { Set(ref west, value); } }
        public Color NorthPanelcolor { get { return northColor; } set { Set(ref northColor, value); } }
        public Color SouthPanelcolor { get { return southColor; } set { Set(ref southColor, value); } }
        public Color EastPanelcolor { get { return eastColor; } set { Set(ref eastColor, value); } }
        public Color WestPanelcolor { get { return westColor; } set { Set(ref westColor, value); } }
        public Color MainPanelcolor { get { return mainColor; } set { Set(ref mainColor, value); } }

        // Kept for the designer; they do not change the drawing.
        public int ScalePanel { get; set; }
        public bool ScrollablePanel { get; set; }
        public bool SelectableCurve { get; set; }

        public void AddDrawableToPanel(LVGraphicDrawable drawable, Orientation orientation)
        {
            drawables.Add(new KeyValuePair<LVGraphicDrawable, Orientation>(drawable, orientation));
            UpdateLayout();
            Invalidate();
        }

        /// <summary>
        /// Draws the whole graph into the rectangle (origin, size) of g, margins scaled in proportion
        /// and the only fill being BackColor (no margin or plot backgrounds), for paper.
        /// </summary>
        public void Print(Graphics g, Point origin, Size size)
        {
            Size client = ClientSize;
            float sx = client.Width > 0 ? size.Width / (float)client.Width : 1;
            float sy = client.Height > 0 ? size.Height / (float)client.Height : 1;
            Render(g, new RectangleF(origin, size), sx, sy, true);
        }

        private void Set<T>(ref T field, T value)
        {
            field = value;
            UpdateLayout();
            Invalidate();
        }

        private RectangleF PlotArea(RectangleF r, float sx, float sy)
        {
            float left = r.Left + west * sx, top = r.Top + north * sy;
            return RectangleF.FromLTRB(left, top, Math.Max(left, r.Right - east * sx), Math.Max(top, r.Bottom - south * sy));
        }

        private Rectangle Plot
        {
            get { return Rectangle.Round(PlotArea(ClientRectangle, 1, 1)); }
        }

        /// <summary>Gives every axis, drawn or not, the current on-screen plot size.</summary>
        private void UpdateLayout()
        {
            Size size = Plot.Size;
            foreach (KeyValuePair<LVGraphicDrawable, Orientation> d in drawables)
                if (d.Key is LVGraphicAxis axis)
                    axis.PlotSize = size;
        }

        private void Render(Graphics g, RectangleF r, float sx, float sy, bool print)
        {
            RectangleF plot = PlotArea(r, sx, sy);
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, r);
            if (!print)
            {
                Fill(g, northColor, RectangleF.FromLTRB(r.Left, r.Top, r.Right, plot.Top));
                Fill(g, southColor, RectangleF.FromLTRB(r.Left, plot.Bottom, r.Right, r.Bottom));
                Fill(g, westColor, RectangleF.FromLTRB(r.Left, plot.Top, plot.Left, plot.Bottom));
                Fill(g, eastColor, RectangleF.FromLTRB(plot.Right, plot.Top, r.Right, plot.Bottom));
                Fill(g, mainColor, plot);
            }
            float scale = Math.Min(sx, sy);
            using (Font scaled = print ? new Font(Font.FontFamily, Math.Max(1, Font.Size * scale), Font.Style) : null)
            {
                GraphArea a = new GraphArea { Plot = plot, Bounds = r, Font = scaled ?? Font, Scale = print ? scale : 1, Print = print };
                foreach (KeyValuePair<LVGraphicDrawable, Orientation> d in drawables)
                {
                    if (!d.Key.DoDraw)
                        continue;
                    GraphicsState state = g.Save();
                    g.SetClip(d.Value == Orientation.Center ? plot : r, CombineMode.Intersect);
                    d.Key.Draw(g, a);
                    g.Restore(state);
                }
            }
        }

        private static void Fill(Graphics g, Color color, RectangleF r)
        {
            using (Brush brush = new SolidBrush(color))
                g.FillRectangle(brush, r);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics, ClientRectangle, 1, 1, false);
            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateLayout();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Rectangle plot = Plot;
            if (e.Button != MouseButtons.Left || !plot.Contains(e.Location))
                return;
            dragging = true;
            Capture = true;
            GraphArea a = new GraphArea { Plot = plot, Bounds = ClientRectangle, Font = Font };
            List<LVGraphicDrawable> hits = new List<LVGraphicDrawable>();
            foreach (KeyValuePair<LVGraphicDrawable, Orientation> d in drawables)
                if (d.Value == Orientation.Center && d.Key.DoDraw && d.Key.HitTest(e.Location, a))
                    hits.Add(d.Key);
            CenterPanelObjMouseDown?.Invoke(this, e.X - plot.X, e.Y - plot.Y, hits.ToArray());
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Rectangle plot = Plot;
            if (dragging || plot.Contains(e.Location))
                CenterPanelObjMove?.Invoke(this, e.X - plot.X, e.Y - plot.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!dragging && !Plot.Contains(e.Location))
                return;
            dragging = false;
            Capture = false;
            CenterPanelObjMouseUp?.Invoke();
        }
    }
}
