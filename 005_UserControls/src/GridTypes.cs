using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using IDComponent.MFTEnumeration;
using IDComponent.Utility;

namespace UserControls
{
    public enum FileType
    {
        Drive,
        Folder,
        File
    }

    /// <summary>One row of the backup-set grid. Date carries the item count once it is known.</summary>
    public class FileDetails
    {
        public Image Img { get; set; }
        public string Path { get; set; }
        public string Date { get; set; }
        public string Size { get; set; }
        public FileType Type { get; set; }
    }

    /// <summary>
    /// Orders grid rows by a column: the path by text, the size by the bytes its text stands for,
    /// the count (Date) by number where it is one.
    /// </summary>
    public class FileDetailsComparer : IComparer<FileDetails>
    {
        private readonly string column;
        private readonly SortOrder order;

        public FileDetailsComparer(string column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(FileDetails x, FileDetails y)
        {
            int result;
            switch (column)
            {
                case "Size":
                case "Size_Col":
                    result = Util.GetSizeinBytes(x.Size ?? string.Empty).CompareTo(Util.GetSizeinBytes(y.Size ?? string.Empty));
                    break;
                case "Date":
                    long a, b;
                    if (long.TryParse((x.Date ?? string.Empty).Replace(",", ""), out a) && long.TryParse((y.Date ?? string.Empty).Replace(",", ""), out b))
                        result = a.CompareTo(b);
                    else
                        result = string.Compare(x.Date, y.Date, StringComparison.CurrentCultureIgnoreCase);
                    break;
                default:
                    result = string.Compare(x.Path, y.Path, StringComparison.CurrentCultureIgnoreCase);
                    break;
            }
            return order == SortOrder.Descending ? -result : result;
        }
    }

    /// <summary>The border the grid draws round itself: its padding shows BorderBrush.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CustomDataGridBorderStyle
    {
        public bool ShowBorder { get; set; }
        public Padding BorderThickness { get; set; }
        public Color BorderBrush { get; set; }
    }

    public static class ImageHelper
    {
        /// <summary>A copy of the image whose top-left pixel colour is made transparent.</summary>
        public static Image MakeTransparent(Image image)
        {
            Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            bitmap.MakeTransparent(bitmap.GetPixel(0, 0));
            return bitmap;
        }
    }

    public class ArchiveCleanupEventArgs : EventArgs
    {
        public ArchiveCleanupEventArgs(List<string> items) { Items = items; }
        public List<string> Items { get; private set; }
    }

    public class CompletedEventArgs : EventArgs
    {
        public CompletedEventArgs(bool isBackgroundWorkerBusy) { IsBackgroundWorkerBusy = isBackgroundWorkerBusy; }
        public bool IsBackgroundWorkerBusy { get; private set; }
    }

    public class BackupSetSizeChangedEventArgs : EventArgs
    {
        public BackupSetSizeChangedEventArgs(string size, string backupSetName) { Size = size; BackupSetName = backupSetName; }
        public string Size { get; private set; }
        public string BackupSetName { get; private set; }
    }

    public class BackupSetGridChangedEventArgs : EventArgs
    {
        public BackupSetGridChangedEventArgs(List<string> items, BackupSetChangeType changeType) { Items = items; ChangeType = changeType; }
        public List<string> Items { get; private set; }
        public BackupSetChangeType ChangeType { get; private set; }
    }

    public class ItemDragDroppedEventArgs : EventArgs
    {
        public ItemDragDroppedEventArgs(bool switchToLocal) { SwitchToLocal = switchToLocal; }
        public bool SwitchToLocal { get; private set; }
    }
}
