/*
 * Opens the ModelAndProject backup folder in the system file browser, doing nothing when that
 * folder does not exist.
 */
using ModelSharingChangeManager;
using System.Diagnostics;
using System.IO;

namespace ModelSharingChangeManager
{
    public class Actions
    {
        /// <summary>
        /// Метод открывет проводник на папке бэкапов
        /// </summary>
        public void OpenBackupFolder() 
        {
            string backUpFolderPath = ModelAndProject.BackUpFolder;
            // Checking first means a missing folder is never handed to the shell.
            if (!Directory.Exists(backUpFolderPath)) return;

            DirectoryInfo backUpDirInfo = new DirectoryInfo(backUpFolderPath);

            ProcessStartInfo startInfo = new ProcessStartInfo();
            // FullName turns a relative backup path into an absolute one, resolved against the
            // current directory.
            startInfo.FileName = backUpDirInfo.FullName;
            // Shell execution with the "open" verb lets the operating system open the directory in
            // its default handler instead of running it as a program.
            startInfo.UseShellExecute = true;
            startInfo.Verb = "open";

            Process.Start(startInfo);
        }
    }
}
