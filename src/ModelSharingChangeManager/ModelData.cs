/*
 * Turns dictionaries of changed objects into DataTables for display. Each dictionary is keyed by
 * GUID, and each value holds the type key first and the status key second.
 * GetModelOtherObjectsData covers non-physical items such as analysis models, load groups, tasks
 * and reference models. GetModelPhysicalObjectsData covers model objects and also sorts them into
 * added, modified and conflicting ArrayLists, the same three lists that
 * VisibilityHandler.VisibilityActions takes. Every object lookup goes through the injected
 * factory, and TypeToName and GetTypeForUserInterface supply the name and type columns for
 * physical rows. A lookup that throws for one entry is logged and that entry is skipped, so one
 * bad GUID does not empty the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using ModelSharingChangeManager.Properties;

using Tekla.Structures.Analysis;
using Tekla.Structures.Model;
using Tekla.Structures.ModelInternal;

namespace ModelSharingChangeManager
{
    public class ModelData
    {
        /// <summary>
        /// All model lookups go through this interface, so a different IModelObjectFactory can be
        /// passed in place of ModelObjectFactory.
        /// </summary>
        private readonly SharingChangeManager.IModelObjectFactory factory;

        public ModelData(SharingChangeManager.IModelObjectFactory objectFactory)
        {
            this.factory = objectFactory;
        }

        public DataTable GetModelOtherObjectsData(Dictionary<string, string[]> otherObjectsDictionary)
        {
            // The table name equals TextStrings.TableOobjects. The column headers are localized,
            // so rows are added by position in the order Status, Name, Type.
            var otherObjectsTable = new DataTable("oObjects");
            otherObjectsTable.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            otherObjectsTable.Columns.Add(Env.Localization.GetText("albl_Name"), typeof(string));
            otherObjectsTable.Columns.Add(Env.Localization.GetText("albl_Type"), typeof(string));

            foreach (var guid in otherObjectsDictionary.Keys)
            {
                // Skips entries whose key or value cannot be read.
                if (guid is null || !otherObjectsDictionary.TryGetValue(guid, out var typeAndStatus))
                {
                    continue;
                }

                // Only the RootScenario check and the default branch can clear this flag.
                var isValidModelObject = true;
                // Each value must hold at least two elements. These reads sit outside the try, so
                // a shorter or null array ends the whole call with an exception instead of being
                // logged.
                var type = typeAndStatus[0];
                var statusText = typeAndStatus[1];

                try
                {
                    var name = string.Empty;

                    switch (type)
                    {
                        // The typed factory getters throw when selection fails. The catch below
                        // logs the GUID, and the item gets no row.
                        case "DB_ANALYSIS_MODEL":
                            {
                                var analysisModel = this.factory.GetAnalysisModel(guid);
                                name = analysisModel.AnalysisModelName;
                                break;
                            }

                        case "DB_HIERARCHIC_OBJECT":
                            {
                                var hierarchicObject = this.factory.GetHierarchicObject(guid);
                                name = hierarchicObject.Name;
                                // A hierarchic object named exactly RootScenario is left out of
                                // the list.
                                if (name == "RootScenario")
                                {
                                    isValidModelObject = false;
                                }

                                break;
                            }

                        case "DB_LOADM_LOADGROUP":
                            {
                                var loadGroup = this.factory.GetLoadGroup(guid);
                                name = loadGroup.GroupName;
                                break;
                            }

                        case "DB_TASK":
                            {
                                var task = this.factory.GetTask(guid);
                                name = task.Name;
                                break;
                            }

                        case "DB_REFERENCE_MODEL":
                        // Both type keys are resolved as reference models and shown by file name.
                        case "DB_FOREIGN_OBJECT":
                            {
                                var referenceModel = this.factory.GetReferenceModel(guid);
                                name = referenceModel.Filename;
                                break;
                            }

                        default:
                            // GetModelObject returns false instead of throwing. It gives a name
                            // only for parts and assemblies, so any other model object keeps the
                            // empty name and is not listed.
                            isValidModelObject = this.factory.GetModelObject(guid, out var modelObject, out var modelObjectName);
                            if (isValidModelObject && modelObjectName != null)
                            {
                                name = modelObjectName;
                            }

                            break;
                    }

                    // Rows need both a valid object and a non-empty name. For example, a task
                    // whose Name is empty produces no row.
                    if (isValidModelObject && !string.IsNullOrEmpty(name))
                    {
                        // Status and type are localization keys and are translated here; the name
                        // is shown as stored.
                        otherObjectsTable.Rows.Add(Env.Localization.GetText(statusText), name, Env.Localization.GetText(type));
                    }
                }
                catch (Exception)
                {
                    Operation.dotSharingLogPrint(Operation.DotSharingLogTypeEnum.ERROR, $"Model Sharing: Could not show item ({guid}) on the changes list.");
                }
            }

            return otherObjectsTable;
        }

        /// <summary>
        /// Builds the physical-objects table with columns Status, Type, Name, GUID, and fills the
        /// three out lists with the selected ModelObject instances. The lists are always new, so
        /// they are empty rather than null when nothing matches. An object gets a table row
        /// whenever GetModelObject finds it. It goes into a list only when its UI type is in
        /// physicalObjectTypesList and its status is one of the three keys handled below.
        /// </summary>
        public DataTable GetModelPhysicalObjectsData(Dictionary<string, string[]> physicalObjectsDictionary, List<string> physicalObjectTypesList, out ArrayList added, out ArrayList modified, out ArrayList modifiedmodified)
        {
            added = new ArrayList();
            modified = new ArrayList();
            modifiedmodified = new ArrayList();

            var physicalObjectsTable = new DataTable("pObjects");
            physicalObjectsTable.Columns.Add(Env.Localization.GetText("albl_Status"), typeof(string));
            physicalObjectsTable.Columns.Add(Env.Localization.GetText("albl_Type"), typeof(string));
            physicalObjectsTable.Columns.Add(Env.Localization.GetText("albl_Name"), typeof(string));
            // The GUID column is not localized and its name matches TextStrings.TableGuid.
            physicalObjectsTable.Columns.Add("GUID", typeof(string));

            foreach (var guid in physicalObjectsDictionary.Keys)
            {
                if (string.IsNullOrEmpty(guid))
                {
                    continue;
                }

                try
                {
                    // GUIDs that no longer resolve in the current model are skipped without a log
                    // entry.
                    if (!this.factory.GetModelObject(guid, out var modelObject, out var name))
                    {
                        continue;
                    }

                    // The key came from Keys, so the lookup finds it. A value with fewer than two
                    // elements throws here and is logged by the catch.
                    physicalObjectsDictionary.TryGetValue(guid, out var typeAndStatus);
                    var type = typeAndStatus[0];
                    var statusText = typeAndStatus[1];

                    // The name from GetModelObject is replaced here. For example, a DB_PART entry
                    // gets an empty Name column because TypeToName returns empty for that type,
                    // while an assembly shows its own Name.
                    name = this.TypeToName(type, guid);
                    // A precast or in-situ assembly gets TextStrings.CastUnit instead of
                    // DB_ASSEMBLY, and that key is what the type list is searched for.
                    var guiType = this.GetTypeForUserInterface(type, guid);

                    if (!string.IsNullOrEmpty(guid))
                    {
                        physicalObjectsTable.Rows.Add(Env.Localization.GetText(statusText), Env.Localization.GetText(guiType), name, guid);
                    }

                    if (physicalObjectTypesList.Contains(guiType))
                    {
                        // Status keys are compared before localization. Any other status, such as
                        // a deleted one, still gets a table row but joins no list.
                        switch (statusText)
                        {
                            case TextStrings.AddedObjects:
                                added.Add(modelObject);
                                break;
                            case TextStrings.ModifiedObjects:
                                modified.Add(modelObject);
                                break;
                            case TextStrings.ConflictingObjects:
                                modifiedmodified.Add(modelObject);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the full exception, and the loop continues with the next GUID.
                    Operation.dotSharingLogPrint(Operation.DotSharingLogTypeEnum.ERROR, ex.ToString());
                }
            }

            return physicalObjectsTable;
        }

        /// <summary>
        /// Returns the display name for a physical row by one of three routes. Some types get a
        /// localized generic label taken from the type key itself. Assemblies, components, macros,
        /// connections, joints, grids and surface treatments get the object's own name, read
        /// through the factory. DB_PART and any unlisted type get an empty string. Factory getters
        /// throw when selection fails, and that exception reaches the catch in
        /// GetModelPhysicalObjectsData.
        /// </summary>
        private string TypeToName(string type, string guid)
        {
            string name = string.Empty;

            switch (type)
            {
                case "DB_ADDMATERIAL":
                    name = Env.Localization.GetText("DB_ADDMATERIAL");
                    break;

                case "DB_ANTIMATERIAL":
                    name = Env.Localization.GetText("DB_ANTIMATERIAL");
                    break;

                case "DB_ASSEMBLY":
                    Tekla.Structures.Model.Assembly assembly = this.factory.GetAssembly(guid);
                    name = assembly.Name;
                    break;

                case "DB_COMPONENT":
                case "DB_MACRO":
                    Tekla.Structures.Model.Component component = this.factory.GetComponent(guid);
                    name = component.Name;
                    break;

                case "DB_JOINT":
                case "DB_CONNECTION":
                    Tekla.Structures.Model.Connection connection = this.factory.GetConnection(guid);
                    name = connection.Name;
                    break;

                case "DB_CUT":
                    name = Env.Localization.GetText("DB_CUT");
                    break;

                case "DB_CUT_PLANE":
                    name = Env.Localization.GetText("DB_CUT_PLANE");
                    break;

                case "DB_FITTING":
                    name = Env.Localization.GetText("DB_FITTING");
                    break;

                case "DB_FOREIGN_OBJECT":
                    name = Env.Localization.GetText("DB_FOREIGN_OBJECT");
                    break;

                case "DB_LOADM_AREALOAD":
                    name = Env.Localization.GetText("DB_LOADM_AREALOAD");
                    break;

                case "DB_LOADM_LINELOAD":
                    name = Env.Localization.GetText("DB_LOADM_LINELOAD");
                    break;

                case "DB_LOADM_LOAD":
                    name = Env.Localization.GetText("DB_LOADM_LOAD");
                    break;

                case "DB_LOADM_POINTLOAD":
                    name = Env.Localization.GetText("DB_LOADM_POINTLOAD");
                    break;

                case "DB_LOADM_UNIFORMLOAD":
                    name = Env.Localization.GetText("DB_LOADM_UNIFORMLOAD");
                    break;

                case "DB_LOADM_TEMPERATURELOAD":
                    name = Env.Localization.GetText("DB_LOADM_TEMPERATURELOAD");
                    break;

                case "DB_RASTER":
                    Tekla.Structures.Model.Grid grid = this.factory.GetGrid(guid);
                    name = grid.Name;
                    break;

                case "DB_REBAR":
                    name = Env.Localization.GetText("DB_REBAR");
                    break;

                case "DB_REBAR_SPLICE":
                    name = Env.Localization.GetText("DB_REBAR_SPLICE");
                    break;

                case "DB_SCREW":
                    name = Env.Localization.GetText("DB_SCREW");
                    break;

                case "DB_SURFACING":
                    Tekla.Structures.Model.SurfaceTreatment surfaceTreatment = this.factory.GetSurfaceTreatment(guid);
                    name = surfaceTreatment.Name;
                    break;

                case "DB_WELD_CUT":
                    name = Env.Localization.GetText("DB_WELD_CUT");
                    break;

                case "DB_WELDING":
                    name = Env.Localization.GetText("DB_WELDING");
                    break;

                case "DB_POUR_OBJECT":
                    name = Env.Localization.GetText("DB_POUR_OBJECT");
                    break;

                case "DB_POUR_BREAK":
                    name = Env.Localization.GetText("DB_POUR_BREAK");
                    break;

                // Parts get no name here, so their Name column is empty.
                case "DB_PART":
                    break;

                default:
                    name = string.Empty;
                    break;
            }

            return name;
        }

        /// <summary>
        /// Returns the type key shown in the UI and used for list filtering. It equals the input
        /// type, except for assemblies whose assembly type is in-situ or precast, which map to
        /// TextStrings.CastUnit. The assembly is selected again here, separately from the lookup in
        /// TypeToName.
        /// </summary>
        private string GetTypeForUserInterface(string type, string guid)
        {
            string userFacingType = type;

            switch (type)
            {
                case "DB_ASSEMBLY":
                    Tekla.Structures.Model.Assembly assembly = this.factory.GetAssembly(guid);
                    Assembly.AssemblyTypeEnum assemblyType = assembly.GetAssemblyType();
                    if (assemblyType == Assembly.AssemblyTypeEnum.IN_SITU_ASSEMBLY || assemblyType == Assembly.AssemblyTypeEnum.PRECAST_ASSEMBLY)
                    {
                        userFacingType = TextStrings.CastUnit;
                    }

                    break;

                default:
                    userFacingType = type;
                    break;
            }

            return userFacingType;
        }
    }
}
