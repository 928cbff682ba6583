/*
 * Implements the lookups against the open model. Each typed getter converts the GUID to an
 * identifier with GetIdentifierByGUID, sets it on a new object and calls Select, throwing
 * System.Exception with the GUID when Select fails. GetModelObject instead uses SelectModelObject
 * and reports every failure, including exceptions, as false. All methods share one Model instance
 * created with the factory.
 */
using Tekla.Structures.Analysis;
using Tekla.Structures.Model;

namespace SharingChangeManager
{
    public class ModelObjectFactory : IModelObjectFactory
    {
        /// <summary>
        /// Created once per factory and used by every getter for GUID conversion and selection.
        /// </summary>
        private readonly Model currentModel = new Model();

        public AnalysisModel GetAnalysisModel(string guid)
        {
            // AnalysisModel takes the identifier through ID; the other types use Identifier.
            var analysisModel = new AnalysisModel
            {
                ID = this.currentModel.GetIdentifierByGUID(guid)
            };

            // A failed Select becomes an exception, which GetModelOtherObjectsData catches and
            // logs with the GUID.
            if (!analysisModel.Select())
            {
                throw new System.Exception($"Cannot select AnalysisModel {guid}");
            }

            return analysisModel;
        }

        /// <summary>
        /// Called by both TypeToName and GetTypeForUserInterface, so each assembly row selects the
        /// assembly twice.
        /// </summary>
        public Assembly GetAssembly(string guid)
        {
            var assembly = new Assembly
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            // Uses the same select-or-throw pattern as every typed getter in this class.
            if (!assembly.Select())
            {
                throw new System.Exception($"Cannot select Assembly {guid}");
            }

            return assembly;
        }

        public Beam GetBeam(string guid)
        {
            var beam = new Beam
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!beam.Select())
            {
                throw new System.Exception($"Cannot select Beam {guid}");
            }

            return beam;
        }

        public Component GetComponent(string guid)
        {
            var component = new Component
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!component.Select())
            {
                throw new System.Exception($"Cannot select Component {guid}");
            }

            return component;
        }

        public Connection GetConnection(string guid)
        {
            var connection = new Connection
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!connection.Select())
            {
                throw new System.Exception($"Cannot select Connection {guid}");
            }

            return connection;
        }

        public Grid GetGrid(string guid)
        {
            var grid = new Grid
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!grid.Select())
            {
                throw new System.Exception($"Cannot select Grid {guid}");
            }

            return grid;
        }

        public HierarchicObject GetHierarchicObject(string guid)
        {
            var hierarchicObject = new HierarchicObject
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!hierarchicObject.Select())
            {
                throw new System.Exception($"Cannot select HierarchicObject {guid}");
            }

            return hierarchicObject;
        }

        public LoadGroup GetLoadGroup(string guid)
        {
            var loadGroup = new LoadGroup
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!loadGroup.Select())
            {
                throw new System.Exception($"Cannot select LoadGroup {guid}");
            }

            return loadGroup;
        }

        /// <summary>
        /// Returns true when the GUID resolves to a selectable object of any type. Both out values
        /// are set to null first, so every false return leaves them null. The name is filled only
        /// for parts and assemblies. An object of any other class returns true with a null name,
        /// which is why GetModelOtherObjectsData shows no row for it.
        /// </summary>
        public bool GetModelObject(string guid, out ModelObject modelObject, out string name)
        {
            modelObject = null;
            name = null;

            try
            {
                var id = this.currentModel.GetIdentifierByGUID(guid);
                // An invalid identifier means the GUID is not in the model; returning here avoids
                // a select.
                if (!id.IsValid())
                {
                    return false;
                }

                modelObject = this.currentModel.SelectModelObject(id);

                if (modelObject != null)
                {
                    // Part is checked first. An object that is neither a Part nor an Assembly
                    // keeps a null name.
                    if (modelObject is Part)
                    {
                        name = ((Part)modelObject).Name;
                    }
                    else if (modelObject is Assembly)
                    {
                        name = ((Assembly)modelObject).Name;
                    }
                    else
                    {
                        name = null;
                    }

                    // Returns true even when the name stayed null.
                    return true;
                }

                return false;
            }
            catch (System.Exception)
            {
                // Any exception from the lookup or selection becomes false, so callers never see
                // it.
                return false;
            }
        }

        public ReferenceModel GetReferenceModel(string guid)
        {
            var referenceModel = new ReferenceModel
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            // Selection failure throws, and the callers' catch blocks log it.
            if (!referenceModel.Select())
            {
                throw new System.Exception($"Cannot select ReferenceModel {guid}");
            }

            return referenceModel;
        }

        public SurfaceTreatment GetSurfaceTreatment(string guid)
        {
            var surfaceTreatment = new SurfaceTreatment
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!surfaceTreatment.Select())
            {
                throw new System.Exception($"Cannot select SurfaceTreatment {guid}");
            }

            return surfaceTreatment;
        }

        public Task GetTask(string guid)
        {
            var task = new Task
            {
                Identifier = this.currentModel.GetIdentifierByGUID(guid)
            };
            if (!task.Select())
            {
                throw new System.Exception($"Cannot select Task {guid}");
            }

            return task;
        }
    }
}
