/*
 * String constants for the object type codes that can appear in the Type column of the
 * shared-objects change file. Within the code here, only DbDrawing is compared against that
 * column.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    #endregion Using directives

    /// <summary>
    /// Holds only constants, so an instance carries no state.
    /// </summary>
    public class DbStrings
    {
        #region Constructors

        #endregion Constructors

        #region Constants

        public const string DbAddMaterial = "DB_ADDMATERIAL";
        public const string DbAnalysisModel = "DB_ANALYSIS_MODEL";
        public const string DbAntimaterial = "DB_ANTIMATERIAL";
        public const string DbAssembly = "DB_ASSEMBLY";
        public const string DbComponent = "DB_COMPONENT";
        public const string DbConnection = "DB_CONNECTION";
        public const string DbCut = "DB_CUT";
        public const string DbCutPlane = "DB_CUT_PLANE";
        /// <summary>
        /// DataHandler.SortData compares a row's trimmed Type to this value exactly, so spelling
        /// and case must match the XML.
        /// </summary>
        public const string DbDrawing = "DB_DRAWING";
        public const string DbFitting = "DB_FITTING";
        public const string DbForeignObject = "DB_FOREIGN_OBJECT";
        public const string DbHierarchicObject = "DB_HIERARCHIC_OBJECT";
        public const string DbJoint = "DB_JOINT";
        public const string DbLoadMAreaLoad = "DB_LOADM_AREALOAD";
        public const string DbLoadMLineLoad = "DB_LOADM_LINELOAD";
        public const string DbLoadMLoad = "DB_LOADM_LOAD";
        public const string DbLoadMLoadGroup = "DB_LOADM_LOADGROUP";
        public const string DbLoadMPointLoad = "DB_LOADM_POINTLOAD";
        public const string DbLoadMTemperatureLoad = "DB_LOADM_TEMPERATURELOAD";
        public const string DbLoadMUniformLoad = "DB_LOADM_UNIFORMLOAD";
        public const string DbMacro = "DB_MACRO";
        public const string DbPart = "DB_PART";
        public const string DbRaster = "DB_RASTER";
        public const string DbRebar = "DB_REBAR";
        public const string DbRebarSplice = "DB_REBAR_SPLICE";
        public const string DbReferenceModel = "DB_REFERENCE_MODEL";
        /// <summary>
        /// Unlike every other constant here, this value has no DB_ prefix.
        /// </summary>
        public const string DbRootScenario = "RootScenario";
        public const string DbScrew = "DB_SCREW";
        public const string DbSurfacing = "DB_SURFACING";
        public const string DbTask = "DB_TASK";
        public const string DbWeldCut = "DB_WELD_CUT";
        public const string DbWelding = "DB_WELDING";
        public const string DbPourObject = "DB_POUR_OBJECT";
        public const string DbPourBreak = "DB_POUR_BREAK";

        #endregion Constants
    }
}
