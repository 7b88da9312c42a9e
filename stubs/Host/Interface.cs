// Stand-in for the ServiceTool host program's plug-in interface (Vallario.ServiceTool.Interface):
// the contracts that the host hands to each plug-in, with only the members the plug-ins call.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Vallario.ServiceTool.Interface
{
    public interface IPlugin
    {
        int PluginId { get; }
        string Name { get; }
        UserControl PluginUI { get; }
        StatusBar PluginStatusBar { get; }
        UserControl SettingsUI { get; }
        void SaveSettingsData();
        void LoadSettingsData();
        bool SettingsChanged { get; }
        bool IsAllowedToUsePlugin(IUser user);
        void KeyboardFocusFirstTab();
        void ClearContents();
        bool CanNavigateAway();
        event EventHandler<StartCommunicationEventsArgs> CommunicationStarted;
        event EventHandler CommunicationStopped;
        event EventHandler<ProgressEventArgs> ProgressChanged;
    }

    public interface ILocalizer
    {
        string FindText(string key, string defaultText);
    }

    public interface IConfiguration
    {
        int DeviceId { get; }
        IList<IGroup> Groups { get; }
        IList<IUser> Users { get; }
        IUser LoggedInUser { get; }
        /// <summary>The host's main window (a System.Windows.Window).</summary>
        object MainWindow { get; }
        string TempFolder { get; }
        void unzipFile(string zipFile, string folder);
        void removeUnzippedFiles(string zipFile, string folder);
    }

    public interface IUser
    {
        string UserName { get; }
        string FirstName { get; }
        string LastName { get; }
        IList<IGroup> Groups { get; }
    }

    public interface IGroup
    {
        string Name { get; }
        string Description { get; }
    }

    public class StartCommunicationEventsArgs : EventArgs
    {
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int percent, string text)
        {
            Percent = percent;
            Text = text;
        }

        public int Percent { get; }
        public string Text { get; }
    }
}
