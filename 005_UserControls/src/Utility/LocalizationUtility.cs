using System.Windows.Forms;
using IDComponent.Localization;

namespace UserControls.Utility
{
    /// <summary>
    /// The localized texts of the screens, over IDComponent.Localization. A control is rendered
    /// from the key that is its name in capitals (lbl_SchRefresh_schctrl reads
    /// LBL_SCHREFRESH_SCHCTRL); a control whose name has no text keeps the text it has.
    /// </summary>
    public static class LocalizationUtility
    {
        public static string GetLocalizedMessage(string key)
        {
            return LocalizationResourceManager.GetLocalizedMessage(key);
        }

        public static string GetLocalizationString(string key)
        {
            return LocalizationResourceManager.GetLocalizedMessage(key);
        }

        /// <summary>Sets the text of the control and of every control inside it, menus included.</summary>
        public static void RenderControls(this Control control)
        {
            if (control == null)
                return;
            RenderText(control.Name, text => control.Text = text);
            if (control.ContextMenuStrip != null)
                RenderContextMenuControls(control.ContextMenuStrip);
            ToolStrip strip = control as ToolStrip;
            if (strip != null)
                RenderItems(strip.Items);
            foreach (Control child in control.Controls)
                RenderControls(child);
        }

        public static void RenderContextMenuControls(ContextMenuStrip menu)
        {
            if (menu != null)
                RenderItems(menu.Items);
        }

        private static void RenderItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                RenderText(item.Name, text => item.Text = text);
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null && dropDown.HasDropDownItems)
                    RenderItems(dropDown.DropDownItems);
            }
        }

        private static void RenderText(string name, System.Action<string> setText)
        {
            if (string.IsNullOrEmpty(name))
                return;
            string text = GetLocalizedMessage(name.ToUpperInvariant());
            if (text.Length > 0)
                setText(text);
        }
    }
}
