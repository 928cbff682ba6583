/*
 * Entry point of the changes display. It collects every kind of change through DataHandler, then
 * either opens ChangesForm with the tables or shows the no-changes message. The Collect return
 * values are ignored and only whether each table is null decides, so Env and ModelAndProject must
 * already hold the localization and file paths.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System.Collections;
    using System.Data;

    using Tekla.Structures;

    #endregion Using directives

    public class Logic
    {
        #region Public methods

        #region Static methods

        /// <summary>
        /// Returns false when the "no changes" dialog is shown instead of the window. File changes
        /// alone do not count as changes for that dialog.
        /// </summary>
        public static bool PerformChangeActions()
        {
            DataTable files = null;
            DataHandler.CollectDataFiles(out files);

            DataTable environmentData = null;
            DataHandler.CollectEnvironmentData(out environmentData);

            DataTable optionsData = null;
            DataHandler.CollectOptionsData(out optionsData);

            DataTable physicalObjects = null;
            DataTable drawings = null;
            DataTable otherObjects = null;
            ArrayList added = null;
            ArrayList modified = null;
            ArrayList modifiedmodified = null;
            DataHandler.CollectData(out physicalObjects, out drawings, out otherObjects, out added, out modified, out modifiedmodified);

            if (physicalObjects == null && drawings == null && otherObjects == null && environmentData == null && optionsData == null)
            {
                Messages noChanges = new Messages();
                noChanges.ShowNoChangesDialog();
                return false;
            }

            // The form is shown modeless with the Tekla Structures main window as its owner, so
            // this method returns as soon as the form is open.
            ChangesForm myForm = new ChangesForm(physicalObjects, drawings, otherObjects, environmentData, optionsData, files, added, modified, modifiedmodified);
            myForm.Show(TeklaStructures.MainWindow);
            return true;
        }

        #endregion Static methods

        #endregion Public methods
    }
}
