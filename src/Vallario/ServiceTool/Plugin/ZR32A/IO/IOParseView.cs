/*
 * Lets the user choose the monitored signals from an A2L file. The choice is kept as a set of
 * signal names, separate from the file: SyncIncludedSignals replaces the set, and loading another
 * file rebuilds the check boxes against the same set, so signals with the same names stay checked.
 * Each check box adds or removes its name as it changes, and IncludedSignalMetas maps the set back
 * onto the file's signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Vallario.ServiceTool.Plugin.ZR32A.IO.A2L;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// Picks the monitor's signals from an A2L file: opens the file and lists its signals, the
    /// ones included checked. Closing it leaves the choice in IncludedSignalMetas.
    /// </summary>
    public class IOParseView : Window
    {
        /// <summary>
        /// The set may hold names that the current file doesn't have; they stay in the set, but
        /// IncludedSignalMetas leaves them out.
        /// </summary>
        private readonly HashSet<string> includedNames = new HashSet<string>();
        private readonly StackPanel signalPanel = new StackPanel();
        private IOA2LFile a2lFile;

        public IOParseView()
        {
            Title = "Signals";
            Width = 480;
            Height = 480;
            Button openButton = new Button { Content = "Open A2L...", Margin = new Thickness(4) };
            openButton.Click += OpenButton_Click;
            Button closeButton = new Button { Content = "OK", Margin = new Thickness(4), IsDefault = true };
            closeButton.Click += (sender, e) => Close();
            DockPanel.SetDock(openButton, Dock.Top);
            DockPanel.SetDock(closeButton, Dock.Bottom);
            DockPanel panel = new DockPanel();
            panel.Children.Add(openButton);
            panel.Children.Add(closeButton);
            panel.Children.Add(new ScrollViewer { Content = signalPanel });
            Content = panel;
        }

        public EcuDevice ZR32A { get; set; }

        public IOA2LFile A2LFile
        {
            get { return a2lFile; }
            set
            {
                a2lFile = value;
                ShowSignals();
            }
        }

        /// <summary>The signals of the file that are checked, or null without a file.</summary>
        public IEnumerable<IOSignalMeta> IncludedSignalMetas
        {
            // The signals come back in the file's order, not the order in which they were checked,
            // as a new list on each read.
            get { return a2lFile == null ? null : a2lFile.SignalMetas.Where(signalMeta => includedNames.Contains(signalMeta.Name)).ToList(); }
        }

        public void SyncIncludedSignals(IEnumerable<string> signalNames)
        {
            includedNames.Clear();
            includedNames.UnionWith(signalNames);
            ShowSignals();
        }

        private void ShowSignals()
        {
            signalPanel.Children.Clear();
            if (a2lFile == null)
            {
                return;
            }

            foreach (IOSignalMeta signalMeta in a2lFile.SignalMetas)
            {
                // The name is read once here, so each check box's handlers add and remove the same
                // name that the box shows.
                string name = signalMeta.Name;
                // IsChecked is set before the handlers are attached, so building the list raises
                // no Checked events.
                CheckBox checkBox = new CheckBox { Content = name + "  " + signalMeta.Remarks, IsChecked = includedNames.Contains(name), Margin = new Thickness(4, 1, 4, 1) };
                checkBox.Checked += (sender, e) => includedNames.Add(name);
                checkBox.Unchecked += (sender, e) => includedNames.Remove(name);
                signalPanel.Children.Add(checkBox);
            }
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "A2L (*.a2l)|*.a2l";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // If loading throws, the message is shown, and the previous file and its list
                    // stay as they were.
                    A2LFile = IOA2LFile.Load(dialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
    }
}
