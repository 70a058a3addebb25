/*
 * Small WinForms building blocks: panels that paint through a back buffer, a borderless form
 * clipped to rounded corners on every resize, a tab control that draws its own flat tabs, and a
 * wrapper that turns a raw window handle into an IWin32Window owner.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>A panel painted through a back buffer, so that it does not flicker.</summary>
    public class BufferedPanel : Panel
    {
        public BufferedPanel()
        {
            DoubleBuffered = true;
            // AllPaintingInWmPaint skips the separate background erase, and with
            // OptimizedDoubleBuffer the whole paint happens in one off-screen pass.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }

    /// <summary>A flow layout panel painted through a back buffer.</summary>
    public class BufferedFlowLayoutPanel : FlowLayoutPanel
    {
        public BufferedFlowLayoutPanel()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }

    /// <summary>A borderless form with rounded corners.</summary>
    public class RoundEdgedForm : Form
    {
        private const int Radius = 8;

        public RoundEdgedForm()
        {
            FormBorderStyle = FormBorderStyle.None;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The corners need 16 pixels each way, and below that the four arcs would overlap, so
            // the previous region is kept.
            if (Width <= 2 * Radius || Height <= 2 * Radius)
                return;
            using (GraphicsPath path = new GraphicsPath())
            {
                // The arcs run clockwise from the top-left corner; for a 300 by 200 form their
                // boxes start at (0,0), (284,0), (284,184) and (0,184), and CloseFigure joins them
                // with the straight edges.
                path.AddArc(0, 0, 2 * Radius, 2 * Radius, 180, 90);
                path.AddArc(Width - 2 * Radius, 0, 2 * Radius, 2 * Radius, 270, 90);
                path.AddArc(Width - 2 * Radius, Height - 2 * Radius, 2 * Radius, 2 * Radius, 0, 90);
                path.AddArc(0, Height - 2 * Radius, 2 * Radius, 2 * Radius, 90, 90);
                path.CloseFigure();
                Region = new Region(path);
            }
        }
    }

    /// <summary>A tab control drawn flat, with the selected tab in bold.</summary>
    public class TabControlEx : TabControl
    {
        public TabControlEx()
        {
            // Owner drawing makes the control raise OnDrawItem for each tab.
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Ignores draw requests for an index that no tab page has.
            if (e.Index < 0 || e.Index >= TabPages.Count)
                return;
            bool selected = e.Index == SelectedIndex;
            e.Graphics.FillRectangle(selected ? Brushes.White : SystemBrushes.Control, e.Bounds);
            using (Font font = new Font(Font, selected ? FontStyle.Bold : FontStyle.Regular))
                TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, font, e.Bounds, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A window handle handed to ShowDialog as the owner.</summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
