/*
 * Runs a signal monitor for an ECU device. The user builds a list of up to eight signals, either
 * from a parse dialog or from a saved XML file, and marks which ones feed a graph window (at most
 * four) and a dashboard window (at most six). CheckInGraph and CheckInDashboard rebuild the
 * per-view lists from each signal's flags after any change to the list or the flags, and both end
 * in UpdateUI, which sets which buttons are enabled. While capturing, a sample provider raises
 * Sampled events, and each event refreshes the signals and then any open graph or dashboard
 * window. A static color pool gives each signal id its own color and is released when signals are
 * removed or the list is replaced.
 */
using Vallario.ServiceTool.Plugin.ZR32A.IO.A2L;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// Interaction logic for IOMonitor.xaml
    /// </summary>
    public partial class IOMonitor : UserControl
    {
        #region Constants
        /// <summary>
        /// JustAddSignal evicts the first entry once the list holds this many signals; the count
        /// matches the eight pool colors after the fallback entry in _GraphColors.
        /// </summary>
        public const int MAX_SIGNALS = 8;
        #endregion

        /// <summary>
        /// Shared by every instance because it is static. GetGraphColor never assigns entry 0; it
        /// returns that entry only when no other entry is free. Entries 1 to 8 each record the id
        /// of the signal holding them, and 0 marks an entry as free.
        /// </summary>
        private static readonly GraphColor[] _GraphColors = new GraphColor[] {
            GraphColor.FromArgb(255, 128, 128, 128),
            GraphColor.FromArgb(255, 255, 0, 255),
            GraphColor.FromArgb(255, 0, 255, 255),
            GraphColor.FromArgb(255, 255, 255, 0),
            GraphColor.FromArgb(255, 128, 255, 128),
            GraphColor.FromArgb(255, 255, 128, 128),
            GraphColor.FromArgb(255, 128, 128, 255),
            GraphColor.FromArgb(255, 128, 0, 64),
            GraphColor.FromArgb(255, 0, 128, 64)
        };
        #region Commands
        public static RoutedCommand RemoveSignalsCommand = new RoutedCommand();
        public static RoutedCommand CheckSignalsCommand = new RoutedCommand();
        public static RoutedCommand UncheckSignalsCommand = new RoutedCommand();
        public static RoutedCommand OpenSignalsCommand = new RoutedCommand();
        public static RoutedCommand SaveSignalsCommand = new RoutedCommand();
        public static RoutedCommand ParseSignalsCommand = new RoutedCommand();
        public static RoutedCommand CaptureSignalsCommand = new RoutedCommand();
        public static RoutedCommand ShowGraphCommand = new RoutedCommand();
        public static RoutedCommand ShowDashboardCommand = new RoutedCommand();
        #endregion Commands
        #region Fields
        /// <summary>
        /// Re-entry guards: while a rebuild clears a signal's flag, any nested call to the same
        /// Check method only refreshes the UI and leaves the list being built alone.
        /// </summary>
        private bool _isUpdatingGraphSignals;
        private bool _isUpdatingDashboardSignals;
        private ObservableCollection<IOSignal> _signals;
        private bool _isCapturing;
        /// <summary>
        /// Rebuilt by CheckInDashboard and CheckInGraph. They stay null until the first rebuild,
        /// and until then the Show commands return without doing anything.
        /// </summary>
        private List<IOSignal> _dashboardSignalsToUpdate;
        private List<IOSignal> _graphSignalsToUpdate;
        private IOGraphView _graphView;
        private IODashboardView _dashboardView;
        /// <summary>
        /// Set only while capturing: a new instance is created on each start, and the field is
        /// cleared on stop.
        /// </summary>
        private IOSignalSampleProvider _signalSampleProvider;
        /// <summary>
        /// Kept between parse dialogs so that the next dialog opens with the same loaded file.
        /// </summary>
        private IOA2LFile _a2lFile;
        /// <summary>
        /// Used as a one-shot timer: its Tick handler stops it and closes the limit popup.
        /// </summary>
        private DispatcherTimer popupTimer;
        private EcuDevice _device;
        #endregion

        public ObservableCollection<IOSignal> Signals
        {
            get { return this._signals; }
            private set { this._signals = value; }
        }

        public IEnumerable<IOSignal> SelectedSignals
        {
            get { return this.signalList.SelectedItems.Cast<IOSignal>(); }
        }

        public EcuDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// Looks up the pool entry already held by signalId. If there is none, it claims the first
        /// free entry after index 0. If all eight are taken, it returns the fallback color without
        /// recording the id. Example: id 42 on an empty pool claims entry 1, and later calls with
        /// 42 return that same entry.
        /// </summary>
        public static Color GetGraphColor(long signalId)
        {
            var color = _GraphColors.FirstOrDefault(b => b.SignalId == signalId);
            if (color == null)
            {
                color = _GraphColors.Skip(1).Where(b => b.SignalId == 0).FirstOrDefault();
                if (color != null)
                    color.SignalId = signalId;
            }
            if (color == null)
            {
                color = _GraphColors.ElementAt(0);
            }
            return color.Color;
        }

        /// <summary>
        /// Passing -1 matches every entry and frees the whole pool; any other value frees only the
        /// entries held by that id.
        /// </summary>
        public static void ReleaseGraphColor(long signalId)
        {
            foreach (var color in _GraphColors.Where(b => b.SignalId == signalId || signalId == -1))
                color.SignalId = 0;
        }

        /// <summary>
        /// Frees every pool entry whose color equals signalColor, whichever signal held it.
        /// </summary>
        public static void ReleaseGraphColor(Color signalColor)
        {
            foreach (var color in _GraphColors.Where(b => b.Color == signalColor))
                color.SignalId = 0;
        }

        #region UI Events
        public void TimeBaseUpDownBox_ValueChanged(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The Remove button's enabled state depends on the selection, so UpdateUI runs on every
        /// change.
        /// </summary>
        public void SignalList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// CheckInGraph returns true when a signal beyond the limit of four had its flag cleared,
        /// and only then is the popup shown.
        /// </summary>
        public void IsInGraphCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckInGraph())
            {
                ShowSignalLimitPopup();
            }
        }

        /// <summary>
        /// Unchecking cannot exceed the limit, so the list is just rebuilt and the result is
        /// ignored.
        /// </summary>
        public void IsInGraphCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckInGraph();
        }

        public void IsInDashboardCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckInDashboard())
            {
                ShowSignalLimitPopup();
            }
        }

        public void IsInDashboardCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckInDashboard();
        }

        /// <summary>
        /// Device must be assigned before the control loads, because UpdateAvailability calls into
        /// it.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateAvailability();
            UpdateUI();
        }
        #endregion UI Events

        #region Command Events
        public IOMonitor()
        {
            InitializeComponent();

            Signals = new ObservableCollection<IOSignal>();
            // The popup closes three seconds after it opens.
            popupTimer = new DispatcherTimer();
            popupTimer.Interval = TimeSpan.FromSeconds(3);
            popupTimer.Tick += popupTimer_Tick;
        }

        private void RemoveSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.signalList.SelectedItems == null)
                return;
            
            // The selection is copied first, because removing items from Signals changes
            // SelectedItems while it is being enumerated.
            var selectedItems = this.signalList.SelectedItems.OfType<IOSignal>().ToList();
            foreach (var ioSignal in selectedItems)
            {
                // The color is freed before removal so that a later signal can take it.
                IOMonitor.ReleaseGraphColor(ioSignal.Id);
                this.Signals.Remove(ioSignal);
            }
            signalList.SelectedIndex = -1;
            // Rebuilding both lists drops the removed signals from the graph and dashboard
            // selections.
            CheckInGraph();
            CheckInDashboard();
            UpdateUI();
        }

        private void CheckSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Sets both flags without applying the view limits here; UpdateUI enables the Check
            // All button only when there are at most four signals, which is within both limits.
            foreach (var ioSignal in this.Signals)
            {
                ioSignal.IsInGraph = true;
                ioSignal.IsInDashboard = true;
            }
        }

        private void UncheckSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var ioSignal in this.Signals)
            {
                ioSignal.IsInGraph = false;
                ioSignal.IsInDashboard = false;
            }
        }

        private void OpenSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = Strings.IO_Export_Filter;
            dialog.Title = StringDecoder.DecodeBase64Unicode("TwBwAGUAbgAgAEEAMgBMAA==");
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(IOSignalStorage));
                    // The reader rejects DTDs and resolves no external references.
                    var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (var fs = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (var reader = XmlReader.Create(fs, readerSettings))
                    {
                        // Deserializing comes before any state change, so a read error leaves the
                        // current list, colors and capture state as they were.
                        var storage = serializer.Deserialize(reader) as IOSignalStorage;

                        // Capture is stopped and every color is freed before the list is replaced.
                        SetCapturing(false);

                        IOMonitor.ReleaseGraphColor(-1);

                        Signals.Clear();
                        IOSignal.ResetOrderIndices();
                        foreach (var ioSignalData in storage.Signals)
                        {
                            var ioSignal = new IOSignal(ioSignalData);
                            // Views are not rebuilt for each signal; both lists are rebuilt once
                            // after sorting. A file with more than eight signals keeps only the
                            // last eight, because JustAddSignal evicts the earliest.
                            JustAddSignal(ioSignal, false);
                        }

                        signalList.Sort(sortHeader);
                        CheckInGraph();
                        CheckInDashboard();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByACAAbwBwAGUAbgBpAG4AZwAgAHQAaABlACAASQBPACAAcwBpAGcAbgBhAGwAIABjAGEAcAB0AHUAcgBlACAAZgByAG8AbQAgAGEAIABmAGkAbABlAC4ACgBUAGUAYwBoAG4AaQBjAGEAbAAgAGQAZQB0AGEAaQBsAHMAOgAKAA==") + ex.Message, StringDecoder.DecodeBase64Unicode("RQBSAFIATwBSAA=="), MessageBoxButton.OK, MessageBoxImage.Hand);
                }

                // Runs after both success and failure, so the buttons always match the resulting
                // state.
                UpdateUI();
            }
        }

        private void SaveSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = Strings.IO_Export_Filter;
            dialog.DefaultExt = StringDecoder.DecodeBase64Unicode("bABzAHQA");
            dialog.Title = StringDecoder.DecodeBase64Unicode("UwBhAHYAZQAgAEkATwAgAGMAYQBwAHQAdQByAGUA");
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Capture is stopped before the snapshot so the signals are not being sampled
                    // while they are written.
                    SetCapturing(false);
                    var storage = new IOSignalStorage(this.Signals);
                    var serializer = new XmlSerializer(typeof(IOSignalStorage));
                    // FileMode.Create overwrites any existing file with the chosen name.
                    using (var fs = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Create))
                    {
                        serializer.Serialize(fs, storage);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByACAAcwBhAHYAaQBuAGcAIAB0AGgAZQAgAGMAYQBwAHQAdQByAGUALgAgAFQAZQBjAGgAbgBpAGMAYQBsACAAZABlAHQAYQBpAGwAcwA6AAoA") + ex.Message, StringDecoder.DecodeBase64Unicode("RQBSAFIATwBSAA=="), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void ParseSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Capture stops and all colors are freed before the modal dialog opens, because the
            // list is replaced afterwards.
            SetCapturing(false);
            IOMonitor.ReleaseGraphColor(-1);

            var view = new IOParseView();
            view.Owner = Window.GetWindow(this);
            view.ZR32A = this.Device;
            view.A2LFile = _a2lFile;
            // Passes the current signal names to the dialog so it opens with them included.
            view.SyncIncludedSignals(this.Signals.Select(b => b.SignalMeta.Name));
            view.ShowDialog();
            // Keeps whatever A2L file the dialog ended with, for the next opening.
            _a2lFile = view.A2LFile;

            // The list is replaced however the dialog closed; if it included no signals, the list
            // stays empty.
            Signals.Clear();
            IOSignal.ResetOrderIndices();

            if (view.IncludedSignalMetas != null && view.IncludedSignalMetas.Count() > 0)
            {
                foreach (var ioSignalMeta in view.IncludedSignalMetas)
                {
                    var ioSignal = new IOSignal(ioSignalMeta);
                    JustAddSignal(ioSignal, false);
                }
            }
            signalList.Sort(sortHeader);
            CheckInGraph();
            CheckInDashboard();
            UpdateUI();
        }

        private void CaptureSignalsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetCapturing(!this._isCapturing);
        }

        private void ShowGraphCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The list is null until CheckInGraph has run at least once.
            if (this._graphSignalsToUpdate == null)
                return;

            if (this._graphSignalsToUpdate.Count > 0)
            {
                this.viewIndicator.Visibility = Visibility.Visible;
                this.graphBusyIndicator.Visibility = Visibility.Visible;
                // An open window is reused; only its settings and data are replaced.
                if (this._graphView == null)
                {
                    this._graphView = new IOGraphView();
                    this._graphView.Owner = Window.GetWindow(this);
                    this._graphView.Closed += this._graphView_Closed;
                }
                this._graphView.TimeBase = this.timeBaseBox.CurrentValue;
                // The resolution is ten times the time base; for example, a time base of 50 gives
                // 1000.
                this._graphView.TimeResolution = this.timeBaseBox.CurrentValue * 10;
                // The data is rebuilt from the current graph list each time, so signals checked or
                // unchecked since the last show take effect.
                this._graphView.Data = new ObservableCollection<IOGraphData>(
                    from b in this._graphSignalsToUpdate
                    select new IOGraphData(b, this._graphView.TimeBase, this._graphView.TimeResolution) );
                this._graphView.Show();
            }
        }

        private void _graphView_Closed(object sender, EventArgs e)
        {
            // Unsubscribing and clearing the field means the next Show command creates a fresh
            // window.
            this._graphView.Closed -= _graphView_Closed;
            this._graphView = null;
            // The indicators stay visible while the other view is still open.
            if (this._dashboardView == null)
            {
                this.viewIndicator.Visibility = Visibility.Collapsed;
                this.graphBusyIndicator.Visibility = Visibility.Collapsed;
            }
        }

        private void ShowDashboardCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this._dashboardSignalsToUpdate == null)
                return;

            if (this._dashboardSignalsToUpdate.Count > 0)
            {
                this.viewIndicator.Visibility = Visibility.Visible;
                this.graphBusyIndicator.Visibility = Visibility.Visible;
                if (this._dashboardView == null)
                {
                    this._dashboardView = new IODashboardView();
                    this._dashboardView.Owner = Window.GetWindow(this);
                    this._dashboardView.Closed += this._dashboardView_Closed;
                }

                // Each dashboard signal gets a new gauge entry every time the dashboard is shown.
                this._dashboardView.Data = new ObservableCollection<IOGaugeData>(
                    from b in this._dashboardSignalsToUpdate
                    select new IOGaugeData(b));

                this._dashboardView.Show();
            }
        }

        private void _dashboardView_Closed(object sender, EventArgs e)
        {            
            this._dashboardView.Closed -= this._dashboardView_Closed;
            this._dashboardView = null;
            if (this._graphView == null)
            {
                this.viewIndicator.Visibility = Visibility.Collapsed;
                this.graphBusyIndicator.Visibility = Visibility.Collapsed;
            }
        }

        private void SetCapturing(bool capturing)
        {
            this._isCapturing = capturing;
            // UpdateUI runs first so the buttons are disabled or enabled to match the new state
            // before sampling starts or stops.
            UpdateUI();

            if (this._isCapturing)
            {
                this.startStopButton.Content = StringDecoder.DecodeBase64Unicode("UwB0AG8AcAA=");
                StartAutomaticSignalUpdate();
            }
            else
            {
                // Every signal that has samples gets a break, except one whose last sample value
                // is already NaN, so repeated stops add no extra breaks.
                foreach (var ioSignal in this.Signals.Where(s => s.Samples.Count() > 0 && !double.IsNaN(s.Samples.Last().Value)))
                {
                    ioSignal.AddBreak();
                }
                StopAutomaticSignalUpdate();
                this.startStopButton.Content = StringDecoder.DecodeBase64Unicode("UwB0AGEAcgB0AA==");
            }
        }
        #endregion Command Events

        private bool CheckInGraph()
        {
            var limitReached = false;
            if (_isUpdatingGraphSignals)
            {
                UpdateUI();
                return limitReached;
            }

            _isUpdatingGraphSignals = true;
            _graphSignalsToUpdate = new List<IOSignal>();
            // Signals are visited by descending InGraphOrderIndex, so those with the highest
            // indices keep their flag. Example: five checked signals with indices 1 to 5 keep
            // indices 5, 4, 3 and 2, and index 1 is unchecked.
            foreach (var ioSignal in from b in Signals orderby b.InGraphOrderIndex descending select b)
            {
                if (ioSignal.IsInGraph)
                {
                    if (_graphSignalsToUpdate.Count >= 4)
                    {
                        ioSignal.IsInGraph = false;
                        limitReached = true;
                    }
                    else
                    {
                        _graphSignalsToUpdate.Add(ioSignal);
                    }
                }
            }
            // The guard is cleared before UpdateUI, so later flag changes trigger a full rebuild
            // again.
            _isUpdatingGraphSignals = false;
            UpdateUI();
            return limitReached;
        }

        private bool CheckInDashboard()
        {
            var limitReached = false;
            if (_isUpdatingDashboardSignals)
            {
                UpdateUI();
                return limitReached;
            }

            _isUpdatingDashboardSignals = true;
            _dashboardSignalsToUpdate = new List<IOSignal>();
            // Signals are ordered the same way as in CheckInGraph, but by InDashboardOrderIndex
            // and with a limit of six.
            foreach (var ioSignal in from b in Signals orderby b.InDashboardOrderIndex descending select b)
            {
                if (ioSignal.IsInDashboard)
                {
                    if (_dashboardSignalsToUpdate.Count >= 6)
                    {
                        ioSignal.IsInDashboard = false;
                        limitReached = true;
                    }
                    else
                    {
                        _dashboardSignalsToUpdate.Add(ioSignal);
                    }
                }                
            }
            _isUpdatingDashboardSignals = false;
            UpdateUI();
            return limitReached;
        }

        private void UpdateUI()
        {
            // A null or empty list disables every button that needs signals.
            var hasSignals = Signals != null && Signals.Count() > 0;

            timeBaseBox.IsEnabled = !_isCapturing;
            signalsButton.IsEnabled = !_isCapturing;
            openButton.IsEnabled = !_isCapturing;
            // The Start/Stop button stays enabled during capture even if the list is empty, so
            // capture can always be stopped.
            startStopButton.IsEnabled = hasSignals || _isCapturing;
            var anyInDashboard = hasSignals && this.Signals.Any(b => b.IsInDashboard);
            dashboardButton.IsEnabled = anyInDashboard;
            // The Save button follows the same condition as the dashboard button.
            saveButton.IsEnabled = anyInDashboard;
            graphButton.IsEnabled = hasSignals && this.Signals.Any(b => b.IsInGraph);
            removeButton.IsEnabled = !_isCapturing && hasSignals && signalList.SelectedItems != null && signalList.SelectedItems.Count > 0;
            // Check All is enabled only when the list has at most four signals.
            checkAllButton.IsEnabled = !_isCapturing && hasSignals && !(Signals.Count > 4);
            uncheckAllButton.IsEnabled = !_isCapturing && hasSignals && this.Signals.Any(b => b.IsInDashboard || b.IsInGraph);
        }

        private void ShowSignalLimitPopup()
        {
            signalPopup.IsOpen = true;
            popupTimer.Start();
        }

        private void popupTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer fire only once per popup.
            popupTimer.Stop();
            this.signalPopup.IsOpen = false;
        }

        private void StartAutomaticSignalUpdate()
        {
            // Any earlier provider is torn down first, so only one provider ever raises Sampled
            // into this control.
            StopAutomaticSignalUpdate();

            // The provider takes the time base at start; the time-base box is disabled during
            // capture, so the value cannot change under it.
            this._signalSampleProvider = new IOSignalSampleProvider(this.Device, this.timeBaseBox.CurrentValue, this.Signals);
            this._signalSampleProvider.Sampled += this._signalSampleProvider_Sampled;
            this._signalSampleProvider.BeginSampling();
        }

        private void StopAutomaticSignalUpdate()
        {
            if (this._signalSampleProvider != null)
            {
                // The handler is unsubscribed before cancelling, so no further samples reach this
                // control after stop.
                this._signalSampleProvider.Sampled -= this._signalSampleProvider_Sampled;
                this._signalSampleProvider.Cancel(1000);
                this._signalSampleProvider = null;
            }
        }

        void _signalSampleProvider_Sampled(object sender, IOSignalSampleProviderEventArgs e)
        {
            if (e.IsError || e.IsFinished)
            {
                if (e.IsError)
                {
                    // For a FacadeException that wraps another exception, the inner message is
                    // shown; otherwise the exception's own message is used.
                    var additionalMessage = e.Exception is Vallario.ZR32AFacade.FacadeException && e.Exception.InnerException != null ? e.Exception.InnerException.Message : e.Exception.Message;
                    MessageBox.Show(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByACAAcgBlAHQAcgBpAGUAdgBpAG4AZwAgAHQAaABlACAAcwBpAGcAbgBhAGwAIABzAGEAbQBwAGwAZQBzAC4ACgBUAGUAYwBoAG4AaQBjAGEAbAAgAGQAZQB0AGEAaQBsAHMAOgAKAA==") + additionalMessage, StringDecoder.DecodeBase64Unicode("RQBSAFIATwBSAA=="), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                // Capture is stopped after both errors and normal completion, which also adds the
                // breaks and resets the button text.
                SetCapturing(false);
                return;
            }
            // The signals are updated before the views so that the windows draw the new samples.
            this._signalSampleProvider.UpdateSignals();
            UpdateViews();
        }
        /// <summary>
        /// Adds a signal, dropping the first entry when the list is full, and returns true only
        /// when a signal was dropped. Example: with eight signals, adding a ninth removes index 0
        /// and returns true. Callers that add in bulk pass false and rebuild the view lists once at
        /// the end.
        /// </summary>
        private bool JustAddSignal(IOSignal ioSignal, bool updateUI)
        {
            var result = false;
            if (Signals.Count < MAX_SIGNALS)
            {
                Signals.Add(ioSignal);
            }
            else
            {
                Signals.RemoveAt(0);
                result = true;
                Signals.Add(ioSignal);
            }
            if (updateUI)
            {
                CheckInGraph();
                CheckInDashboard();
            }
            return result;
        }

        private void UpdateViews()
        {
            // Only the windows that are currently open are refreshed.
            if (this._graphView != null)
                this._graphView.UpdateSignals();
            if (this._dashboardView != null)
                this._dashboardView.UpdateSignals();
        }

        private void ClearAllSamples()
        {
            // The null check guards against Signals not yet being set.
            if (this.Signals == null) return;
            foreach (var ioSignal in this.Signals)
            {
                ioSignal.ClearSamples();
            }
        }

        private void UpdateAvailability()
        {
            // When monitoring is disabled, selectionText is shown and the allowed-check is
            // skipped; otherwise statusText is shown only if monitoring is not allowed.
            if (!this.Device.IsIoMonitoringEnabled())
            {
                this.statusGrid.Visibility = Visibility.Visible;
                this.selectionText.Visibility = Visibility.Visible;
                return;
            }
            if (!this.Device.IsIoMonitoringAllowed())
            {
                this.statusGrid.Visibility = Visibility.Visible;
                this.statusText.Visibility = Visibility.Visible;
            }
        }
    }
}
