using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.ModelInternal;

using Xunit;

namespace ModelSharingChangeManager.Tests
{
    /// <summary>
    /// One test a job of the plug-in, each started as the host starts it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A beam record under GUID p1; the expected part rows show an empty name cell even though
        /// this record carries Name COLUMN.
        /// </summary>
        private const string Part = "<Object GUID='p1' Class='Beam' Name='COLUMN'/>";
        /// <summary>
        /// The change record for p1 with OBJECT_INSERTED, which the expected rows show as Added.
        /// </summary>
        private const string PartAdded = "<Object Type='DB_PART' GUID='p1' Status='OBJECT_INSERTED'/>";

        [Fact]
        public void LaunchOpensTheChangesWindowWithTheRowsOfItsChangeFiles()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(Part);
                model.Changes("SharedObjects.xml", PartAdded);

                Assert.Equal(0, model.Launch());

                Assert.Equal("Sharing changes", model.Form.Text);
                // checkBox4 starts ticked and keeps part rows out of the physical grid, so it is
                // unticked before the Part row is expected.
                model.Tick("checkBox4", false);
                Assert.Equal(new[] { "Added|Part||p1" }, model.Rows("dataGridView1"));
            }
        }

        [Fact]
        public void LaunchWithoutSettingsOpensNothing()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(Part);
                model.Changes("SharedObjects.xml", PartAdded);
                // Clearing XS_DIR makes the launch return 0 with no message box and no window, so
                // the other tests rely on XS_DIR being set.
                Environment.SetEnvironmentVariable("XS_DIR", null);

                Assert.Empty(TestModel.MessageBoxes(() => Assert.Equal(0, model.Launch())));
                Assert.Null(model.Form);
            }
        }

        [Fact]
        public void NoReadableChangeFileShowsTheNoChangesMessageInsteadOfTheWindow()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(Part);
                // With no SharedObjects.xml in the folder, one message box, reported as Sharing
                // changes, comes up and no window opens.
                Assert.Equal(new[] { "Sharing changes" }, TestModel.MessageBoxes(() => model.Launch()));
                Assert.Null(model.Form);

                // A truncated element is unreadable XML, and it gives the same single message and
                // no window as a missing file.
                model.Changes("SharedObjects.xml", "<Object");
                Assert.Equal(new[] { "Sharing changes" }, TestModel.MessageBoxes(() => model.Launch()));
                Assert.Null(model.Form);

                // The message leaves no window marked open, so the next launch opens one.
                model.Changes("SharedObjects.xml", PartAdded);
                model.Launch();
                Assert.NotNull(model.Form);
            }
        }

        [Fact]
        public void PhysicalObjectsTabShowsTheModelsObjectsSortedByType()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(
                    Part,
                    "<Object GUID='a1' Class='Assembly' Name='A1' AssemblyType='STEEL_ASSEMBLY'/>",
                    "<Object GUID='a2' Class='Assembly' Name='CU1' AssemblyType='PRECAST_ASSEMBLY'/>",
                    "<Object GUID='a3' Class='Assembly' Name='CU2' AssemblyType='IN_SITU_ASSEMBLY'/>",
                    "<Object GUID='c1' Class='Component' Name='Plate'/>",
                    "<Object GUID='j1' Class='Connection' Name='Splice'/>",
                    "<Object GUID='g1' Class='Grid' Name='Grid A'/>",
                    "<Object GUID='s1' Class='SurfaceTreatment' Name='Paint'/>",
                    "<Object GUID='b1' Class='Bolt'/>",
                    "<Object GUID='u1' Class='Beam'/>");
                model.Changes(
                    "SharedObjects.xml",
                    PartAdded,
                    "<Object Type='DB_ASSEMBLY' GUID='a1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_ASSEMBLY' GUID='a2' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_ASSEMBLY' GUID='a3' Status='MODIFIED_OBJECT_UPDATED'/>",
                    "<Object Type='DB_COMPONENT' GUID='c1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_JOINT' GUID='j1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_RASTER' GUID='g1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_SURFACING' GUID='s1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_SCREW' GUID='b1' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_PART' GUID='u1' Status='OBJECT_REMOVED'/>",
                    "<Object Type='DB_PART' GUID='missing' Status='OBJECT_UPDATED'/>");

                // Besides the rows, the launch also sets temporary states, and u1's removal must
                // leave no state for its GUID.
                model.Launch();
                model.Tick("checkBox4", false);

                // Rows sort by the type cell: Cast unit, then the DB_ types in letter order, then
                // Part. Precast and cast-in-situ assemblies become Cast unit, while the steel
                // assembly A1 keeps DB_ASSEMBLY. b1, whose class has no name property, shows its
                // type DB_SCREW as its name. The removed u1 and the GUID missing from the model
                // give no row. INSERTED maps to Added, UPDATED to Modified and
                // MODIFIED_OBJECT_UPDATED to Conflicting.
                Assert.Equal(
                    new[]
                    {
                        "Added|Cast unit|CU1|a2", "Conflicting|Cast unit|CU2|a3", "Modified|DB_ASSEMBLY|A1|a1", "Modified|DB_COMPONENT|Plate|c1",
                        "Modified|DB_JOINT|Splice|j1", "Modified|DB_RASTER|Grid A|g1", "Added|DB_SCREW|DB_SCREW|b1", "Modified|DB_SURFACING|Paint|s1",
                        "Added|Part||p1",
                    },
                    model.Rows("dataGridView1"));
                Assert.DoesNotContain("u1", dotTemporaryState.States.Keys);
            }
        }

        [Fact]
        public void DrawingsTabShowsDrawingsWithAKnownStatusTypeAndName()
        {
            using (TestModel model = new TestModel())
            {
                // Drawings are read through the report properties TYPE, NAME_BASE and TITLE, which
                // GetReportProperty reports as absent when missing or empty.
                model.Objects(
                    "<Object GUID='d1' Class='Drawing' TYPE='A' NAME_BASE='C1' TITLE='Column'/>",
                    "<Object GUID='d2' Class='Drawing' TYPE='W' NAME_BASE='B1'/>",
                    "<Object GUID='d3' Class='Drawing' TYPE='G'/>",
                    "<Object GUID='d4' Class='Drawing' NAME_BASE='X1'/>",
                    "<Object GUID='d5' Class='Drawing' TYPE='A' NAME_BASE='C2'/>");
                model.Changes(
                    "SharedObjects.xml",
                    "<Object Type='DB_DRAWING' GUID='d1' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_DRAWING' GUID='d2' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_DRAWING' GUID='d3' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_DRAWING' GUID='d4' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_DRAWING' GUID='d5' Status='OBJECT_REMOVED'/>");

                model.Launch();

                // Only d1 and d2 show: d3 has no NAME_BASE, d4 has no TYPE and d5 was removed. d2
                // has no TITLE, so its last cell is empty.
                Assert.Equal(new[] { "Added|A|C1|Column", "Modified|W|B1|" }, model.Rows("dataGridView2"));
            }
        }

        [Fact]
        public void OtherObjectsTabShowsNamedObjectsAndLogsThoseThatCannotBeRead()
        {
            using (TestModel model = new TestModel())
            {
                // h0 is named RootScenario, l1's name is read as GroupName and both reference
                // models' names as Filename.
                model.Objects(
                    "<Object GUID='m1' Class='AnalysisModel' Name='Frame'/>",
                    "<Object GUID='h1' Class='HierarchicObject' Name='Level 1'/>",
                    "<Object GUID='h0' Class='HierarchicObject' Name='RootScenario'/>",
                    "<Object GUID='l1' Class='LoadGroup' Name='Dead load'/>",
                    "<Object GUID='t1' Class='Task' Name='Erection'/>",
                    "<Object GUID='r1' Class='ReferenceModel' Name='site.ifc'/>",
                    "<Object GUID='f1' Class='ReferenceModel' Name='survey.dwg'/>");
                model.Changes(
                    "SharedObjects.xml",
                    "<Object Type='DB_ANALYSIS_MODEL' GUID='m1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_HIERARCHIC_OBJECT' GUID='h1' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_HIERARCHIC_OBJECT' GUID='h0' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_LOADM_LOADGROUP' GUID='l1' Status='MODIFIED_OBJECT_UPDATED'/>",
                    "<Object Type='DB_TASK' GUID='t1' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_REFERENCE_MODEL' GUID='r1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_FOREIGN_OBJECT' GUID='f1' Status='OBJECT_UPDATED'/>",
                    "<Object Type='DB_TASK' GUID='gone' Status='OBJECT_UPDATED'/>");

                model.Launch();

                // Columns here are status, name and type, sorted by type, so DB_FOREIGN_OBJECT
                // falls between the analysis model and the hierarchic object. The RootScenario
                // object h0 has no row.
                Assert.Equal(
                    new[]
                    {
                        "Modified|Frame|DB_ANALYSIS_MODEL", "Modified|survey.dwg|DB_FOREIGN_OBJECT", "Added|Level 1|DB_HIERARCHIC_OBJECT",
                        "Conflicting|Dead load|DB_LOADM_LOADGROUP", "Modified|site.ifc|DB_REFERENCE_MODEL", "Added|Erection|DB_TASK",
                    },
                    model.Rows("dataGridView3"));
                // The DB_TASK change for GUID gone has no model record, so instead of a row it
                // yields one error line in the sharing log.
                Assert.Contains("Sharing log ERROR: Model Sharing: Could not show item (gone) on the changes list.", HostOutput.Lines);
            }
        }

        [Fact]
        public void EnvironmentTabShowsTheChangedAttributeDefinitions()
        {
            using (TestModel model = new TestModel())
            {
                // A SharedObjects.xml without records still counts as a readable change file, so
                // the window opens for the other change files.
                model.Changes("SharedObjects.xml");
                model.Changes(
                    "SharedEnvironment.xml",
                    "<Attribute Label='Comment' Name='COMMENT_2' Status='OBJECT_INSERTED'/>",
                    "<Attribute Label='Phase' Name='PHASE_2' Status='OBJECT_UPDATED'/>");

                model.Launch();

                // The type cell holds the key albl_Attribute_definition unchanged, followed by the
                // attribute's Label and Name.
                Assert.Equal(new[] { "Added|albl_Attribute_definition|Comment|COMMENT_2", "Modified|albl_Attribute_definition|Phase|PHASE_2" }, model.Rows("dataGridView5"));
            }
        }

        [Fact]
        public void FilesTabShowsTheChangedFilesWithAllFiveStatuses()
        {
            using (TestModel model = new TestModel())
            {
                model.Changes("SharedObjects.xml");
                // OBJECT_MOVED and the record with an empty File name are expected to give no row.
                // BackUpFolder sets the folder the files tab opens.
                model.Changes(
                    "FileChanges.xml",
                    "<Object File='a.inp' Status='OBJECT_INSERTED'/>",
                    "<Object File='b.inp' Status='OBJECT_UPDATED'/>",
                    "<Object File='c.inp' Status='MODIFIED_OBJECT_UPDATED'/>",
                    "<Object File='d.inp' Status='OBJECT_DELETED'/>",
                    "<Object File='e.inp' Status='MODIFIED_OBJECT_DELETED'/>",
                    "<Object File='f.inp' Status='OBJECT_MOVED'/>",
                    "<Object File='' Status='OBJECT_UPDATED'/>",
                    "<BackUpFolder Path='backup'/>");

                model.Launch();

                // Rows sort by status text in culture order, not ordinal: Added, then the two
                // albl_Deleted keys, then Conflicting, then Modified. In ordinal order the
                // lowercase albl_ keys would sort after Modified. OBJECT_DELETED maps to
                // albl_Deleted_objects and MODIFIED_OBJECT_DELETED to
                // albl_Deleted_conflicting_objects.
                Assert.Equal(
                    new[] { "Added|a.inp", "albl_Deleted_conflicting_objects|e.inp", "albl_Deleted_objects|d.inp", "Conflicting|c.inp", "Modified|b.inp" },
                    model.Rows("dataGridView4"));
                // The relative path backup is kept as given, with a trailing backslash added.
                Assert.Equal("backup\\", ModelAndProject.BackUpFolder);
            }
        }

        [Fact]
        public void OpenBackupFolderHandsAnExistingFolderToTheFileBrowser()
        {
            using (TestModel model = new TestModel())
            {
                model.Changes("SharedObjects.xml");
                model.Changes("FileChanges.xml", "<Object File='a.inp' Status='OBJECT_INSERTED'/>", "<BackUpFolder Path='" + Path.Combine(model.Folder, "backup") + "'/>");
                model.Launch();
                // The button is clicked with the Files tab showing, as a user would see it.
                model.Find<TabControl>("tabControl1").SelectedTab = model.Find<TabPage>("tabPageFiles");
                Button button = model.Find<Button>("button2");

                // While the backup folder does not exist on disk, the click raises nothing.
                Assert.Null(Record.Exception(() => button.PerformClick()));

                // Mono cannot hand a folder to a file browser, so here the attempt ends in its error.
                Directory.CreateDirectory(Path.Combine(model.Folder, "backup"));
                Assert.IsType<Win32Exception>(Record.Exception(() => button.PerformClick()));
            }
        }

        [Fact]
        public void OptionsTabShowsDrawingAndModelOptions()
        {
            using (TestModel model = new TestModel())
            {
                model.Changes("SharedObjects.xml");
                model.Changes("SharedDrawingOptions.xml", "<Option Name='Numbering' Status='OBJECT_UPDATED'/>");
                model.Changes("SharedModelOptions.xml", "<Option Name='Units' Status='OBJECT_INSERTED'/>");

                model.Launch();

                // The Added model option comes before the Modified drawing option, although
                // SharedDrawingOptions.xml is written first.
                Assert.Equal(new[] { "Added|albl_Model|Units", "Modified|albl_Drawings|Numbering" }, model.Rows("dataGridView6"));
            }
        }

        [Fact]
        public void StatusBoxesFilterEveryTabAndTheTemporaryStates()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(
                    Part,
                    "<Object GUID='a1' Class='Assembly' Name='A1'/>",
                    "<Object GUID='a2' Class='Assembly' Name='A2'/>");
                model.Changes(
                    "SharedObjects.xml",
                    PartAdded,
                    "<Object Type='DB_ASSEMBLY' GUID='a1' Status='OBJECT_INSERTED'/>",
                    "<Object Type='DB_ASSEMBLY' GUID='a2' Status='MODIFIED_OBJECT_UPDATED'/>");
                model.Changes(
                    "SharedEnvironment.xml",
                    "<Attribute Label='Comment' Name='COMMENT_2' Status='OBJECT_INSERTED'/>",
                    "<Attribute Label='Phase' Name='PHASE_2' Status='OBJECT_UPDATED'/>");

                model.Launch();

                // Before any box is unticked, p1's part row is hidden by checkBox4, yet p1 still
                // gets the NEW_OBJECT state.
                Assert.Equal(new[] { "Added|DB_ASSEMBLY|A1|a1", "Conflicting|DB_ASSEMBLY|A2|a2" }, model.Rows("dataGridView1"));
                // Only tabs that have changes remain: physical objects and environment data.
                Assert.Equal(new[] { "tabPagePhysicalObjects", "tabPageEnvironmentData" }, model.Find<TabControl>("tabControl1").TabPages.Cast<TabPage>().Select(page => page.Name));
                Assert.Equal(dotTemporaryStatesEnum.NEW_OBJECT, dotTemporaryState.States["p1"]);

                // Unticking checkBox1 hides Added rows on every tab and drops their temporary
                // states, leaving only a2's conflicting one.
                model.Tick("checkBox1", false);
                Assert.Equal(new[] { "Conflicting|DB_ASSEMBLY|A2|a2" }, model.Rows("dataGridView1"));
                Assert.Equal(new[] { "Modified|albl_Attribute_definition|Phase|PHASE_2" }, model.Rows("dataGridView5"));
                Assert.Equal(new[] { "a2" }, dotTemporaryState.States.Keys);

                model.Tick("checkBox4", false);
                model.Tick("checkBox3", false);
                model.Tick("checkBox2", false);
                // With checkBox4 unticked the part row could show, but p1 is Added and checkBox1
                // is still off. Unticking checkBox3 and checkBox2 then hides the remaining
                // Conflicting and Modified rows.
                Assert.Empty(model.Rows("dataGridView1"));
                Assert.Empty(model.Rows("dataGridView5"));

                model.Form.Close();
                // Closing the window clears all temporary states.
                Assert.Empty(dotTemporaryState.States);
            }
        }

        [Fact]
        public void ClickingPhysicalRowsSelectsAndZoomsToThoseObjects()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects("<Object GUID='a1' Class='Assembly' Name='A1'/>", "<Object GUID='a2' Class='Assembly' Name='A2'/>");
                model.Changes("SharedObjects.xml", "<Object Type='DB_ASSEMBLY' GUID='a1' Status='OBJECT_INSERTED'/>", "<Object Type='DB_ASSEMBLY' GUID='a2' Status='OBJECT_UPDATED'/>");
                model.Launch();
                DataGridView grid = model.Find<DataGridView>("dataGridView1");
                // OnCellMouseUp is protected, so it is raised through reflection to act as a
                // left-button release on a cell.
                MethodInfo cellMouseUp = typeof(DataGridView).GetMethod("OnCellMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                Action click = () =>
                {
                    // The arguments name column 0, row 1; the objects selected are taken from the
                    // grid's selected rows, as the SelectAll case below shows.
                    cellMouseUp.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(0, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                };

                grid.ClearSelection();
                // Row 1 is a2, since the Added a1 row comes first.
                grid.Rows[1].Selected = true;
                click();
                Assert.Equal(new[] { "a2" }, ModelObjectSelector.Selected);
                // With zoomToSelected_checkBox ticked, the selection is followed by the
                // ZoomToSelected action.
                Assert.Equal("Action: ZoomToSelected()", HostOutput.Lines.Last());

                model.Tick("zoomToSelected_checkBox", false);
                grid.SelectAll();
                click();
                Assert.Equal(new[] { "a1", "a2" }, ModelObjectSelector.Selected);
                // With zoom unticked, the select line is the last thing written, so no zoom action
                // follows.
                Assert.StartsWith("Selected:", HostOutput.Lines.Last());
            }
        }

        [Fact]
        public void HelpShowsTheTopicFromTheLocalizedElseEnglishElseGenericFile()
        {
            using (TestModel model = new TestModel())
            {
                model.Changes("SharedObjects.xml", PartAdded);
                model.Objects(Part);
                string english = model.Write(@"xsdir\nt\help\enu\model_sharing.chm", string.Empty);
                string german = model.Write(@"xsdir\nt\help\deu\model_sharing.chm", string.Empty);
                string help = Path.Combine(model.Folder, "xsdir") + @"\nt\help\enu\help.chm";
                // GERMAN maps to the deu help folder; the expected paths sit under xsdir in the
                // model folder.
                Environment.SetEnvironmentVariable("XS_LANGUAGE", "GERMAN");
                Func<string> helpFile = () =>
                {
                    model.Launch();
                    // helpProvider1 is private, so its HelpNamespace is read through reflection
                    // after the help request.
                    HelpProvider provider = (HelpProvider)typeof(ChangesForm).GetField("helpProvider1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model.Form);
                    typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(model.Form, new object[] { new HelpEventArgs(Point.Empty) });
                    // Closing the window lets the next call's launch open a fresh one that picks
                    // the help file again.
                    model.Form.Close();
                    return provider.HelpNamespace;
                };

                Assert.Equal(Path.Combine(model.Folder, "xsdir") + @"\nt\help\deu\model_sharing.chm", helpFile());
                Assert.Contains("Help topic: ms_model_sharing_changes", HostOutput.Lines);
                File.Delete(german);
                // Once the German file is deleted, the English file is chosen.
                Assert.Equal(Path.Combine(model.Folder, "xsdir") + @"\nt\help\enu\model_sharing.chm", helpFile());
                File.Delete(english);
                // Once no model_sharing.chm is left, the generic enu help.chm is expected,
                // although the test never writes that file.
                Assert.Equal(help, helpFile());
            }
        }

        [Fact]
        public void WindowTextsFollowTheLanguageSetting()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(Part);
                model.Changes("SharedObjects.xml", PartAdded);
                // The status header and text hold a space and an apostrophe, which the filters must quote.
                Environment.SetEnvironmentVariable("XS_LANGUAGE", "ITALIAN");

                model.Launch();
                model.Tick("checkBox4", false);

                Assert.Equal("Modifiche", model.Form.Text);
                Assert.Equal("Oggetti fisici", model.Find<TabPage>("tabPagePhysicalObjects").Text);
                Assert.Equal("Stato dell'oggetto", model.Find<DataGridView>("dataGridView1").Columns[0].HeaderText);
                // Both the status text and the type Parte come from the Italian texts.
                Assert.Equal(new[] { "Aggiunto con l'importazione|Parte||p1" }, model.Rows("dataGridView1"));
            }
        }

        [Fact]
        public void LoadingAnotherModelClosesTheWindow()
        {
            using (TestModel model = new TestModel())
            {
                model.Objects(Part);
                model.Changes("SharedObjects.xml", PartAdded);
                model.Launch();

                // Opening another folder raises the host's model-load event; Open accepts a folder
                // without ModelObjects.xml.
                Model.Open(Directory.CreateDirectory(Path.Combine(model.Folder, "other")).FullName);

                Assert.Null(model.Form);
                // The plug-in's ActiveDialog flag drops back to false along with the closed
                // window.
                Assert.False(ModelSharingChangeManagerPlugin.ActiveDialog);
            }
        }
    }
}
