// Stand-in of the host CAD program's internal model API and of its model UI and analysis API,
// written from the plug-in's calls: the host cannot be had here. Each action keeps the host's
// state and writes one line naming what it did and the GUIDs it got.
namespace Tekla.Structures.ModelInternal
{
    using System.Collections;
    using System.Collections.Generic;

    public enum dotTemporaryStatesEnum
    {
        KEEPALL,
        NEW_OBJECT,
        MODIFIED_OBJECT_UPDATED,
        MODIFIED_OBJECT_DELETED
    }

    public enum dotTemporaryTransparenciesEnum
    {
        OPAQUE,
        TRANSPARENT
    }

    public static class dotTemporaryState
    {
        /// <summary>
        /// The temporary state of each object, by GUID.
        /// </summary>
        internal static readonly Dictionary<string, dotTemporaryStatesEnum> States = new Dictionary<string, dotTemporaryStatesEnum>();

        /// <summary>
        /// Sets the state of the whole model, which replaces the states of single objects.
        /// </summary>
        public static bool SetState(dotTemporaryStatesEnum state, dotTemporaryTransparenciesEnum transparency)
        {
            States.Clear();
            HostOutput.Write($"Temporary state of all objects: {state} {transparency}");
            return true;
        }

        public static bool SetState(ArrayList objects, dotTemporaryStatesEnum state, dotTemporaryTransparenciesEnum transparency)
        {
            List<string> guids = HostOutput.Guids(objects);
            guids.ForEach(guid => States[guid] = state);
            HostOutput.Write($"Temporary state {state} {transparency}: {string.Join(" ", guids)}");
            return true;
        }

        public static bool ClearAllStates()
        {
            States.Clear();
            HostOutput.Write("Temporary states cleared");
            return true;
        }
    }

    public static class Operation
    {
        public enum DotSharingLogTypeEnum
        {
            ERROR
        }

        public static bool dotStartAction(string action, string parameters)
        {
            HostOutput.Write($"Action: {action}({parameters})");
            return true;
        }

        public static bool dotWriteToSessionLog(string message)
        {
            HostOutput.Write("Session log: " + message);
            return true;
        }

        public static bool dotSharingLogPrint(DotSharingLogTypeEnum type, string message)
        {
            HostOutput.Write($"Sharing log {type}: {message}");
            return true;
        }
    }
}

namespace Tekla.Structures.Model.UI
{
    using System.Collections;
    using System.Collections.Generic;

    public class ModelObjectSelector
    {
        /// <summary>
        /// The GUIDs of the objects selected in the model.
        /// </summary>
        internal static readonly List<string> Selected = new List<string>();

        public bool Select(ArrayList objects)
        {
            Selected.Clear();
            Selected.AddRange(HostOutput.Guids(objects));
            HostOutput.Write("Selected: " + string.Join(" ", Selected));
            return true;
        }
    }
}

namespace Tekla.Structures.Analysis
{
    using Tekla.Structures.Model;

    public class AnalysisModel
    {
        public Identifier ID { get; set; }

        public string AnalysisModelName { get; private set; }

        public bool Select()
        {
            AnalysisModelName = Model.Field(Model.Find(ID?.GUID, nameof(AnalysisModel)), "Name");
            return AnalysisModelName != null;
        }
    }
}

namespace Tekla.Technology.Akit
{
    using System;

    /// <summary>
    /// Names the host command that the method carries out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MethodAttribute : Attribute
    {
        public MethodAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
