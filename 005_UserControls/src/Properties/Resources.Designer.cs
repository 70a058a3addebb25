using System.Drawing;
using System.Globalization;
using System.Resources;

namespace UserControls.Properties
{
    /// <summary>The images of the library (Resources.resx; blank placeholders).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("UserControls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap idewin_ico_drive
        {
            get { return (Bitmap)ResourceManager.GetObject("idewin_ico_drive", Culture); }
        }

        internal static Bitmap Folder
        {
            get { return (Bitmap)ResourceManager.GetObject("Folder", Culture); }
        }

        internal static Bitmap Leaf
        {
            get { return (Bitmap)ResourceManager.GetObject("Leaf", Culture); }
        }

        internal static Bitmap idewin_ico_netdrive
        {
            get { return (Bitmap)ResourceManager.GetObject("idewin_ico_netdrive", Culture); }
        }

        internal static Bitmap idewin_ico_cddrive
        {
            get { return (Bitmap)ResourceManager.GetObject("idewin_ico_cddrive", Culture); }
        }

        internal static Bitmap deleteSelected
        {
            get { return (Bitmap)ResourceManager.GetObject("deleteSelected", Culture); }
        }

        internal static Bitmap deleteAll
        {
            get { return (Bitmap)ResourceManager.GetObject("deleteAll", Culture); }
        }

        internal static Bitmap ide_copy
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_copy", Culture); }
        }

        internal static Bitmap ide_paste
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_paste", Culture); }
        }

        internal static Bitmap ide_context_refresh
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_context_refresh", Culture); }
        }

        internal static Bitmap ide_ico_arcleanup_nor
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_arcleanup_nor", Culture); }
        }

        internal static Bitmap ide_main_dragresize
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_main_dragresize", Culture); }
        }

        internal static Bitmap ide_pic_Close
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_pic_Close", Culture); }
        }

        internal static Bitmap ide_ico_help
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_help", Culture); }
        }

        internal static Bitmap ide_ico_lock
        {
            get { return (Bitmap)ResourceManager.GetObject("ide_ico_lock", Culture); }
        }
    }
}
