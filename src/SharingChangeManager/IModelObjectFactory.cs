/*
 * Declares the GUID-based lookups that ModelData uses, so ModelData can take ModelObjectFactory or
 * another implementation.
 */
namespace SharingChangeManager
{
    using Tekla.Structures.Analysis;
    using Tekla.Structures.Model;

    public interface IModelObjectFactory
    {
        AnalysisModel GetAnalysisModel(string guid);

        Assembly GetAssembly(string guid);

        Beam GetBeam(string guid);

        Component GetComponent(string guid);

        Connection GetConnection(string guid);

        Grid GetGrid(string guid);

        HierarchicObject GetHierarchicObject(string guid);

        LoadGroup GetLoadGroup(string guid);

        ReferenceModel GetReferenceModel(string guid);

        SurfaceTreatment GetSurfaceTreatment(string guid);

        Task GetTask(string guid);

        /// <summary>
        /// Reports failure through the return value instead of an exception; the name is optional
        /// output.
        /// </summary>
        bool GetModelObject(string guid, out ModelObject modelObject, out string name);
    }
}
