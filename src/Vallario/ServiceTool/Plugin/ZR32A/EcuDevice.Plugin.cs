/*
 * Gives the host the plug-in's display, settings control, settings persistence and group rights.
 * The display and settings getters first check the dongle's licensed version, which can end the
 * process. They then refuse with a SecurityException if the dongle does not enable ZR32A. The
 * display is created once and reused, while each settings request builds a new control on freshly
 * loaded settings.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A
{
    using System;
    using System.Security;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Vallario.ServiceTool.Interface;

    /// <summary>The host's side of the ZR32A plug-in: its display, settings control and rights, as CBCU's.</summary>
    public partial class EcuDevice : IPlugin
    {
        internal static byte pluginId = 17;

        private ZR32ADisplay _pluginDisplay;

        public int PluginId
        {
            get { return pluginId; }
        }

        public UserControl PluginUI
        {
            get
            {
                CheckCustomerSettings();
                if (!_customerSettings.IsZR32APresentOnKey)
                {
                    throw new SecurityException("Get of PluginUI not allowed. ZR32A is not enabled on the dongle.");
                }

                // The display is created on first use and kept, so ClearContents and
                // CanNavigateAway act on this one instance and do nothing before it exists.
                if (_pluginDisplay == null)
                {
                    _pluginDisplay = new ZR32ADisplay(this);
                }

                return _pluginDisplay;
            }
        }

        public StatusBar PluginStatusBar
        {
            get { throw new NotSupportedException(); }
        }

        public UserControl SettingsUI
        {
            get
            {
                CheckCustomerSettings();
                if (!_customerSettings.IsZR32APresentOnKey)
                {
                    throw new SecurityException("Get of SettingsUI not allowed. ZR32A is not enabled on the dongle.");
                }

                // The store is loaded again before each new settings control, so the control
                // starts from the stored settings.
                _settingsStore.LoadSettingsStore();
                return new ZR32ASettings(this);
            }
        }

        public bool SettingsChanged
        {
            get { return _settingsStore.SettingsChanged; }
        }

        public void SaveSettingsData()
        {
            _settingsStore.SaveSettingsStore();
        }

        public void LoadSettingsData()
        {
            _settingsStore.LoadSettingsStore();
        }

        /// <summary>True if one of the user's groups may use the plug-in.</summary>
        public bool IsAllowedToUsePlugin(IUser user)
        {
            bool allowed = false;
            foreach (IGroup group in user.Groups)
            {
                // Every group is checked and the results are ORed together; a user with no groups
                // is refused.
                allowed |= _settingsStore.isGroupAllowedToUsePlugin(group);
            }

            return allowed;
        }

        public void KeyboardFocusFirstTab()
        {
            if (FocusFirstTabRequested != null)
            {
                FocusFirstTabRequested(this, EventArgs.Empty);
            }
        }

        public void ClearContents()
        {
            if (_pluginDisplay != null)
            {
                _pluginDisplay.ResetControlStates();
            }
        }

        public bool CanNavigateAway()
        {
            // Without a display there is nothing unsaved, so navigation is allowed.
            return _pluginDisplay == null || _pluginDisplay.ConfirmUnsavedParameters();
        }

        /// <summary>
        /// The plug-in runs only up to the highest version the dongle licenses; without a readable
        /// licence it tells the user and ends the program, as CBCU does.
        /// </summary>
        private void CheckCustomerSettings()
        {
            Version assemblyVersion = typeof(EcuDevice).Assembly.GetName().Version;
            // The revision is zeroed, so only major, minor and build take part in the comparison.
            Version currentVersion = new Version(assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build, 0);
            Version firstUnsupportedVersion;
            try
            {
                Version maximumVersion = _customerSettings.GetMaximumVersion();
                firstUnsupportedVersion = new Version(maximumVersion.Major, maximumVersion.Minor + 1, 0, 0);
            }
            catch
            {
                // Any failure to read the maximum version is treated like an exceeded licence.
                firstUnsupportedVersion = null;
            }

            if (firstUnsupportedVersion == null || currentVersion >= firstUnsupportedVersion)
            {
                MessageBox.Show(Localizer.Find("FatalErrorVersion"), Localizer.Find("FatalErrorTitle"), MessageBoxButton.OK, MessageBoxImage.Hand);
                // Ends the whole process with exit code 1, not only the plug-in.
                Environment.Exit(1);
            }
        }
    }
}
