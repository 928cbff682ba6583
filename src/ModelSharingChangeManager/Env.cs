/*
 * Gathers installation-wide settings: whether this is a development build, the XS_DIR folder, the
 * path of the exclusion ini file, and a Localization loaded in the language chosen by XS_LANGUAGE.
 * GetEnvInformation fills static properties that DataHandler, DrawingData, Messages and
 * ModelAndProject read, so it must run before any of them. If it returns false early, Localization
 * is not created.
 */
namespace ModelSharingChangeManager
{
    #region Using directives

    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    using Tekla.Structures;
    using Tekla.Structures.Dialog;

    #endregion Using directives

    public class Env
    {
        #region Constructors

        public Env()
        {
        }

        #endregion Constructors

        #region Static fields

        /// <summary>
        /// Full path of SharingChangesShowIfDevelopmentVersion.ini in the application's startup
        /// folder; DataHandler reads it through DeveloperData only when DevelopmentVersion is
        /// false.
        /// </summary>
        public static string SharingChangesShowIfDevelopmentVersionFile { get; set; }

        /// <summary>
        /// GetEnvInformation only ever sets this to true; otherwise it keeps its default of false.
        /// </summary>
        public static bool DevelopmentVersion { get; set; }

        public static Localization Localization { get; set; }

        #endregion Static fields

        #region Definitions

        /// <summary>
        /// These suffixes start with a backslash and are appended directly to the XS_DIR value.
        /// </summary>
        private const string AttributeStringsFile = @"\messages\joints.ail";
        private const string ModelSharingStrings = @"\messages\DotAppsStrings\ModelSharingStrings.xml";
        private const string ObjectTypes = @"\messages\DotAppsStrings\ObjectTypes.xml";

        #endregion Definitions

        #region Properties

        #region Static fields

        private static string language;
        private static string languageSetting;

        private static string xsbinSetting;

        private static string xsdirSetting;

        #endregion Static fields

        public static string XsdirSetting
        {
            get
            {
                return xsdirSetting;
            }
        }

        #endregion Properties

        #region Public methods

        #region Static methods

        /// <summary>
        /// Returns false when the first space-separated word of the program version is empty or
        /// when XS_DIR is not set. A failure loading any single localization file is only traced,
        /// so true is returned even if no file loaded.
        /// </summary>
        public static bool GetEnvInformation()
        {
            string version = TeklaStructuresInfo.GetCurrentProgramVersion();
            string[] versionParts = version.Split(' ');
            string versionNumber = versionParts[0];

            if (versionNumber == string.Empty)
            {
                return false;
            }

            // A development build is either a two-word version whose second word is Dailybuild, or
            // a version of any other word count whose first word is Next.
            if (versionParts.Length == 2)
            {
                if (versionParts[1] == "Dailybuild")
                {
                    DevelopmentVersion = true;
                }
            }
            else if (versionNumber == "Next")
            {   // This is a version number for workbranch installations
                DevelopmentVersion = true;
            }

            // lets get the user setting.
            TeklaStructuresSettings.GetAdvancedOption("XS_DIR", ref xsdirSetting);
            if (String.IsNullOrEmpty(xsdirSetting))
            {
                return false;
            }

            SharingChangesShowIfDevelopmentVersionFile = Application.StartupPath + "\\SharingChangesShowIfDevelopmentVersion.ini";
            TeklaStructuresSettings.GetAdvancedOption("XSBIN", ref xsbinSetting);
            TeklaStructuresSettings.GetAdvancedOption("XS_LANGUAGE", ref languageSetting);

            // The language is set before any file is loaded. GetLanguage turns the XS_LANGUAGE
            // value into a three-letter code, so GERMAN gives deu.
            Localization = new Localization();

            GetLanguage();
            Localization.Language = language;

            string file = Localization.DefaultLocalizationFile;
            try
            {
                Localization.LoadFile(file);   
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            string strFile = xsdirSetting + ObjectTypes;
            try
            {
                Localization.LoadXMLFile(strFile);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            strFile = xsdirSetting + ModelSharingStrings;

            try
            {
                Localization.LoadXMLFile(strFile);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            strFile = xsdirSetting + AttributeStringsFile;

            try
            {
                Localization.LoadAilFile(strFile);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return true;
        }

        /// <summary>
        /// Any value not listed, including an unset (null) setting, falls back to enu.
        /// </summary>
        private static void GetLanguage()
        {
            switch (languageSetting)
            {
                case "ENGLISH":
                    language = "enu";
                    break;
                case "DUTCH":
                    language = "nld";
                    break;
                case "FRENCH":
                    language = "fra";
                    break;
                case "GERMAN":
                    language = "deu";
                    break;
                case "ITALIAN":
                    language = "ita";
                    break;
                case "SPANISH":
                    language = "esp";
                    break;
                case "JAPANESE":
                    language = "jpn";
                    break;
                case "CHINESE SIMPLIFIED":
                    language = "chs";
                    break;
                case "CHINESE TRADITIONAL":
                    language = "cht";
                    break;
                case "CZECH":
                    language = "csy";
                    break;
                case "PORTUGUESE BRAZILIAN":
                    language = "ptb";
                    break;
                case "HUNGARIAN":
                    language = "hun";
                    break;
                case "POLISH":
                    language = "plk";
                    break;
                case "RUSSIAN":
                    language = "rus";
                    break;
                default:
                    language = "enu";
                    break;
            }
        }

        #endregion Static methods

        #endregion Public methods
    }
}
