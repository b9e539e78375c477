// Stand-in for the instrument framework's graph classes, written from their callers:
// the things an LVGraphicPanel draws (axes, bar histogram, grid, cursors).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RaltaLia.Windows.Forms
{
    /// <summary>Where and how a drawable is drawn: plot rectangle, whole graph, text font, size scale.</summary>
    internal sealed class GraphArea
    {
        public RectangleF Plot, Bounds;
        public Font Font;
        public float Scale = 1;
        public bool Print;
    }

    /// <summary>Something drawn by an <see cref="LVGraphicPanel"/>.</summary>
    public abstract class LVGraphicDrawable
    {
        public Color ItemColor { get; set; } = Color.Black;
        public bool DoDraw { get; set; } = true;
        public string Name { get; set; }

        internal abstract void Draw(Graphics g, GraphArea a);

        /// <summary>True when point p (panel coordinates) lies on this drawable.</summary>
        internal virtual bool HitTest(PointF p, GraphArea a) { return false; }

        internal static float Clamp(float v, float lo, float hi) { return Math.Max(lo, Math.Min(hi, v)); }
    }

    /// <summary>
    /// Axis: maps values Min..Max onto the plot (left to right, or bottom to top for Left/Right)
    /// and draws ticks and numbers on the side given by Orientation.
    /// </summary>
    public abstract class LVGraphicAxis : LVGraphicDrawable
    {
        /// <summary>Plot-area size from the panel's last on-screen layout.</summary>
        internal SizeF PlotSize;

        public float Min { get; set; }
        public float Max { get; set; } = 1;
        public float Spacing { get; set; } = 1;
        public string ScaleFormat { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Down;
        public string Header { get; set; }
        public bool ShowFirstNumber { get; set; } = true;
        public bool ShowLastNumber { get; set; } = true;
        public Color TextColor { get; set; } = Color.Black;

        internal bool IsHorizontal
        {
            get { return Orientation != Orientation.Left && Orientation != Orientation.Right; }
        }

        /// <summary>
        /// Axis value at a plot-area pixel: 0..width gives Min..Max on a horizontal axis,
        /// 0..height gives Max..Min on a vertical one.
        /// </summary>
        public float GetAxisDataFromImgData(int pixel)
        {
            float length = IsHorizontal ? PlotSize.Width : PlotSize.Height;
            float f = length > 0 ? pixel / length : 0;
            return IsHorizontal ? Min + f * (Max - Min) : Max - f * (Max - Min);
        }

        internal float ToPixel(float value, RectangleF plot)
        {
            float f = Max != Min ? (value - Min) / (Max - Min) : 0;
            return IsHorizontal ? plot.Left + f * plot.Width : plot.Bottom - f * plot.Height;
        }

        /// <summary>Tick positions (axis values) with their label, null for an unlabelled tick.</summary>
        internal abstract IEnumerable<KeyValuePair<float, string>> Ticks();

        internal override void Draw(Graphics g, GraphArea a)
        {
            RectangleF plot = a.Plot;
            float tick = 4 * a.Scale;
            using (Pen pen = new Pen(ItemColor))
            using (Brush brush = new SolidBrush(TextColor))
            {
                foreach (KeyValuePair<float, string> t in Ticks())
                {
                    float p = ToPixel(t.Key, plot);
                    SizeF s = t.Value != null ? g.MeasureString(t.Value, a.Font) : SizeF.Empty;
                    PointF text;
                    switch (Orientation)
                    {
                        case Orientation.Up:
                            g.DrawLine(pen, p, plot.Top - tick, p, plot.Top - 1);
                            text = new PointF(p - s.Width / 2, plot.Top - tick - s.Height);
                            break;
                        case Orientation.Left:
                            g.DrawLine(pen, plot.Left - tick, p, plot.Left - 1, p);
                            text = new PointF(plot.Left - tick - s.Width, p - s.Height / 2);
                            break;
                        case Orientation.Right:
                            g.DrawLine(pen, plot.Right, p, plot.Right + tick, p);
                            text = new PointF(plot.Right + tick, p - s.Height / 2);
                            break;
                        default:
                            g.DrawLine(pen, p, plot.Bottom, p, plot.Bottom + tick);
                            text = new PointF(p - s.Width / 2, plot.Bottom + tick);
                            break;
                    }
                    if (t.Value == null)
                        continue;
                    // Keep the end numbers inside the graph instead of half cut off.
                    text.X = Clamp(text.X, a.Bounds.Left, a.Bounds.Right - s.Width);
                    text.Y = Clamp(text.Y, a.Bounds.Top, a.Bounds.Bottom - s.Height);
                    g.DrawString(t.Value, a.Font, brush, text);
                }
            }
        }
    }

    /// <summary>Linear axis: a tick and a number every Spacing from Min to Max.</summary>
    public class LVGraphicLinAxis : LVGraphicAxis
    {
        public LVGraphicLinAxis() { ScaleFormat = "G"; }

        internal override IEnumerable<KeyValuePair<float, string>> Ticks()
        {
            int n = Spacing > 0 ? (int)Math.Min(1000, Math.Floor((Max - Min) / Spacing + 1e-3)) : 1;
            float step = Spacing > 0 ? Spacing : Max - Min;
            for (int k = 0; k <= n; k++)
            {
                float v = Min + k * step;
                bool show = k == 0 ? ShowFirstNumber : k == n ? ShowLastNumber : true;
                yield return new KeyValuePair<float, string>(v, show ? v.ToString(ScaleFormat) : null);
            }
        }
    }

    /// <summary>
    /// Histogram axis: one slot of width Spacing per bar, numbered Min, Min + Spacing, ... at the
    /// slot centres; every NumberSpacing-th slot gets its number.
    /// </summary>
    public class LVGraphicHistogramAxis : LVGraphicAxis
    {
        private string firstText;

        public LVGraphicHistogramAxis() { ScaleFormat = "0"; }

        public int NumberSpacing { get; set; } = 1;

        /// <summary>Text drawn instead of the first number (for example "DC"); null for the number.</summary>
        public void SetFirstNumberFormat(string text) { firstText = text; }

        internal override IEnumerable<KeyValuePair<float, string>> Ticks()
        {
            int n = Spacing > 0 ? (int)Math.Min(1000, Math.Round((Max - Min) / Spacing)) : 0;
            for (int k = 0; k < n; k++)
            {
                float v = Min + k * Spacing;
                bool show = k == 0 ? ShowFirstNumber : k == n - 1 ? ShowLastNumber : k % Math.Max(1, NumberSpacing) == 0;
                string label = !show ? null : k == 0 && firstText != null ? firstText : v.ToString(ScaleFormat);
                yield return new KeyValuePair<float, string>(v + Spacing / 2, label);
            }
        }
    }

    /// <summary>One histogram bar from Start to End on the horizontal axis, Value high.</summary>
    public class LVHistogramBar
    {
        internal readonly float Start, End;

        public LVHistogramBar(float start, float end, float value)
        {
            Start = start;
            End = end;
            Value = value;
        }

        public float Value { get; set; }
    }

    /// <summary>Bars drawn from the vertical axis Min up to their Value.</summary>
    public class LVGraphicBarHistogram : LVGraphicDrawable
    {
        private readonly List<LVHistogramBar> bars = new List<LVHistogramBar>();

        public LVGraphicAxis HorizontalAxis { get; set; }
        public LVGraphicAxis VerticalAxis { get; set; }

        /// <summary>Pixels left empty on each side of a bar (a bar stays at least 1 pixel wide).</summary>
        public int BarSpacing { get; set; }

        public void AddBar(LVHistogramBar bar) { bars.Add(bar); }
        public void ClearBars() { bars.Clear(); }
        public LVHistogramBar GetBar(int i) { return bars[i]; }
        public int GetBarQty() { return bars.Count; }

        private RectangleF BarRect(LVHistogramBar b, GraphArea a)
        {
            float x1 = HorizontalAxis.ToPixel(b.Start, a.Plot), x2 = HorizontalAxis.ToPixel(b.End, a.Plot);
            float inset = Clamp(BarSpacing * a.Scale, 0, (x2 - x1 - a.Scale) / 2);
            float y0 = VerticalAxis.ToPixel(VerticalAxis.Min, a.Plot), y1 = VerticalAxis.ToPixel(b.Value, a.Plot);
            return RectangleF.FromLTRB(x1 + inset, Math.Min(y0, y1), x2 - inset, Math.Max(y0, y1));
        }

        internal override void Draw(Graphics g, GraphArea a)
        {
            if (HorizontalAxis == null || VerticalAxis == null)
                return;
            using (Brush brush = new SolidBrush(ItemColor))
                foreach (LVHistogramBar b in bars)
                    g.FillRectangle(brush, BarRect(b, a));
        }

        internal override bool HitTest(PointF p, GraphArea a)
        {
            return HorizontalAxis != null && VerticalAxis != null && bars.Exists(b => BarRect(b, a).Contains(p));
        }
    }

    /// <summary>Plot border and dotted division lines; it covers the whole plot.</summary>
    public class LVGraphicGrid : LVGraphicDrawable
    {
        /// <summary>Number of divisions between horizontal lines (0 = no lines).</summary>
        public int HorizontalDivisionNb { get; set; } = 10;
        /// <summary>Number of divisions between vertical lines (0 = no lines).</summary>
        public int VerticalDivisionNb { get; set; } = 10;
        /// <summary>Kept only: the panel fills the plot with its MainPanelcolor.</summary>
        public Color BackgroundColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Black;

        internal override void Draw(Graphics g, GraphArea a)
        {
            RectangleF r = a.Plot;
            using (Pen pen = new Pen(ItemColor) { DashStyle = DashStyle.Dot })
            {
                for (int i = 1; i < HorizontalDivisionNb; i++)
                    g.DrawLine(pen, r.Left, r.Top + i * r.Height / HorizontalDivisionNb, r.Right, r.Top + i * r.Height / HorizontalDivisionNb);
                for (int i = 1; i < VerticalDivisionNb; i++)
                    g.DrawLine(pen, r.Left + i * r.Width / VerticalDivisionNb, r.Top, r.Left + i * r.Width / VerticalDivisionNb, r.Bottom);
            }
            using (Pen pen = new Pen(BorderColor))
                g.DrawRectangle(pen, r.X, r.Y, r.Width - a.Scale, r.Height - a.Scale);
        }

        internal override bool HitTest(PointF p, GraphArea a) { return a.Plot.Contains(p); }
    }

    /// <summary>Line across the plot at Position on its Axis: vertical or horizontal.</summary>
    public class LVGraphicCursor : LVGraphicDrawable
    {
        public enum CursorOrientation { horizontal, vertical }

        public LVGraphicAxis Axis { get; set; }
        public CursorOrientation Orientation { get; set; } = CursorOrientation.vertical;
        public float Position { get; set; }
        /// <summary>Small markers at both ends of the line.</summary>
        public bool DrawTriangles { get; set; } = true;

        /// <summary>Line coordinate (x for vertical, y for horizontal), kept on the plot's edge pixels.</summary>
        private float Pixel(GraphArea a)
        {
            float p = Axis.ToPixel(Position, a.Plot);
            return Orientation == CursorOrientation.vertical
                ? Clamp(p, a.Plot.Left, a.Plot.Right - a.Scale)
                : Clamp(p, a.Plot.Top, a.Plot.Bottom - a.Scale);
        }

        internal override void Draw(Graphics g, GraphArea a)
        {
            if (Axis == null)
                return;
            RectangleF r = a.Plot;
            float p = Pixel(a), t = 5 * a.Scale;
            bool vertical = Orientation == CursorOrientation.vertical;
            using (Pen pen = new Pen(ItemColor))
            {
                if (vertical)
                    g.DrawLine(pen, p, r.Top, p, r.Bottom);
                else
                    g.DrawLine(pen, r.Left, p, r.Right, p);
            }
            if (!DrawTriangles)
                return;
            using (Brush brush = new SolidBrush(ItemColor))
            {
                if (vertical)
                {
                    g.FillPolygon(brush, new[] { new PointF(p - t, r.Top), new PointF(p + t, r.Top), new PointF(p, r.Top + t) });
                    g.FillPolygon(brush, new[] { new PointF(p - t, r.Bottom), new PointF(p + t, r.Bottom), new PointF(p, r.Bottom - t) });
                }
                else
                {
                    g.FillPolygon(brush, new[] { new PointF(r.Left, p - t), new PointF(r.Left, p + t), new PointF(r.Left + t, p) });
                    g.FillPolygon(brush, new[] { new PointF(r.Right, p - t), new PointF(r.Right, p + t), new PointF(r.Right - t, p) });
                }
            }
        }

        internal override bool HitTest(PointF p, GraphArea a)
        {
            return Axis != null && Math.Abs((Orientation == CursorOrientation.vertical ? p.X : p.Y) - Pixel(a)) <= 3;
        }
    }
}
