/*
 * A control that paints itself. Each property setter stores its value and invalidates the control,
 * and OnPaint draws the filled part, then the gray border, then the text, so the text lies on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// A drawn progress bar (0 to 100) on a back colour that may be transparent, with a text at
    /// ProgressTextLocation. With RedEnd the filled part runs from StartColor to red.
    /// </summary>
    public class ProgressBar : Control
    {
        private int value;
        private string progressText = string.Empty;
        private Point progressTextLocation;
        private bool redEnd;
        private Color startColor = Color.FromArgb(0, 211, 40);

        public ProgressBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
        }

        public int Value
        {
            get { return value; }
            // Clamped to 0..100, so 150 stores 100 and -5 stores 0.
            set { this.value = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        public string ProgressText
        {
            get { return progressText; }
            set { progressText = value ?? string.Empty; Invalidate(); }
        }

        public Point ProgressTextLocation
        {
            get { return progressTextLocation; }
            set { progressTextLocation = value; Invalidate(); }
        }

        public bool RedEnd
        {
            get { return redEnd; }
            set { redEnd = value; Invalidate(); }
        }

        public Color StartColor
        {
            get { return startColor; }
            set { startColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // One pixel less each way because DrawRectangle's outline reaches one pixel past the
            // width and height it is given.
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            // Integer arithmetic truncates: a 201-pixel-wide control gives a bounds width of 200,
            // and value 37 fills 74 pixels.
            int filled = bounds.Width * value / 100;
            if (filled > 0 && bounds.Height > 0)
            {
                Rectangle bar = new Rectangle(0, 0, filled, bounds.Height);
                // The gradient spans the whole bar, not just the filled part, so at 50 the fill
                // ends halfway between StartColor and red; Math.Max keeps the gradient rectangle
                // at least one pixel wide, since a zero-width gradient rectangle is rejected.
                if (redEnd)
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, bounds.Width), bounds.Height), startColor, Color.Red, LinearGradientMode.Horizontal))
                        e.Graphics.FillRectangle(brush, bar);
                else
                    using (SolidBrush brush = new SolidBrush(startColor))
                        e.Graphics.FillRectangle(brush, bar);
            }
            e.Graphics.DrawRectangle(Pens.Gray, bounds);
            TextRenderer.DrawText(e.Graphics, progressText, Font, progressTextLocation, ForeColor);
        }
    }
}
