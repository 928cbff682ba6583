// Stand-in of the host CAD program's dialog API, written from the plug-in's calls: the host
// cannot be had here. Strings files are XML of the stand-in's own: <Text Key="..." enu="..."
// deu="..."/> elements, one attribute per language.
namespace Tekla.Structures.Dialog
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    public class Localization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public string Language { get; set; }

        /// <summary>
        /// The host's own strings file, beside the host program.
        /// </summary>
        public string DefaultLocalizationFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization.xml"); }
        }

        public void LoadFile(string file)
        {
            Load(file);
        }

        public void LoadXMLFile(string file)
        {
            Load(file);
        }

        public void LoadAilFile(string file)
        {
            Load(file);
        }

        /// <summary>
        /// The text of the key in the current language, or the key itself when there is none.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }

        public void Localize(Control control)
        {
            control.Text = GetText(control.Text);
            foreach (Control child in control.Controls)
            {
                Localize(child);
            }
        }

        private void Load(string file)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(file.Replace('\\', Path.DirectorySeparatorChar));
            foreach (DataRow row in dataSet.Tables["Text"].Rows)
            {
                if (row.Table.Columns.Contains(Language) && !row.IsNull(Language))
                {
                    texts[row["Key"].ToString()] = row[Language].ToString();
                }
            }
        }
    }

    public static class HelpViewer
    {
        public static void DisplayHelpTopic(string topic)
        {
            HostOutput.Write("Help topic: " + topic);
        }
    }
}
