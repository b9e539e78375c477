// Stand-in for the WeifenLuo docking library, written from its callers in src/. A pane holds one
// content: at the right with a caption showing TabText and, unless CloseButton is false, an X;
// as the document bare; floating bare in a FloatWindow titled TabText.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class DockPane : Panel
    {
        internal readonly DockPanel DockPanel;
        internal readonly DockState State;
        /// <summary>
        /// The library's pane keeps a Contents collection with an ActiveContent and can hold
        /// several contents; this stub keeps one content in a single field, so there is never a tab
        /// to switch between.
        /// </summary>
        internal DockContent Content;
        private readonly FloatWindow floatWindow;
        private readonly int caption;

        internal DockPane(DockPanel dockPanel, DockState state, DockContent content, DockPane beside, bool after)
        {
            DockPanel = dockPanel;
            State = state;
            Content = content;
            SetStyle(ControlStyles.ResizeRedraw, true);
            // The caption shows whether the focus is in the pane.
            Enter += (o, e) => Invalidate();
            Leave += (o, e) => Invalidate();
            Visible = !content.IsHidden;
            Size size = content.ClientSize;
            if (content.TopLevel) // Mono hides the form at each set
                content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            if (state == DockState.DockRight)
            {
                caption = Font.Height + 6;
                Padding = new Padding(1, caption, 1, 1);
            }
            int i = beside == null ? dockPanel.Panes.Count : dockPanel.Panes.IndexOf(beside) + (after ? 1 : 0);
            dockPanel.Panes.Insert(i, this);
            if (state == DockState.Float)
                floatWindow = new FloatWindow(this, size);
            else
                dockPanel.Controls.Add(this);
        }

        internal bool IsShown
        {
            get { return Content != null && !Content.IsHidden; }
        }

        internal void SyncVisible()
        {
            bool shown = IsShown;
            Visible = shown;
            if (floatWindow != null)
                floatWindow.Sync();
            else if (!DockPanel.IsDisposed)
            {
                if (shown && State == DockState.Document)
                    BringToFront();
                DockPanel.PerformLayout();
            }
        }

        internal void UpdateCaption()
        {
            Invalidate();
            if (floatWindow != null)
                floatWindow.Text = Content.TabText;
        }

        /// <summary>Disposes the pane, and its float window, without the content it held.</summary>
        internal void Remove()
        {
            if (Content != null && Content.Parent == this)
                Controls.Remove(Content);
            Content = null;
            DockPanel.Panes.Remove(this);
            Control gone = floatWindow ?? (Control)this;
            if (!gone.IsDisposed && !gone.Disposing)
                gone.Dispose();
            if (!DockPanel.IsDisposed && !DockPanel.Disposing)
                DockPanel.PerformLayout();
        }

        private Rectangle CloseBox
        {
            get { return new Rectangle(Width - caption, 0, caption, caption); }
        }

        /// <summary>
        /// The library draws the caption in a separate caption control and the tabs in a strip
        /// control, both inside the pane; this stub paints a caption on the pane itself, only for
        /// right-hand panes, and draws no tab strip.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (caption == 0 || Content == null)
                return;
            DockPaneStripSkin s = DockPanel.Skin == null ? null : DockPanel.Skin.DockPaneStripSkin;
            DockPaneStripToolWindowGradient t = s == null ? null : s.ToolWindowGradient;
            TabGradient g = t == null ? null : ContainsFocus ? t.ActiveCaptionGradient : t.InactiveCaptionGradient;
            Color text = g == null ? SystemColors.ControlText : g.TextColor;
            Rectangle r = new Rectangle(0, 0, Width, caption);
            using (Brush b = g == null ? (Brush)new SolidBrush(SystemColors.Control) : new LinearGradientBrush(r, g.StartColor, g.EndColor, g.LinearGradientMode))
                e.Graphics.FillRectangle(b, r);
            r.Inflate(-4, 0);
            if (Content.CloseButton)
            {
                r.Width -= caption;
                Rectangle x = CloseBox;
                x.Inflate(-6, -6);
                using (Pen pen = new Pen(text, 2))
                {
                    e.Graphics.DrawLine(pen, x.Left, x.Top, x.Right, x.Bottom);
                    e.Graphics.DrawLine(pen, x.Left, x.Bottom, x.Right, x.Top);
                }
            }
            TextRenderer.DrawText(e.Graphics, Content.TabText, Font, r, text,
                TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && Content != null && Content.CloseButton && CloseBox.Contains(e.Location))
                BeginInvoke(new MethodInvoker(Content.CloseByUser));
        }
    }

    /// <summary>A floating pane's tool window, owned by the dock panel's form.</summary>
    internal class FloatWindow : Form
    {
        private readonly DockPane pane;
        private bool placed;

        internal FloatWindow(DockPane pane, Size clientSize)
        {
            this.pane = pane;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = clientSize;
            Text = pane.Content.TabText;
            pane.Dock = DockStyle.Fill;
            Controls.Add(pane);
        }

        internal void Sync()
        {
            if (!pane.IsShown)
            {
                Hide();
                return;
            }
            Form owner = pane.DockPanel.FindForm();
            if (Owner == null)
                Owner = owner;
            // Centred on the form the first time that form is on screen.
            if (!placed && owner != null && owner.Visible)
            {
                placed = true;
                Location = new Point(owner.Left + (owner.Width - Width) / 2, owner.Top + (owner.Height - Height) / 2);
            }
            Show();
        }

        // Closed by hand it stays, and its content hides or closes as HideOnClose says.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && e.CloseReason == CloseReason.UserClosing && pane.Content != null)
            {
                e.Cancel = true;
                BeginInvoke(new MethodInvoker(pane.Content.CloseByUser));
            }
        }
    }
}
