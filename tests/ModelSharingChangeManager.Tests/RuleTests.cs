/*
 * Checks three rules, each inside a fresh TestModel, whose constructor resets the environment
 * variables and Env.DevelopmentVersion. The first is which of the ModelSharing and ModelImport
 * change files becomes ModelAndProject.ChangeFile. The second is how XS_VERSION, XS_DIR and
 * XS_LANGUAGE decide whether Env starts, whether it counts as a development version and which
 * language it uses. The third is which changed files a release version hides. The two file tests
 * send the same change list through ChangedFiles and compare the names that
 * DataHandler.CollectDataFiles lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using Tekla.Structures.Dialog;
using Tekla.Structures.Model;

using Xunit;

namespace ModelSharingChangeManager.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: the change folder, the settings and the hidden files.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// By the expected results, the Directory entry hides LOGS\run.log whatever its case. The
        /// File entries match only top-level names and are case-sensitive, so Options.ini and
        /// sub\model.db1 stay, while macros*.* also hides macros\a.cs.
        /// </summary>
        private const string Excluded = "// Files that a release version hides\n\nDirectory=logs\\\nFile=options.ini\nFile=*.db1\nFile=macros*.*\nFile=readme.*\n";

        /// <summary>
        /// Listed in the order in which the rows are expected back when nothing is hidden.
        /// </summary>
        private static readonly string[] Files = { "LOGS\\run.log", "logsheet.txt", "options.ini", "Options.ini", "model.db1", "sub\\model.db1", "macros\\a.cs", "readme.txt", "Makefile" };

        /// <summary>
        /// The newer change file wins, and a tie goes to ModelImport: with both files at the same
        /// time the last case expects ModelImport, while one minute newer gives ModelSharing.
        /// </summary>
        [Theory]
        [InlineData(true, false, 0, "ModelSharing")]
        [InlineData(false, true, 0, "ModelImport")]
        [InlineData(true, true, 1, "ModelSharing")]
        [InlineData(true, true, 0, "ModelImport")]
        public void ChangeFolderIsTheOneWithTheNewerChangeFile(bool sharing, bool import, int sharingMinutesNewer, string folder)
        {
            using (TestModel model = new TestModel())
            {
                DateTime time = DateTime.UtcNow;
                if (sharing)
                {
                    File.SetLastWriteTimeUtc(model.Write(@"ModelSharing\Changes\SharedObjects.xml", "<Changes/>"), time.AddMinutes(sharingMinutesNewer));
                }

                if (import)
                {
                    File.SetLastWriteTimeUtc(model.Write(@"ModelImport\Changes\SharedObjects.xml", "<Changes/>"), time);
                }

                // The model must be open so that GetAllModelSpecificInformation can look for the
                // change folders below its folder.
                Model.Open(model.Folder);

                Assert.True(ModelAndProject.GetAllModelSpecificInformation());
                Assert.Equal(model.Folder + "\\" + folder + "\\Changes\\SharedObjects.xml", ModelAndProject.ChangeFile);
            }
        }

        /// <summary>
        /// A version with a Dailybuild suffix, or Next, counts as development. An unknown or empty
        /// language falls back to enu. An empty XS_VERSION or a missing XS_DIR makes
        /// GetEnvInformation return false.
        /// </summary>
        [Theory]
        [InlineData("2026.0", true, "GERMAN", true, false, "deu")]
        [InlineData("2026.0 Dailybuild", true, "KLINGON", true, true, "enu")]
        [InlineData("Next", true, "", true, true, "enu")]
        [InlineData("", true, "ENGLISH", false, false, null)]
        [InlineData("2026.0", false, "ENGLISH", false, false, null)]
        public void SettingsDecideTheStartTheVersionKindAndTheLanguage(string version, bool xsDir, string language, bool starts, bool development, string localization)
        {
            using (new TestModel())
            {
                Environment.SetEnvironmentVariable("XS_VERSION", version);
                Environment.SetEnvironmentVariable("XS_LANGUAGE", language);
                if (!xsDir)
                {
                    // TestModel set XS_DIR, and null removes it from the process.
                    Environment.SetEnvironmentVariable("XS_DIR", null);
                }

                Assert.Equal(starts, Env.GetEnvInformation());
                Assert.Equal(development, Env.DevelopmentVersion);
                // The language is checked only after a successful start.
                if (starts)
                {
                    Assert.Equal(localization, Env.Localization.Language);
                }
            }
        }

        [Fact]
        public void ReleaseVersionHidesTheListedFoldersAndFileShapes()
        {
            using (TestModel model = new TestModel())
            {
                Env.SharingChangesShowIfDevelopmentVersionFile = model.Write("release.ini", Excluded);

                Assert.Equal(new[] { "logsheet.txt", "Options.ini", "sub\\model.db1", "Makefile" }, ChangedFiles(model));
            }
        }

        [Fact]
        public void DevelopmentVersionOrMissingListHidesNoFile()
        {
            using (TestModel model = new TestModel())
            {
                Env.SharingChangesShowIfDevelopmentVersionFile = model.Write("release.ini", Excluded);
                // A development version shows every file even when the list file exists.
                Env.DevelopmentVersion = true;
                Assert.Equal(Files, ChangedFiles(model));

                Env.DevelopmentVersion = false;
                // With the list file gone, a release version also shows every file.
                File.Delete(Env.SharingChangesShowIfDevelopmentVersionFile);
                Assert.Equal(Files, ChangedFiles(model));
            }
        }

        /// <summary>
        /// Writes FileChanges.xml with every name in Files marked OBJECT_UPDATED, plus a
        /// BackUpFolder element, and points FileChangeFile at it. Returns column 1 of each row that
        /// CollectDataFiles produces, in row order.
        /// </summary>
        private static List<string> ChangedFiles(TestModel model)
        {
            ModelAndProject.FileChangeFile = model.Changes("FileChanges.xml", Files.Select(file => "<Object File='" + file + "' Status='OBJECT_UPDATED'/>").Concat(new[] { "<BackUpFolder Path='b'/>" }).ToArray());
            Env.Localization = new Localization();
            DataTable files;
            DataHandler.CollectDataFiles(out files);
            return files.Rows.Cast<DataRow>().Select(row => row[1].ToString()).ToList();
        }
    }
}
