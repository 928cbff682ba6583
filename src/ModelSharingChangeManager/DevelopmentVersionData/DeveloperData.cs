/*
 * Reads the exclusion list that hides files from the changes window in non-development
 * installations.
 */
namespace ModelSharingChangeManager.DevelopmentVersionData
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.IO;

    #endregion Using directives

    public class DeveloperData
    {
        #region Public methods

        /// <summary>
        /// Skips empty lines and lines starting with //. A Directory= line is stored upper-cased
        /// for DataHandler's case-insensitive prefix test, and a File= line is stored with its case
        /// kept. Other lines are ignored, and duplicates are stored only once. Replace removes
        /// every occurrence of the key text, not only the leading one. A missing file returns false
        /// with empty lists, and a read error returns false with whatever was collected so far.
        /// </summary>
        public static bool ReadExcluded(string configFile, out List<string> notShowedFiles, out List<string> theseFoldersAreNotShown)
        {
            notShowedFiles = new List<string>();
            theseFoldersAreNotShown = new List<string>();
            if (!File.Exists(configFile))
            {
                return false;
            }

            try
            {
                // Open the text file using a stream reader.
                using (StreamReader sr = new StreamReader(configFile))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!line.StartsWith("//") && line != string.Empty)
                        {
                            if (line.StartsWith("Directory=") && !theseFoldersAreNotShown.Contains(line.Replace("Directory=", string.Empty).ToUpper()))
                            {
                                theseFoldersAreNotShown.Add(line.Replace("Directory=", string.Empty).ToUpper());
                            }
                            else if (line.StartsWith("File=") && !notShowedFiles.Contains(line.Replace("File=", string.Empty)))
                            {
                                notShowedFiles.Add(line.Replace("File=", string.Empty));
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion Public methods
    }
}
