/*
 * Collects each signed-in profile's session logs, or the images its backup sets name, and hands
 * the list to Upload. Upload skips files whose path and last write time already appear in the
 * profile's record file. It posts each remaining file as a form to the utility server and appends
 * a record line only after the post succeeds. Logs are read as raw bytes and images through
 * MakeThumbnail, both via the same read delegate. A file whose write time changes gets a new
 * record line and is sent again, while a file that fails or throws is traced and tried again on
 * the next pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using IDComponent.AppResource;
using IDComponent.Connect;

namespace IDComponent.Utility.UtilityBackup
{
    /// <summary>
    /// Uploads the session logs and the thumbnails of the backed-up images of every signed-in
    /// profile to the product's utility server (resource UtilityServer). What was sent is kept per
    /// profile, one "path|last write time" line a file, in IBCOMMON\&lt;profile&gt;\LogUpload.txt
    /// and ThumbUpload.txt, so each pass sends only what is new or changed.
    /// </summary>
    public class UtilityBackup
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private const int ThumbnailSize = 128;
        /// <summary>
        /// Resource value placed directly after appPath in every profile path with no separator
        /// added, so appPath must end in one unless this value begins with one.
        /// </summary>
        private readonly string IBCOMMON;

        public UtilityBackup(string appPath, string exePath)
        {
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        }

        /// <summary>Sends the profiles' session logs (Session\Backup and Session\Restore) not sent yet.</summary>
        public void AutoLogUpload(string appPath, string exePath, string caller, string id)
        {
            foreach (KeyValuePair<string, string> profile in new Util(appPath, exePath).GetLoggedInProfileUsers())
            {
                string sessionPath = appPath + IBCOMMON + "\\" + profile.Key + "\\Session\\";
                List<string> logs = new List<string>();
                // Only the top level of each folder is listed, and a missing Backup or Restore
                // folder adds nothing; an empty list still reaches Upload, which then posts
                // nothing.
                foreach (string operation in new[] { "Backup", "Restore" })
                    if (Directory.Exists(sessionPath + operation))
                        logs.AddRange(Directory.GetFiles(sessionPath + operation));
                // File.ReadAllBytes is the read delegate, so logs go up unchanged.
                Upload(appPath, exePath, profile.Key, profile.Value, "LogUploadScript", "LogUpload.txt", logs, File.ReadAllBytes, caller, id);
            }
        }

        /// <summary>Sends a thumbnail of each image of the accounts' backup sets not sent yet.</summary>
        public void AutoThumbNailUpload(string appPath, string exePath, string id, string caller)
        {
            // Takes id before caller, the reverse of AutoLogUpload, but passes both to Upload in
            // the same order.
            foreach (KeyValuePair<string, string> profile in new Util(appPath, exePath).GetLoggedInProfileUsers())
            {
                Util util = new Util(appPath, exePath, profile.Key);
                List<string> backupSets = new List<string>();
                // Only sets of type BACKUPSET are read; each set's items are then listed entry by
                // entry.
                util.ReadXMLBackupset(profile.Value, ref backupSets, (int)BackupSetType.BACKUPSET);
                List<string> images = new List<string>();
                foreach (string backupSet in backupSets)
                {
                    List<string> items = new List<string>();
                    util.ReadBackupSetContent(backupSet, profile.Value, ref items);
                    foreach (string item in items)
                    {
                        // A folder item adds every image below it at any depth; a file item counts
                        // only if it has an image extension and still exists, so deleted entries
                        // are dropped without a trace.
                        if (Directory.Exists(item))
                            images.AddRange(Directory.GetFiles(item, "*", SearchOption.AllDirectories).Where(IsImage));
                        else if (IsImage(item) && File.Exists(item))
                            images.Add(item);
                    }
                }
                // Distinct removes a file named both directly and through its folder, but only
                // when the two path strings match exactly.
                Upload(appPath, exePath, profile.Key, profile.Value, "ThumbUploadScript", "ThumbUpload.txt", images.Distinct().ToList(), MakeThumbnail, caller, id);
            }
        }

        private static bool IsImage(string path)
        {
            // The extension is lowered first, so "PHOTO.JPG" matches; a path without an extension
            // gives an empty string, which is not in the list.
            return ImageExtensions.Contains(Path.GetExtension(path).ToLowerInvariant());
        }

        /// <summary>A JPEG of the image, its longer side ThumbnailSize pixels at most.</summary>
        private static byte[] MakeThumbnail(string path)
        {
            using (FileStream file = File.OpenRead(path))
            using (Image image = Image.FromStream(file))
            {
                // The scale never exceeds 1, so small images keep their size: a 4000x3000 image
                // gives 128/4000 = 0.032 and a 128x96 thumbnail, while a 100x50 one stays 100x50.
                double scale = Math.Min(1.0, (double)ThumbnailSize / Math.Max(image.Width, image.Height));
                // Each side is held at 1 pixel or more, so a 4000x10 strip, whose height would
                // truncate to 0 (10 x 0.032 = 0.32), becomes 128x1.
                using (Image thumbnail = image.GetThumbnailImage(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)), null, IntPtr.Zero))
                using (MemoryStream stream = new MemoryStream())
                {
                    // The output is always JPEG, whatever the source format.
                    thumbnail.Save(stream, ImageFormat.Jpeg);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>Posts each file not in the profile's record, and records each one the server took.</summary>
        private void Upload(string appPath, string exePath, string profileName, string userName, string scriptKey, string recordFile, List<string> files, Func<string, byte[]> read, string caller, string id)
        {
            Util util = new Util(appPath, exePath, profileName);
            string recordPath = appPath + IBCOMMON + "\\" + profileName + "\\" + recordFile;
            // The record is loaded once per call; a missing record file means nothing has been
            // sent for this profile yet.
            HashSet<string> sent = new HashSet<string>(File.Exists(recordPath) ? File.ReadAllLines(recordPath, Encoding.UTF8) : new string[0]);
            HttpConnect connect = new HttpConnect(appPath, exePath);
            string server = ResourceDictionary.Resources.GetResource("UtilityServer");
            string script = ResourceDictionary.Resources.GetResource(scriptKey);
            foreach (string file in files)
            {
                // The key pairs the path with the write time in UTC ticks, so editing a file makes
                // a new key and a fresh upload, while the old line stays in the file.
                string record = file + "|" + File.GetLastWriteTimeUtc(file).Ticks;
                if (sent.Contains(record))
                    continue;
                try
                {
                    // Every field is URL-encoded, including the Base64 content, whose '+', '/' and
                    // '=' would otherwise be read as form syntax; the whole file or thumbnail is
                    // held in memory to build this string.
                    string postData = "username=" + WebUtility.UrlEncode(userName) + "&profile=" + WebUtility.UrlEncode(profileName) +
                        "&computer=" + WebUtility.UrlEncode(util.GetCompName(userName)) + "&uuid=" + WebUtility.UrlEncode(util.GetUUID(true)) +
                        "&id=" + WebUtility.UrlEncode(id) + "&caller=" + WebUtility.UrlEncode(caller) + "&path=" + WebUtility.UrlEncode(file) +
                        "&filename=" + WebUtility.UrlEncode(Path.GetFileName(file)) + "&content=" + WebUtility.UrlEncode(Convert.ToBase64String(read(file)));
                    string response = string.Empty;
                    // The record is written only when ExecutePost reports success; otherwise the
                    // response text goes to the trace and the file stays unrecorded for the next
                    // pass.
                    if (connect.ExecutePost(server, script, postData, util.GetProxyStatus(), "POST", ref response, "application/x-www-form-urlencoded"))
                    {
                        File.AppendAllText(recordPath, record + Environment.NewLine, Encoding.UTF8);
                        // Adding to the set as well keeps a path listed twice in files from being
                        // posted twice in one pass.
                        sent.Add(record);
                    }
                    else
                        util.Write_Trace("Upload of " + file + " failed: " + response);
                }
                catch (Exception ex)
                {
                    // A read, decode or post that throws is traced and the loop moves on, so one
                    // bad file does not stop the others.
                    util.Write_Trace("Upload of " + file + " failed: " + ex.Message);
                }
            }
        }
    }
}
