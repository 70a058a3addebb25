/*
 * Works out which edge of the primary screen holds the taskbar and the taskbar's rectangle, by
 * comparing the screen bounds with its working area. The sides are checked in the order top,
 * bottom, left, right. Values are fixed at construction, so callers create a new instance whenever
 * they need current values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BackupTray.Utility
{
    public enum TaskbarPosition { Unknown, Left, Top, Right, Bottom }

    /// <summary>The taskbar is the strip of the primary screen outside its working area.</summary>
    public class Taskbar
    {
        public TaskbarPosition Position { get; }
        public Size Size { get; }
        public Point Location { get; }

        public Taskbar()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds, work = Screen.PrimaryScreen.WorkingArea;
            Rectangle bar = screen;
            // The bar starts as the whole screen and only one side is trimmed. For example, a
            // 1920x1080 screen whose working area ends at 1040 gives Bottom, Y 1040, height 40,
            // width 1920.
            if (work.Top > screen.Top) { Position = TaskbarPosition.Top; bar.Height = work.Top - screen.Top; }
            else if (work.Bottom < screen.Bottom) { Position = TaskbarPosition.Bottom; bar.Y = work.Bottom; bar.Height = screen.Bottom - work.Bottom; }
            else if (work.Left > screen.Left) { Position = TaskbarPosition.Left; bar.Width = work.Left - screen.Left; }
            else if (work.Right < screen.Right) { Position = TaskbarPosition.Right; bar.X = work.Right; bar.Width = screen.Right - work.Right; }
            else { Position = TaskbarPosition.Bottom; bar.Y = screen.Bottom; bar.Height = 0; }
            Size = bar.Size;
            Location = bar.Location;
        }
    }
}
