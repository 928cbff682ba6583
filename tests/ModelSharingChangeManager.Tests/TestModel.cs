using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Model;

using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ModelSharingChangeManager.Tests
{
    /// <summary>
    /// A model folder of the stand-in host with its own XS_DIR, strings files and release-version
    /// settings. Disposing it closes the changes window and deletes the folder.
    /// </summary>
    internal sealed class TestModel : IDisposable
    {
        public TestModel()
        {
            Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Write(@"xsdir\messages\DotAppsStrings\ObjectTypes.xml", "<Strings><Text Key='DB_PART' enu='Part' ita='Parte'/><Text Key='albl_CastUnit' enu='Cast unit'/></Strings>");
            Write(@"xsdir\messages\DotAppsStrings\ModelSharingStrings.xml", "<Strings><Text Key='albl_Status' enu='Status' ita=\"Stato dell'oggetto\"/><Text Key='albl_Added_objects' enu='Added' ita=\"Aggiunto con l'importazione\"/>"
                + "<Text Key='albl_Modified_objects' enu='Modified'/><Text Key='albl_Conflicting_objects' enu='Conflicting'/><Text Key='albl_Physical_objects' enu='Physical objects' ita='Oggetti fisici'/>"
                + "<Text Key='albl_Show_model_sharing_changes' enu='Sharing changes' ita='Modifiche'/></Strings>");
            Environment.SetEnvironmentVariable("XS_DIR", Path.Combine(Folder, "xsdir"));
            Environment.SetEnvironmentVariable("XS_VERSION", "2026.0");
            Environment.SetEnvironmentVariable("XS_LANGUAGE", "ENGLISH");
            Env.DevelopmentVersion = false;
            HostOutput.Lines.Clear();
        }

        public string Folder { get; }

        public ChangesForm Form => Application.OpenForms.OfType<ChangesForm>().SingleOrDefault();

        /// <summary>
        /// Writes a file below the model folder; the path may use backslashes.
        /// </summary>
        public string Write(string path, string text)
        {
            string file = Path.Combine(Folder, path.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// The stand-in model's objects, as Object elements.
        /// </summary>
        public void Objects(params string[] objects)
        {
            Write("ModelObjects.xml", "<Model>" + string.Concat(objects) + "</Model>");
        }

        /// <summary>
        /// A change file of the ModelSharing folder, from its elements.
        /// </summary>
        public string Changes(string file, params string[] elements)
        {
            return Write(@"ModelSharing\Changes\" + file, "<Changes>" + string.Concat(elements) + "</Changes>");
        }

        /// <summary>
        /// Opens the model in the host and runs the command as the host does.
        /// </summary>
        public int Launch()
        {
            Model.Open(Folder);
            return ModelSharingChangeManagerPlugin.LaunchModelSharingChangeManager(string.Empty);
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The rows that the grid shows, each as its cells joined by "|".
        /// </summary>
        public List<string> Rows(string grid)
        {
            return Find<DataGridView>(grid).Rows.Cast<DataGridViewRow>()
                .Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))).ToList();
        }

        public void Tick(string checkBox, bool ticked)
        {
            Find<CheckBox>(checkBox).Checked = ticked;
        }

        /// <summary>
        /// Runs the action and closes each modal box that it opens; gives the boxes' captions.
        /// </summary>
        public static List<string> MessageBoxes(Action action)
        {
            List<string> captions = new List<string>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }

            return captions;
        }

        public void Dispose()
        {
            Form?.Close();
            Directory.Delete(Folder, true);
        }
    }
}
