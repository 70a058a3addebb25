/*
 * A TreeView that discards left-button double-clicks, so the base control never acts on them.
 */
using System;
using System.Windows.Forms;

namespace AdvanceBackup.VMware
{
    public class CustomTreeViewNew : TreeView
    {
        private const int WM_LBUTTONDBLCLK = 515;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // Returning without calling the base skips all default double-click handling.
                m.Result = IntPtr.Zero;
                return;
            }

            base.WndProc(ref m);
        }
    }
}
