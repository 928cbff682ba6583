/*
 * Finds the current model's folder, picks which sharing subfolder holds the newest change files,
 * and stores the full paths of those XML files in static properties that DataHandler reads.
 * GetAllModelSpecificInformation must run before the DataHandler Collect methods; it connects
 * through a new Model, calls CheckLocalSynchFolder and builds each path from LocalSynchfolder plus
 * a Changes file name. BackUpFolder is not set here; DataHandler sets it when it reads the
 * file-change XML.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System;
    using System.IO;
    using System.Windows.Forms;

    using Tekla.Structures.Model;
    using Tekla.Structures.ModelInternal;

    #endregion Using directives

    public class ModelAndProject
    {
        #region Constructors

        /// <summary>
        /// Although this is an instance constructor, it resets static paths;
        /// OptionsDrawingsChangesFile, OptionsModelChangesFile, BackUpFolder and CurrentModel keep
        /// their values.
        /// </summary>
        public ModelAndProject()
        {
            ModelPath = string.Empty;
            LocalSynchfolder = string.Empty;
            ChangeFile = string.Empty;
            FileChangeFile = string.Empty;
            EnvironmentChangesFile = string.Empty;
        }

        #endregion Constructors

        #region Constants

        private const string ChangesXmlFilePathEnd = @"Changes\SharedObjects.xml";
        private const string EnvironmentChangesXmlFilePathEnd = @"Changes\SharedEnvironment.xml";
        private const string FileChangesXmlFilePathEnd = @"Changes\FileChanges.xml";
        private const string ModelImportFolderConst = @"ModelImport\";
        private const string ModelSharingFolderConst = @"ModelSharing\";
        private const string OptionsDrawingChangesXmlFilePathEnd = @"Changes\SharedDrawingOptions.xml";
        private const string OptionsModelChangesXmlFilePathEnd = @"Changes\SharedModelOptions.xml";

        #endregion Constants

        #region Properties

        public static string BackUpFolder { get; set; }

        public static string ChangeFile { get; set; }

        public static Model CurrentModel { get; set; }

        public static string EnvironmentChangesFile { get; set; }

        public static string FileChangeFile { get; set; }

        public static string LocalSynchfolder { get; set; }

        public static string ModelPath { get; set; }

        public static string OptionsDrawingsChangesFile { get; set; }

        public static string OptionsModelChangesFile { get; set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Get all the model and Project specific informations.
        /// <returns>True = success, false = error</returns>
        /// </summary>
        public static bool GetAllModelSpecificInformation()
        {
            CurrentModel = new Model();

            // An exception from GetInfo or any step after it shows the connection-failed message,
            // which needs Env.Localization, and returns false.
            try
            {
                // With an empty model path nothing is set and true is still returned, so the file
                // paths keep their earlier values.
                if (CurrentModel.GetInfo().ModelPath != string.Empty)
                {
                    ModelPath = CurrentModel.GetInfo().ModelPath + "\\";
                    if (ModelPath == string.Empty)
                    {
                        return false;
                    }

                    // When neither sharing folder holds a SharedObjects.xml, the user sees the
                    // no-changes message here and the change file paths are not updated.
                    if (!CheckLocalSynchFolder())
                    {
                        Messages noChanges = new Messages();
                        noChanges.ShowNoChangesDialog();
                        return false;
                    }

                    ChangeFile = LocalSynchfolder + ChangesXmlFilePathEnd;
                    FileChangeFile = LocalSynchfolder + FileChangesXmlFilePathEnd;
                    EnvironmentChangesFile = LocalSynchfolder + EnvironmentChangesXmlFilePathEnd;
                    OptionsDrawingsChangesFile = LocalSynchfolder + OptionsDrawingChangesXmlFilePathEnd;
                    OptionsModelChangesFile = LocalSynchfolder + OptionsModelChangesXmlFilePathEnd;
                }
            }
            catch
            {
                MessageBox.Show(Env.Localization.GetText("albl_Connection_with_Tekla_Structures_failed"), Env.Localization.GetText("albl_Model_Sharing"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Checks for Changes\SharedObjects.xml under the ModelSharing and ModelImport subfolders
        /// of the model folder. When both exist, the one with the later UTC write time wins and a
        /// tie goes to ModelImport; when only one exists, it is used. LocalSynchfolder ends with a
        /// backslash when true is returned, and is left as the bare model path when false is
        /// returned.
        /// </summary>
        private static bool CheckLocalSynchFolder()
        {
            string synchronizeFile = ModelPath + ModelSharingFolderConst + ChangesXmlFilePathEnd;
            string importFile = ModelPath + ModelImportFolderConst + ChangesXmlFilePathEnd;

            bool synchFileExists = File.Exists(synchronizeFile);
            bool importFileExist = File.Exists(importFile);

            LocalSynchfolder = ModelPath;

            if (synchFileExists && importFileExist)
            {
                FileInfo synchFileInfo = new FileInfo(synchronizeFile);
                FileInfo importFileInfo = new FileInfo(importFile);

                DateTime synchWriteTime = synchFileInfo.LastWriteTimeUtc;
                DateTime importWriteTime = importFileInfo.LastWriteTimeUtc;

                LocalSynchfolder += synchWriteTime > importWriteTime ? ModelSharingFolderConst : ModelImportFolderConst;
            }
            else if (synchFileExists || importFileExist)
            {
                LocalSynchfolder += synchFileExists ? ModelSharingFolderConst : ModelImportFolderConst;
            }
            else     // Neither file found;
            {
                return false;
            }

            return true;
        }

        #endregion Private methods
    }
}
