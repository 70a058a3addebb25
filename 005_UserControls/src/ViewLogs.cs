/*
 * A log viewer window. When shown, it lists the file names in the session log folder and shows a
 * file's full text when it is selected. On Delete it removes that file, reloads the list and
 * raises LogItemDeleted. The folder path is rebuilt on every use from the local path, a resource
 * value and the current profile name.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;

namespace UserControls
{
    /// <summary>
    /// Lists the session logs of the profile (IBCOMMON\profile\Session\LOGXML under the local
    /// path), shows the one selected and deletes it on request.
    /// </summary>
    public class ViewLogs : Form
    {
        private readonly string localPath;
        private readonly string filePathName;
        private readonly ListBox lstLogs = new ListBox { Name = "lstLogs", Location = new Point(12, 12), Size = new Size(220, 400) };
        private readonly TextBox txtLog = new TextBox { Name = "txtLog", Location = new Point(240, 12), Size = new Size(520, 400), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private readonly CustomButton btnDelete = new CustomButton { Name = "btnDelete", Text = "Delete", Location = new Point(680, 420), Size = new Size(80, 28) };

        public event EventHandler LogItemDeleted;

        public ViewLogs(string localPath, string filePathName)
        {
            // Null becomes empty, so the folder path still builds from the remaining parts.
            this.localPath = localPath ?? string.Empty;
            this.filePathName = filePathName;
            Text = "ViewLogs";
            Name = "ViewLogs";
            ClientSize = new Size(772, 460);
            btnDelete.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            lstLogs.SelectedIndexChanged += (s, e) => ShowLog();
            btnDelete.Click += btnDelete_Click;
            Controls.AddRange(new Control[] { lstLogs, txtLog, btnDelete });
            // The list loads when the window is first shown, not when it is constructed.
            Shown += (s, e) => LoadLogs();
        }

        public string UserName { get; set; }

        private string LogFolder
        {
            get
            {
                // Computed on each access, so a change of profile takes effect at the next load,
                // show or delete.
                return localPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + Util.GetCurrentProfilename() + "\\Session\\LOGXML\\";
            }
        }

        /// <summary>Renders the texts again and reloads the list.</summary>
        public void RerenderWindow()
        {
            LocalizationUtility.RenderControls(this);
            // Set after rendering, so the caption stays ViewLogs whatever the rendering writes to
            // it.
            Text = "ViewLogs";
            LoadLogs();
        }

        private void LoadLogs()
        {
            lstLogs.Items.Clear();
            txtLog.Clear();
            // A missing folder leaves the list empty instead of failing.
            if (Directory.Exists(LogFolder))
                foreach (string file in Directory.GetFiles(LogFolder))
                    lstLogs.Items.Add(Path.GetFileName(file));
        }

        private void ShowLog()
        {
            // List items hold bare file names, so the folder is prefixed again to read the file.
            txtLog.Text = lstLogs.SelectedItem == null ? string.Empty : File.ReadAllText(LogFolder + lstLogs.SelectedItem);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstLogs.SelectedItem == null)
                return;
            File.Delete(LogFolder + lstLogs.SelectedItem);
            LoadLogs();
            // Raised only after the file is deleted and the list reloaded, so handlers see the new
            // state.
            if (LogItemDeleted != null)
                LogItemDeleted(this, EventArgs.Empty);
        }
    }
}
