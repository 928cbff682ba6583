// Stand-in of the host CAD program's root API namespace, written from the plug-in's calls: the
// host cannot be had here. Settings come from the environment; host actions are kept in Lines and
// printed.
namespace Tekla.Structures
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using Tekla.Structures.Model;

    public static class TeklaStructuresInfo
    {
        /// <summary>
        /// The version is the XS_VERSION setting; empty when it is not set.
        /// </summary>
        public static string GetCurrentProgramVersion()
        {
            return Environment.GetEnvironmentVariable("XS_VERSION") ?? string.Empty;
        }
    }

    public static class TeklaStructuresSettings
    {
        /// <summary>
        /// Reads the setting from the environment; an unset setting gives an empty value and false.
        /// </summary>
        public static bool GetAdvancedOption(string name, ref string value)
        {
            value = Environment.GetEnvironmentVariable(name) ?? string.Empty;
            return value.Length > 0;
        }
    }

    public static class TeklaStructures
    {
        /// <summary>
        /// The example host has no main window, so windows shown on it have no owner.
        /// </summary>
        public static IWin32Window MainWindow
        {
            get { return null; }
        }
    }

    public class Identifier
    {
        private readonly bool valid;

        internal Identifier(string guid, bool valid)
        {
            GUID = guid;
            this.valid = valid;
        }

        internal string GUID { get; }

        public bool IsValid()
        {
            return valid;
        }
    }

    /// <summary>
    /// What the host would show of its actions: each line is kept and written to standard output.
    /// </summary>
    internal static class HostOutput
    {
        internal static readonly List<string> Lines = new List<string>();

        internal static void Write(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// The GUIDs of the model objects in the list; a null list is an empty one.
        /// </summary>
        internal static List<string> Guids(ArrayList objects)
        {
            return (objects ?? new ArrayList()).Cast<ModelObject>().Select(o => o.Identifier?.GUID).ToList();
        }
    }
}
