/*
 * Shows a DTC list by binding it to diagnosticsListView's ItemsSource: SetDiagnosticItems replaces
 * the source, and ClearItems sets it to null.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin.CBCU.Diagnostics
{
    /// <summary>The list of the DTCs read from the unit, with their translations.</summary>
    public partial class DiagnosticsControl : UserControl
    {
        public DiagnosticsControl()
        {
            InitializeComponent();
        }

        public bool IsEmpty
        {
            // With ItemsSource null or an empty list the count is 0, so IsEmpty is true after
            // ClearItems.
            get { return diagnosticsListView.Items.Count == 0; }
        }

        public void SetDiagnosticItems(List<DiagnosticItem> diagnosticItems)
        {
            diagnosticsListView.ItemsSource = diagnosticItems;
        }

        public void ClearItems()
        {
            diagnosticsListView.ItemsSource = null;
        }
    }
}
