// Stand-in of the host CAD program's model API, written from the plug-in's calls: the host cannot
// be had here. The open model's objects come from ModelObjects.xml in its folder, read with a
// DataSet: per <Object> a GUID, a Class (Beam, Assembly, Component, ... or any other word), a
// Name, an AssemblyType and report properties such as TYPE, NAME_BASE and TITLE.
namespace Tekla.Structures.Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;

    public delegate void ModelLoadDelegate();

    public class ModelInfo
    {
        public string ModelPath { get; internal set; }
    }

    public class Model
    {
        private const string ObjectsFile = "ModelObjects.xml";

        private static string modelPath = string.Empty;
        private static DataTable objects;

        /// <summary>
        /// Opens the model folder as the host's model load does, and tells the registered events.
        /// </summary>
        public static void Open(string folder)
        {
            modelPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            DataSet dataSet = new DataSet();
            string file = Path.Combine(modelPath, ObjectsFile);
            if (File.Exists(file))
            {
                dataSet.ReadXml(file);
            }

            objects = dataSet.Tables["Object"];
            Events.RaiseModelLoad();
        }

        public ModelInfo GetInfo()
        {
            return new ModelInfo { ModelPath = modelPath };
        }

        public Identifier GetIdentifierByGUID(string guid)
        {
            return new Identifier(guid, Find(guid, null) != null);
        }

        /// <summary>
        /// A selected object of the recorded class, a plain ModelObject for classes the API does not
        /// have, or null when the model does not hold the identifier.
        /// </summary>
        public ModelObject SelectModelObject(Identifier identifier)
        {
            DataRow record = Find(identifier?.GUID, null);
            if (record == null)
            {
                return null;
            }

            Type type = typeof(ModelObject).Assembly.GetType(typeof(ModelObject).Namespace + "." + Field(record, "Class"));
            ModelObject modelObject = type != null && type.IsSubclassOf(typeof(ModelObject)) ? (ModelObject)Activator.CreateInstance(type) : new ModelObject();
            modelObject.Identifier = identifier;
            return modelObject.Select() ? modelObject : null;
        }

        /// <summary>
        /// The record of the GUID, when its class is className or className is null.
        /// </summary>
        internal static DataRow Find(string guid, string className)
        {
            return objects?.Rows.Cast<DataRow>().FirstOrDefault(row => string.Equals(Field(row, "GUID"), guid, StringComparison.OrdinalIgnoreCase) && (className == null || Field(row, "Class") == className));
        }

        internal static string Field(DataRow record, string column)
        {
            return record != null && record.Table.Columns.Contains(column) ? record[column].ToString() : null;
        }
    }

    public class ModelObject
    {
        public Identifier Identifier { get; set; }

        internal DataRow Record { get; private set; }

        /// <summary>
        /// True when the model holds an object of this class under the identifier; a plain
        /// ModelObject takes any class.
        /// </summary>
        public bool Select()
        {
            Record = Model.Find(Identifier?.GUID, GetType() == typeof(ModelObject) ? null : GetType().Name);
            return Record != null;
        }

        /// <summary>
        /// Reads the report property of the identified object; false when it is absent.
        /// </summary>
        public bool GetReportProperty(string name, ref string value)
        {
            string property = Model.Field(Model.Find(Identifier?.GUID, null), name);
            if (string.IsNullOrEmpty(property))
            {
                return false;
            }

            value = property;
            return true;
        }
    }

    public class Part : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class Beam : Part
    {
    }

    public class Assembly : ModelObject
    {
        public enum AssemblyTypeEnum
        {
            STEEL_ASSEMBLY,
            PRECAST_ASSEMBLY,
            IN_SITU_ASSEMBLY
        }

        public string Name => Model.Field(Record, "Name");

        public AssemblyTypeEnum GetAssemblyType()
        {
            AssemblyTypeEnum assemblyType;
            Enum.TryParse(Model.Field(Record, "AssemblyType"), out assemblyType);
            return assemblyType;
        }
    }

    public class Component : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class Connection : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class Grid : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class HierarchicObject : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class LoadGroup : ModelObject
    {
        public string GroupName => Model.Field(Record, "Name");
    }

    public class ReferenceModel : ModelObject
    {
        public string Filename => Model.Field(Record, "Name");
    }

    public class SurfaceTreatment : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class Task : ModelObject
    {
        public string Name => Model.Field(Record, "Name");
    }

    public class Events
    {
        private static readonly List<Events> Registered = new List<Events>();

        public event ModelLoadDelegate ModelLoad;

        public void Register()
        {
            Registered.Add(this);
        }

        public void UnRegister()
        {
            Registered.Remove(this);
        }

        internal static void RaiseModelLoad()
        {
            foreach (Events events in Registered.ToArray())
            {
                events.ModelLoad?.Invoke();
            }
        }
    }
}
