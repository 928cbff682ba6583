/*
 * Supplies fixed lists of type keys. Both methods always return true and build a new list on each
 * call.
 */
using System.Collections.Generic;

namespace ModelSharingChangeManager
{
    public static class ObjectTypes
    {
        /// <summary>
        /// Matches the named cases in GetModelOtherObjectsData. DB_FOREIGN_OBJECT appears both here
        /// and in the physical list.
        /// </summary>
        public static bool OtherObjectTypeList(out List<string> objectTypes)
        {
            List<string> newList = new List<string>();
            newList.Add("DB_ANALYSIS_MODEL");
            newList.Add("DB_HIERARCHIC_OBJECT");
            newList.Add("DB_LOADM_LOADGROUP");
            newList.Add("DB_REFERENCE_MODEL");
            newList.Add("DB_TASK");
            newList.Add("DB_FOREIGN_OBJECT");

            objectTypes = newList;
            return true;
        }

        /// <summary>
        /// Passed in as physicalObjectTypesList, so only objects whose UI type is listed here go
        /// into the added, modified and conflicting lists.
        /// </summary>
        public static bool PhysicalObjectTypeList(out List<string> objectTypes)
        {
            // types to be highlighted/isolated comes from here
            List<string> newList = new List<string>();
            newList.Add("DB_ADDMATERIAL");
            newList.Add("DB_ANTIMATERIAL");
            newList.Add("DB_ASSEMBLY");
            newList.Add("DB_COMPONENT");
            newList.Add("DB_CONNECTION");
            newList.Add("DB_CUT");
            newList.Add("DB_CUT_PLANE");
            newList.Add("DB_FITTING");
            newList.Add("DB_FOREIGN_OBJECT");
            newList.Add("DB_JOINT");
            newList.Add("DB_LOADM_AREALOAD");
            newList.Add("DB_LOADM_LINELOAD");
            newList.Add("DB_LOADM_LOAD");
            newList.Add("DB_LOADM_POINTLOAD");
            newList.Add("DB_LOADM_TEMPERATURELOAD");
            newList.Add("DB_LOADM_UNIFORMLOAD");
            newList.Add("DB_MACRO");
            newList.Add("DB_PART");
            newList.Add("DB_RASTER");
            newList.Add("DB_REBAR");
            newList.Add("DB_REBAR_SPLICE");
            newList.Add("DB_SCREW");
            newList.Add("DB_SURFACING");
            newList.Add("DB_WELD_CUT");
            newList.Add("DB_WELDING");
            newList.Add("DB_POUR_OBJECT");
            newList.Add("DB_POUR_BREAK");
            // A localization key rather than a type key. It is needed because
            // GetTypeForUserInterface turns precast and in-situ assemblies into this value.
            newList.Add(TextStrings.CastUnit);

            objectTypes = newList;
            return true;
        }
    }
}
