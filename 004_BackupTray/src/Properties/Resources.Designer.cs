using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BackupTray.Properties
{
    /// <summary>The tray program's icons and images (Resources.resx; blank placeholders).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("BackupTray.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Icon form_icon
        {
            get { return (Icon)ResourceManager.GetObject("form_icon", Culture); }
        }

        internal static Icon tray_icon
        {
            get { return (Icon)ResourceManager.GetObject("tray_icon", Culture); }
        }

        internal static Icon tray_icon_dis
        {
            get { return (Icon)ResourceManager.GetObject("tray_icon_dis", Culture); }
        }

        internal static Icon tray_quotafull
        {
            get { return (Icon)ResourceManager.GetObject("tray_quotafull", Culture); }
        }

        internal static Icon tray_quotafull_dis
        {
            get { return (Icon)ResourceManager.GetObject("tray_quotafull_dis", Culture); }
        }

        internal static Bitmap id_dektopAlert_btn
        {
            get { return (Bitmap)ResourceManager.GetObject("id_dektopAlert_btn", Culture); }
        }

        internal static Bitmap id_dektopAlert_icoDefault
        {
            get { return (Bitmap)ResourceManager.GetObject("id_dektopAlert_icoDefault", Culture); }
        }

        internal static Bitmap ide_MinMaxClose
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_MinMaxClose", Culture); }
        }

        internal static Bitmap ide_ico_help_clk
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_help_clk", Culture); }
        }

        internal static Bitmap ide_ico_help_nor
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_help_nor", Culture); }
        }

        internal static Bitmap ide_ico_help_ovr
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_help_ovr", Culture); }
        }

        internal static Bitmap ide_ico_helpsm_clk
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_helpsm_clk", Culture); }
        }

        internal static Bitmap ide_ico_helpsm_nor
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_helpsm_nor", Culture); }
        }

        internal static Bitmap ide_ico_helpsm_ovr
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_helpsm_ovr", Culture); }
        }

        internal static Bitmap ide_ico_miniclose
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_miniclose", Culture); }
        }

        internal static Bitmap ide_pic_Close
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_pic_Close", Culture); }
        }

        internal static Bitmap ide_pref_logo
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_pref_logo", Culture); }
        }

        internal static Bitmap ids_tray_pausesync
        {
            get { return (Bitmap)ResourceManager.GetObject("ids_tray_pausesync", Culture); }
        }

        internal static Bitmap ids_tray_resumesync
        {
            get { return (Bitmap)ResourceManager.GetObject("ids_tray_resumesync", Culture); }
        }

        internal static Bitmap pref_strip_topcenter
        {
            get { return (Bitmap)ResourceManager.GetObject("pref_strip_topcenter", Culture); }
        }

        internal static Bitmap pref_strip_topleft
        {
            get { return (Bitmap)ResourceManager.GetObject("pref_strip_topleft", Culture); }
        }

        internal static Bitmap pref_strip_topright
        {
            get { return (Bitmap)ResourceManager.GetObject("pref_strip_topright", Culture); }
        }

        internal static Bitmap preference_logo
        {
            get { return (Bitmap)ResourceManager.GetObject("preference_logo", Culture); }
        }
    }
}
