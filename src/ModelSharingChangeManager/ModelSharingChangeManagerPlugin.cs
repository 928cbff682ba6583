/*
 * Akit entry point for the changes dialog. After checking the environment and model information,
 * it runs the change actions on the first launch. When ActiveDialog is already set, it instead
 * restores and focuses the existing window, found by its localized title.
 */
using System;
using System.Windows.Forms;

using ModelSharingChangeManager.Properties;

using Tekla.Structures.Model;
using Tekla.Technology.Akit;

namespace ModelSharingChangeManager
{
    /// <summary>
    /// Starting class for showing Model Sharing Changes.
    /// </summary>
    public class ModelSharingChangeManagerPlugin
    {
        /// <summary>
        /// 9 is the Win32 SW_RESTORE command for ShowWindow, which restores a minimized window.
        /// </summary>
        private const int RestoreWindowFlag = 9;

        /// <summary>
        /// Set after every launch that gets past the checks; nothing here resets it.
        /// </summary>
        public static bool ActiveDialog
        {
            get; set;
        }

        [MethodAttribute("ModelSharingChangeManagerPlugin.LaunchModelSharingChangeManager")]
        public static int LaunchModelSharingChangeManager(string parameters)
        {
            // Returns 0 on every path, whether or not the launch succeeds.
            if (!Env.GetEnvInformation() || !ModelAndProject.GetAllModelSpecificInformation())
            {
                return 0;
            }

            if (!ActiveDialog)
            {
                if (!Logic.PerformChangeActions())
                {
                    return 0;
                }
            }
            else
            {
                // With a null class name, FindWindow matches on the window title alone, so the
                // title must equal this localized text.
                IntPtr windowHandle = FindWindow(null, Env.Localization.GetText("albl_Show_model_sharing_changes"));
                _ = ShowWindow(windowHandle, RestoreWindowFlag);
                SetForegroundWindow(windowHandle);
            }

            ActiveDialog = true;
            return 0;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowName);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr windowHandle);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr windowHandle, int value);
    }
}
