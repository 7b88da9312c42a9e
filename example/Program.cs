// The example host: creates the stand-in host services (configuration, user, localizer, the Samtec
// device with a simulated ECU) and each plug-in, and shows its PluginUI and SettingsUI in tabs.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.DMUX3;
using Vallario.ServiceTool.Plugin.DMUX32;
using Vallario.ServiceTool.Plugin.ZR32A;
using Vallario.ServiceTool.SamtecObject;

static class Program
{
    /// <summary>
    /// WPF needs its UI objects created on a single-threaded apartment thread; without this
    /// attribute, creating the window throws.
    /// </summary>
    [STAThread]
    static void Main()
    {
        var application = new Application();
        var window = new Window { Title = "ServiceTool example host", Width = 1024, Height = 768 };
        var tabs = new TabControl();
        window.Content = tabs;

        var group = new HostGroup("Service");
        var configuration = new HostConfiguration { MainWindow = window, TempFolder = Path.Combine(Path.GetTempPath(), "ServiceToolHost") };
        configuration.Groups.Add(group);
        // The logged-in user is a member of the one group in Groups, and is also added to Users so
        // that both lists contain it.
        configuration.LoggedInUser = new HostUser("service", "Service", "Technician", group);
        configuration.Users.Add(configuration.LoggedInUser);
        var localizer = new HostLocalizer();
        // All four plug-ins share this one device object, so they all talk to the same simulated
        // ECU.
        var formSamtec = new FormSamtec(new AxSamDiaX(new SimulatedEcu()));

        // CBCU and EcuDevice take the device before the instance configuration, while DMUX3 and
        // DMUX32 take it after; keep this order when adding plug-ins.
        IPlugin cbcu = new CBCU(configuration, localizer, formSamtec, CBCUInstanceConfiguration.Load(Open("CBCU.xml")));
        Show(tabs, cbcu);
        IPlugin dmux3 = new DMUX3(configuration, localizer, DMUX3InstanceConfiguration.Load(Open("DMUX3.xml")), formSamtec);
        Show(tabs, dmux3);
        IPlugin dmux32 = new DMUX32(configuration, localizer, DMUX32InstanceConfiguration.Load(Open("DMUX32.xml")), formSamtec);
        Show(tabs, dmux32);
        // The ZR32A plug-in's type is EcuDevice.
        IPlugin zr32a = new EcuDevice(configuration, localizer, formSamtec, ZR32AInstanceConfiguration.Load(Open("ZR32A.xml")));
        Show(tabs, zr32a);

        // Run shows the window and blocks until it is closed.
        application.Run(window);
    }

    /// <summary>Opens a plug-in's instance configuration (data/NAME.xml) and makes the folders it names.</summary>
    static XmlReader Open(string name)
    {
        // For "CBCU.xml" this gives "CBCU", so BaseDirectory\CBCU\History, \Packages and \Reports
        // are made. CreateDirectory leaves folders that already exist unchanged. The reader then
        // opens BaseDirectory\data\CBCU.xml.
        string plugin = Path.GetFileNameWithoutExtension(name);
        foreach (string folder in new[] { "History", "Packages", "Reports" })
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plugin, folder));
        return XmlReader.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name));
    }

    static void Show(TabControl tabs, IPlugin plugin)
    {
        // Each plug-in gets two tabs, its UI and then "NAME settings", in the order Show is
        // called.
        tabs.Items.Add(new TabItem { Header = plugin.Name, Content = plugin.PluginUI });
        tabs.Items.Add(new TabItem { Header = plugin.Name + " settings", Content = plugin.SettingsUI });
    }
}
