/*
 * Looks up each changed drawing in the open model by GUID and builds the Drawings table for the
 * changes window.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System.Collections.Generic;
    using System.Data;

    using Tekla.Structures.Model;

    #endregion Using directives

    public class DrawingData
    {
        #region Public methods

        /// <summary>
        /// ModelAndProject.CurrentModel must be set first. A Beam is used only to carry the
        /// identifier into GetReportProperty. Values go into the columns by position, so TYPE lands
        /// under the Type header, NAME_BASE under Mark and TITLE under Name. A drawing is left out
        /// when its status key, TYPE or NAME_BASE is empty.
        /// </summary>
        public DataTable GetDrawingData(Dictionary<string, string> drawingsDictionary)
        {
            DataTable table = new DataTable("Drawings");
            table.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            table.Columns.Add(Env.Localization.GetText("albl_Type"), typeof(string));
            table.Columns.Add(Env.Localization.GetText("albl_Mark"), typeof(string));
            table.Columns.Add(Env.Localization.GetText("albl_Name"), typeof(string));

            foreach (string guid in drawingsDictionary.Keys)
            {
                string mark = string.Empty;
                string name = string.Empty;
                string title = string.Empty;

                if (guid != null)
                {
                    Beam drawing = new Beam();
                    drawing.Identifier = ModelAndProject.CurrentModel.GetIdentifierByGUID(guid);
                    drawing.GetReportProperty("TYPE", ref mark);
                    drawing.GetReportProperty("NAME_BASE", ref name);
                    drawing.GetReportProperty("TITLE", ref title);

                    string resourceStatus;
                    drawingsDictionary.TryGetValue(guid, out resourceStatus);
                    if (!string.IsNullOrEmpty(resourceStatus) && !string.IsNullOrEmpty(mark) && !string.IsNullOrEmpty(name))
                    {
                        table.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), mark, name, title });
                    }
                }
            }

            return table;
        }

        #endregion Public methods
    }
}
