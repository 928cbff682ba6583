/*
 * Turns the change XML files in the model's sharing folder into DataTables for the changes window.
 * Each public Collect method takes a path from ModelAndProject, loads it through ReadXml and hands
 * the DataSet to a matching Sort method. That Sort method maps each row's Status code to a
 * localization key, drops rows it cannot show, and adds rows whose headers and status texts come
 * from Env.Localization. ModelAndProject's paths and Env.Localization must be set before any
 * Collect call. Except for options, the out values stay null when the file cannot be read, and
 * Logic uses that null to decide whether anything changed.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Xml;

    using ModelSharingChangeManager.DevelopmentVersionData;

    using Tekla.Structures.Model;

    #endregion Using directives

    public class DataHandler
    {
        #region Public methods

        /// <summary>
        /// Every out value is set to null first, so a missing or unreadable file leaves the caller
        /// with nulls and a false return. Once the XML loads, SortData replaces all six values,
        /// even when it then returns false.
        /// </summary>
        public static bool CollectData(out DataTable physicalObjects, out DataTable drawings, out DataTable otherObjects, out ArrayList added, out ArrayList modified, out ArrayList modifiedmodified)
        {
            physicalObjects = null;
            drawings = null;
            otherObjects = null;
            added = null;
            modified = null;
            modifiedmodified = null;

            DataSet dataSet;
            string file = ModelAndProject.ChangeFile;

            if (!ReadXml(file, out dataSet))
            {
                return false;
            }

            return SortData(dataSet, out physicalObjects, out drawings, out otherObjects, out added, out modified, out modifiedmodified);
        }

        /// <summary>
        /// Besides the files table, SortDataFiles also sets ModelAndProject.BackUpFolder from this
        /// same file. That value is therefore refreshed only when this read succeeds and the file
        /// has an Object table.
        /// </summary>
        public static bool CollectDataFiles(out DataTable files)
        {
            files = null;

            DataSet dataSetFiles;
            string file = ModelAndProject.FileChangeFile;

            if (!ReadXml(file, out dataSetFiles))
            {
                return false;
            }

            return SortDataFiles(dataSetFiles, out files);
        }

        /// <summary>
        /// Works like CollectData but for attribute definition changes: the table stays null and
        /// false is returned when the environment file is missing or unreadable.
        /// </summary>
        public static bool CollectEnvironmentData(out DataTable environmentData)
        {
            environmentData = null;

            DataSet dataSetEnvironment;
            string file = ModelAndProject.EnvironmentChangesFile;

            if (!ReadXml(file, out dataSetEnvironment))
            {
                return false;
            }

            return SortEnvironmentData(dataSetEnvironment, out environmentData);
        }

        /// <summary>
        /// Unlike the other Collect methods, read failures are ignored here. ReadXml always hands
        /// back a DataSet, with no tables when the file is missing, so SortOptionsData can handle
        /// the drawing and model option files separately. One missing file does not hide the
        /// other's changes.
        /// </summary>
        public static bool CollectOptionsData(out DataTable optionsData)
        {
            optionsData = null;

            DataSet dataSetDrawings = null;
            DataSet dataSetModel = null;
            string file = ModelAndProject.OptionsDrawingsChangesFile;

            ReadXml(file, out dataSetDrawings);

            file = ModelAndProject.OptionsModelChangesFile;

            ReadXml(file, out dataSetModel);

            return SortOptionsData(dataSetDrawings, dataSetModel, out optionsData);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Loads one XML file into a new DataSet named Data; ReadXml names the inferred tables
        /// after the repeated elements, such as Object, Attribute, Option or BackUpFolder. dataSet
        /// is never null on return, even on false. False means the file does not exist or reading
        /// it threw, and the exception itself is discarded.
        /// </summary>
        private static bool ReadXml(string file, out DataSet dataSet)
        {
            dataSet = new DataSet("Data");
            if (System.IO.File.Exists(file))
            {
                try
                {
                    using (XmlTextReader xmlReader = new XmlTextReader(file))
                    {
                        dataSet.ReadXml(xmlReader);
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits the Object rows by Type into three GUID-keyed dictionaries (drawings, other
        /// objects, physical objects), each value carrying the status key. DrawingData and
        /// ModelData then look the objects up in the open model and build the tables. The out
        /// tables and lists are created before the Object table check, so a false return still
        /// leaves them as empty, non-null instances.
        /// </summary>
        private static bool SortData(DataSet dataSet, out DataTable physicalObjects, out DataTable drawings, out DataTable otherObjects, out ArrayList added, out ArrayList modified, out ArrayList modifiedmodified)
        {
            // Physical objects
            List<string> physicalObjectTypes;
            Dictionary<string, string> drawingsMatchingGuids = new Dictionary<string, string>();
            Dictionary<string, string[]> otherObjectsMatchingGuids = new Dictionary<string, string[]>();

            Dictionary<string, string[]> physicalObjectsMatchingGuids = new Dictionary<string, string[]>();

            added = new ArrayList();
            modified = new ArrayList();
            modifiedmodified = new ArrayList();

            drawings = new DataTable();
            otherObjects = new DataTable();
            physicalObjects = new DataTable();

            List<string> otherObjectTypes;
            ObjectTypes.OtherObjectTypeList(out otherObjectTypes);
            ObjectTypes.PhysicalObjectTypeList(out physicalObjectTypes);

            DataTable objects = dataSet.Tables["Object"];
            if (objects == null)
            {
                return false;
            }

            // Rows whose type is neither DbDrawing nor in either ObjectTypes list are dropped.
            // Dictionary.Add throws ArgumentException if the same GUID appears twice within one
            // category, and nothing here catches it.
            foreach (DataRow row in objects.Rows)
            {
                string type = row["Type"].ToString().Trim();
                string guid = row["GUID"].ToString().Trim();
                string status = row["Status"].ToString().Trim();
                string resourceStatus;
                {
                    // An unknown status code maps to an empty key, but the row is still stored;
                    // DrawingData later skips drawings whose key is empty.
                    switch (status)
                    {
                        case "OBJECT_INSERTED":
                            resourceStatus = "albl_Added_objects";
                            break;

                        case "OBJECT_UPDATED":
                            resourceStatus = "albl_Modified_objects";
                            break;

                        case "MODIFIED_OBJECT_UPDATED":
                            resourceStatus = "albl_Conflicting_objects";
                            break;

                        default:
                            resourceStatus = string.Empty;
                            break;
                    }
                }

                // The tests run in this order, so a type found in both ObjectTypes lists is
                // treated as an other object and never as a physical one.
                if (type == DbStrings.DbDrawing)
                {
                    drawingsMatchingGuids.Add(guid, resourceStatus);
                }
                else if (otherObjectTypes.Contains(type))
                {
                    string[] otherObjectDetail = { type, resourceStatus };

                    otherObjectsMatchingGuids.Add(guid, otherObjectDetail);
                }
                else if (physicalObjectTypes.Contains(type))
                {
                    string[] physicalObjectDetail = { type, resourceStatus };

                    physicalObjectsMatchingGuids.Add(guid, physicalObjectDetail);
                }
            }

            // Drawings are resolved first, then physical and other objects through one ModelData
            // built with a SharingChangeManager.ModelObjectFactory. The ArrayLists created above
            // are replaced by the out values of GetModelPhysicalObjectsData.
            DrawingData drawingData = new DrawingData();
            drawings = drawingData.GetDrawingData(drawingsMatchingGuids);
            {
                ModelData modelData = new ModelData(new SharingChangeManager.ModelObjectFactory());
                physicalObjects = modelData.GetModelPhysicalObjectsData(physicalObjectsMatchingGuids, physicalObjectTypes, out added, out modified, out modifiedmodified);
                otherObjects = modelData.GetModelOtherObjectsData(otherObjectsMatchingGuids);
            }

            return true;
        }

        /// <summary>
        /// Builds a two-column table (localized status, file path) from the Object rows of the
        /// file-change XML. Unlike the other Sort methods it also maps deletion statuses. In a
        /// non-development installation it hides files matched by the exclusion lists that
        /// DeveloperData reads from Env.SharingChangesShowIfDevelopmentVersionFile. A false return
        /// leaves an empty table that still has its columns.
        /// </summary>
        private static bool SortDataFiles(DataSet dataSetFiles, out DataTable files)
        {
            files = new DataTable();
            files.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            files.Columns.Add(Env.Localization.GetText("albl_File"), typeof(string));

            if (dataSetFiles.Tables["Object"] == null)
            {
                return false;
            }

            List<string> filesNotShownForDevelopmentVersionAttribs = new List<string>();
            List<string> foldersNotShownForDevelopmentVersionAttribs = new List<string>();

            // Both exclusion lists start empty, so in a development version nothing is read and
            // every file with a known status is listed.
            if (!Env.DevelopmentVersion)
            {
                DeveloperData.ReadExcluded(Env.SharingChangesShowIfDevelopmentVersionFile, out filesNotShownForDevelopmentVersionAttribs, out foldersNotShownForDevelopmentVersionAttribs);
            }

            foreach (DataRow row in dataSetFiles.Tables["Object"].Rows)
            {
                string status = row["Status"].ToString().Trim();
                string file = row["File"].ToString().Trim();
                string resourceStatus;
                {
                    switch (status)
                    {
                        case "OBJECT_INSERTED":
                            resourceStatus = "albl_Added_objects";
                            break;

                        case "OBJECT_UPDATED":
                            resourceStatus = "albl_Modified_objects";
                            break;

                        case "MODIFIED_OBJECT_UPDATED":
                            resourceStatus = "albl_Conflicting_objects";
                            break;

                        case "OBJECT_DELETED":
                            resourceStatus = "albl_Deleted_objects";
                            break;

                        case "MODIFIED_OBJECT_DELETED":
                            resourceStatus = "albl_Deleted_conflicting_objects";
                            break;

                        default:
                            resourceStatus = string.Empty;
                            break;
                    }
                }

                // Rows without a path or with an unrecognized status are never listed, in either
                // mode.
                if (!string.IsNullOrEmpty(file) && !string.IsNullOrEmpty(resourceStatus))
                {
                    bool excludedFile;
                    if (!Env.DevelopmentVersion)
                    {
                        excludedFile = false;
                        // DeveloperData stores folder entries upper-cased and the path is
                        // upper-cased here, so this prefix test ignores case. For example,
                        // Directory=attributes hides attributes\x.dat.
                        foreach (string excludedFolderLongName in foldersNotShownForDevelopmentVersionAttribs)
                        {
                            try
                            {
                                if (file.ToUpper().StartsWith(excludedFolderLongName))
                                {
                                    {
                                        excludedFile = true;
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex);
                            }
                        }

                        if (!excludedFile)
                        {
                            // Each pattern is checked by first rewriting the path into the same
                            // wildcard shape as the pattern, then testing plain string equality,
                            // which is case-sensitive. Any exception while rewriting is swallowed
                            // and the next pattern is tried; one example is a file name with no
                            // dot in the *. branch.
                            foreach (string excludedFilePattern in filesNotShownForDevelopmentVersionAttribs)
                            {
                                try
                                {
                                    string wildcardAccurateCurrentFile = file;
                                    // This test comes first because a *.* pattern also contains *.
                                    // and .*. The path becomes its folder part, without the
                                    // trailing backslash, followed by *.*, or just *.* for a file
                                    // at the top level, so File=*.* hides every top-level file.
                                    if (excludedFilePattern.EndsWith("*.*"))
                                    {
                                        if (file.Contains("\\"))
                                        {
                                            wildcardAccurateCurrentFile = file.Remove(file.LastIndexOf("\\")) + "*.*";
                                        }
                                        else
                                        {
                                            wildcardAccurateCurrentFile = "*.*";
                                        }
                                    }
                                    else if (excludedFilePattern.Contains("*.") && !excludedFilePattern.Contains(".*."))
                                    {
                                        string name = file;
                                        wildcardAccurateCurrentFile = string.Empty;
                                        if (file.Contains("\\"))
                                        {
                                            wildcardAccurateCurrentFile = file.Remove(file.LastIndexOf("\\"));
                                            name = file.Remove(0, file.LastIndexOf("\\") + 1);
                                        }

                                        name = name.Remove(0, name.LastIndexOf("."));
                                        wildcardAccurateCurrentFile += "*" + name;
                                    }
                                    else if (excludedFilePattern.Contains(".*") && !excludedFilePattern.Contains(".*."))
                                    {
                                        string name = file;
                                        wildcardAccurateCurrentFile = string.Empty;
                                        if (file.Contains("\\"))
                                        {
                                            wildcardAccurateCurrentFile = file.Remove(file.LastIndexOf("\\"));
                                            name = file.Remove(0, file.LastIndexOf("\\") + 1);
                                        }

                                        name = name.Remove(name.LastIndexOf(".") + 1);
                                        wildcardAccurateCurrentFile += name + "*";
                                    }
                                    else if (excludedFilePattern.Contains(".*."))
                                    {
                                        string firstHalf = file;
                                        wildcardAccurateCurrentFile = string.Empty;
                                        if (file.Contains("\\"))
                                        {
                                            wildcardAccurateCurrentFile = file.Remove(file.LastIndexOf("\\"));
                                            firstHalf = file.Remove(0, file.LastIndexOf("\\") + 1);
                                        }

                                        string secondHalf = firstHalf.Remove(0, firstHalf.LastIndexOf("."));
                                        firstHalf = firstHalf.Remove(firstHalf.IndexOf(".") + 1);
                                        wildcardAccurateCurrentFile += firstHalf + "*" + secondHalf;
                                    }

                                    // A pattern with none of these wildcard shapes is compared
                                    // against the unchanged path, so it must equal the path
                                    // exactly.
                                    if (wildcardAccurateCurrentFile == excludedFilePattern)
                                    {
                                        {
                                            excludedFile = true;
                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        if (!excludedFile)
                        {
                            files.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), file });
                        }
                    }
                    else
                    {
                        files.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), file });
                    }
                }
            }

            // Each BackUpFolder row overwrites ModelAndProject.BackUpFolder, so the last row wins,
            // and the stored path always ends with a backslash.
            foreach (DataRow row in dataSetFiles.Tables["BackUpFolder"].Rows)
            {
                string path = row["Path"].ToString().Trim();

                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }

                ModelAndProject.BackUpFolder = path;
            }

            return true;
        }

        /// <summary>
        /// Lists changed attribute definitions from the Attribute rows. Every row gets the same
        /// localized type text, the Label value is itself used as a localization key, and Name is
        /// shown as stored. Rows with an unknown status or an empty name are skipped, and a false
        /// return leaves an empty table that still has its columns.
        /// </summary>
        private static bool SortEnvironmentData(DataSet dataSetUdaDefinitions, out DataTable environmentTable)
        {
            environmentTable = new DataTable("SharedAttributes");
            environmentTable.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            environmentTable.Columns.Add(Env.Localization.GetText("albl_Type"), typeof(string));
            environmentTable.Columns.Add(Env.Localization.GetText("albl_Label"), typeof(string));
            environmentTable.Columns.Add(Env.Localization.GetText("albl_Name"), typeof(string));

            DataTable attributes = dataSetUdaDefinitions.Tables["Attribute"];
            if (attributes == null)
            {
                return false;
            }

            foreach (DataRow row in attributes.Rows)
            {
                string label = row["Label"].ToString().Trim();
                string name = row["Name"].ToString().Trim();
                string status = row["Status"].ToString().Trim();
                string resourceStatus;
                {
                    switch (status)
                    {
                        case "OBJECT_INSERTED":
                            resourceStatus = "albl_Added_objects";
                            break;

                        case "OBJECT_UPDATED":
                            resourceStatus = "albl_Modified_objects";
                            break;

                        case "MODIFIED_OBJECT_UPDATED":
                            resourceStatus = "albl_Conflicting_objects";
                            break;

                        default:
                            resourceStatus = string.Empty;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(resourceStatus) && !string.IsNullOrEmpty(name))
                {
                    environmentTable.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), Env.Localization.GetText("albl_Attribute_definition"), Env.Localization.GetText(label), name });
                }
            }

            return true;
        }

        /// <summary>
        /// Merges drawing and model option changes into one table, drawing rows first, tagging each
        /// with a localized Drawings or Model type. optionsTable ends up null only when neither
        /// DataSet has an Option table; if either has one, the table is returned even when no row
        /// qualifies. Both DataSets must be non-null, which CollectOptionsData ensures through
        /// ReadXml.
        /// </summary>
        private static bool SortOptionsData(DataSet dataSetDrawingOptions, DataSet dataSetModelOptions, out DataTable optionsTable)
        {
            optionsTable = new DataTable("SharedAttributes");
            optionsTable.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            optionsTable.Columns.Add(Env.Localization.GetText("albl_Type"), typeof(string));
            optionsTable.Columns.Add(Env.Localization.GetText("albl_Name"), typeof(string));

            DataTable drawingOptions = dataSetDrawingOptions.Tables["Option"];
            DataTable modelOptions = dataSetModelOptions.Tables["Option"];
            if (drawingOptions == null && modelOptions == null)
            {
                optionsTable = null;
            }

            if (drawingOptions != null)
            {
                foreach (DataRow row in drawingOptions.Rows)
                {
                    // A row that throws is logged to the session log and skipped, so one bad row
                    // does not stop the rest.
                    try
                    {
                        string name = row["Name"].ToString().Trim();
                        string status = row["Status"].ToString().Trim();
                        string resourceStatus;
                        {
                            switch (status)
                            {
                                case "OBJECT_INSERTED":
                                    resourceStatus = "albl_Added_objects";
                                    break;

                                case "OBJECT_UPDATED":
                                    resourceStatus = "albl_Modified_objects";
                                    break;

                                case "MODIFIED_OBJECT_UPDATED":
                                    resourceStatus = "albl_Conflicting_objects";
                                    break;

                                default:
                                    resourceStatus = string.Empty;
                                    break;
                            }
                        }

                        if (!string.IsNullOrEmpty(resourceStatus) && !string.IsNullOrEmpty(name))
                        {
                            optionsTable.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), Env.Localization.GetText("albl_Drawings"), name });
                        }
                    }
                    catch
                    {
                        Tekla.Structures.ModelInternal.Operation.dotWriteToSessionLog("Model Sharing: Drawings options changes data failure." );
                    }
                }
            }

            if (modelOptions != null)
            {
                foreach (DataRow row in modelOptions.Rows)
                {
                    try
                    {
                        string name = row["Name"].ToString().Trim();
                        string status = row["Status"].ToString().Trim();
                        string resourceStatus;
                        {
                            switch (status)
                            {
                                case "OBJECT_INSERTED":
                                    resourceStatus = "albl_Added_objects";
                                    break;

                                case "OBJECT_UPDATED":
                                    resourceStatus = "albl_Modified_objects";
                                    break;

                                case "MODIFIED_OBJECT_UPDATED":
                                    resourceStatus = "albl_Conflicting_objects";
                                    break;

                                default:
                                    resourceStatus = string.Empty;
                                    break;
                            }
                        }

                        if (!string.IsNullOrEmpty(resourceStatus) && !string.IsNullOrEmpty(name))
                        {
                            optionsTable.Rows.Add(new object[] { Env.Localization.GetText(resourceStatus), Env.Localization.GetText("albl_Model"), name });
                        }
                    }
                    catch
                    {
                        Tekla.Structures.ModelInternal.Operation.dotWriteToSessionLog("Model Sharing: Model options changes data failure.");
                    }
                }
            }

            return true;
        }

        #endregion Private methods
    }
}
