/*
 * Holds string constants. Values starting with albl_ are localization keys passed to
 * Env.Localization.GetText; the rest are literal table and column names, file names, separators
 * and markers.
 */
using System;

namespace ModelSharingChangeManager
{
    public class TextStrings
    {
        /// <summary>
        /// The added, modified and conflicting keys are compared against the raw status text in
        /// GetModelPhysicalObjectsData to fill the three object lists.
        /// </summary>
        public const string AddedObjects = "albl_Added_objects";

        public const string AttributeDefinition = "albl_Attribute_definition";

        /// <summary>
        /// Serves both as a localization key and as the UI type of precast and in-situ assemblies,
        /// and is included in the physical type list.
        /// </summary>
        public const string CastUnit = "albl_CastUnit";

        public const string Close = "albl_Close";

        public const string ConflictingObjects = "albl_Conflicting_objects";

        public const string DeletedConflictingObjects = "albl_Deleted_conflicting_objects";

        public const string ConnectionWithTeklaStructuresFailed = "albl_Connection_with_Tekla_Structures_failed";

        public const string ConstantNameBase = "NAME_BASE";

        public const string ConstantRedrawAll = "RedrawAll";

        public const string ConstantTitle = "TITLE";

        public const string ConstantType = "TYPE";

        public const string ConstantZoomToSelected = "ZoomToSelected";

        public const string CurrentFile = "albl_Current_file";

        public const string DeletedObjects = "albl_Deleted_objects";

        public const string DirectoryIsEqualConstant = "Directory=";

        public const string Drawings = "albl_Drawings";

        public const string FileAsString = "albl_File";

        public const string FileIsEqualConstant = "File=";

        public const string Label = "albl_Label";

        public const string Location = "albl_Location";

        public const string Mark = "albl_Mark";

        public const string Model = "albl_Model";

        public const string ModelFolderFiles = "albl_Model_folder_files";

        public const string ModelSharing = "albl_Model_Sharing";

        public const string ModifiedObjects = "albl_Modified_objects";

        public const string Name = "albl_Name";

        /// <summary>
        /// Windows line break: carriage return, then line feed.
        /// </summary>
        public const string NewLine = "\r\n";

        public const string NoChangesDot = "albl_No_changes_";

        public const string ObjectInserted = "albl_OBJECT_INSERTED";

        public const string OldFile = "albl_Old_file";

        public const string OpenBackupFolder = "albl_Open_backup_folder";

        public const string OtherObjects = "albl_Other_objects";

        public const string PhysicalObjects = "albl_Physical_objects";

        /// <summary>
        /// A plain file name, not a localization key.
        /// </summary>
        public const string SharingChangesShowIfDevelopmentVersionFileName = "SharingChangesShowIfDevelopmentVersion.ini";

        /// <summary>
        /// The same value the plugin passes to GetText to get the window title that FindWindow
        /// searches for.
        /// </summary>
        public const string ShowModelSharingChanges = "albl_Show_model_sharing_changes";

        /// <summary>
        /// A single backslash; the doubled character is the C# escape.
        /// </summary>
        public const string Slash = "\\";

        public const string Status = "albl_Status";

        public const string TableAttribute = "Attribute";

        public const string TableBackUpFolder = "BackUpFolder";

        public const string TableData = "Data";

        public const string TableDrawings = "Drawings";

        public const string TableFile = "File";

        /// <summary>
        /// Equals the GUID column name added in GetModelPhysicalObjectsData.
        /// </summary>
        public const string TableGuid = "GUID";

        public const string TableLabel = "Label";

        /// <summary>
        /// This value and the next match the names of the dotTemporaryStatesEnum members used by
        /// VisibilityHandler.
        /// </summary>
        public const string TableModifiedObjectUpdated = "MODIFIED_OBJECT_UPDATED";

        public const string TableModifiedObjectDeleted = "MODIFIED_OBJECT_DELETED";

        public const string TableName = "Name";

        public const string TableObject = "Object";

        public const string TableObjectInserted = "OBJECT_INSERTED";

        public const string TableObjectUpdated = "OBJECT_UPDATED";

        public const string TableObjectDeleted = "OBJECT_DELETED";

        /// <summary>
        /// Equals the DataTable name of the other-objects table in ModelData; TablePobjects
        /// likewise names the physical table.
        /// </summary>
        public const string TableOobjects = "oObjects";

        public const string TableOption = "Option";

        public const string TablePath = "Path";

        public const string TablePobjects = "pObjects";

        public const string TableSharedAttributes = "SharedAttributes";

        public const string TableStatus = "Status";

        public const string TableType = "Type";

        public const string TextFileDifferences = "albl_Text_file_differences";

        public const string TopLevel = "albl_Top_Level";

        public const string Type = "albl_Type";
    }
}
