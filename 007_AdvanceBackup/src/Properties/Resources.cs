/*
 * Exposes named images from the assembly's embedded resources as typed Bitmap properties, all read
 * through one ResourceManager created on first use. Each property looks its object up by name on
 * every access and casts it.
 */
using System.Drawing;
using System.Resources;

namespace AdvanceBackup.Properties
{
    /// <summary>The images of the screens (Resources.resx; blank placeholders).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The check is not locked, so concurrent first calls can each build a manager, the
                // last assignment being kept.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AdvanceBackup.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// A name not in the resources gives null from GetObject, and the cast then yields a null
        /// Bitmap rather than throwing.
        /// </summary>
        internal static Bitmap ib_miniarrow => (Bitmap)ResourceManager.GetObject("ib_miniarrow");
        internal static Bitmap ide_btn_medium_nor => (Bitmap)ResourceManager.GetObject("ide_btn_medium_nor");
        internal static Bitmap ide_btn_medium_ovr => (Bitmap)ResourceManager.GetObject("ide_btn_medium_ovr");
        internal static Bitmap ide_btn_medium_clk => (Bitmap)ResourceManager.GetObject("ide_btn_medium_clk");
        internal static Bitmap ide_btn_small_nor => (Bitmap)ResourceManager.GetObject("ide_btn_small_nor");
        internal static Bitmap ide_btn_small_ovr => (Bitmap)ResourceManager.GetObject("ide_btn_small_ovr");
        internal static Bitmap ide_btn_small_clk => (Bitmap)ResourceManager.GetObject("ide_btn_small_clk");
        internal static Bitmap ide_cbt_tooltip => (Bitmap)ResourceManager.GetObject("ide_cbt_tooltip");
        internal static Bitmap ide_connecting2 => (Bitmap)ResourceManager.GetObject("ide_connecting2");
    }
}
