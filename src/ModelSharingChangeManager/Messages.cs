/*
 * Shows the no-changes message box, used by Logic and by ModelAndProject when no change file is
 * found.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System.Windows.Forms;

    #endregion Using directives

    public class Messages
    {
        #region Public methods

        public void ShowNoChangesDialog()
        {
            // The form is never shown; it only serves as a top-most owner for the modal box and is
            // disposed once MessageBox.Show returns.
            Form form = new Form();
            form.TopMost = true;

            form.ForeColor = System.Drawing.SystemColors.Control;
            form.BackColor = System.Drawing.SystemColors.Control;

            MessageBox.Show(form, Env.Localization.GetText("albl_No_changes_"), Env.Localization.GetText("albl_Show_model_sharing_changes"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            form.Dispose();
        }

        #endregion Public methods
    }
}
