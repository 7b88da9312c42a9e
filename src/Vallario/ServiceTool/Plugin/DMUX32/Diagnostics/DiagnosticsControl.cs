using System.Collections.Generic;
using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin.DMUX32.Diagnostics
{
    /// <summary>The DTCs of a diagnostics history action, one row each.</summary>
    public class DiagnosticsControl : UserControl
    {
        public void SetDiagnosticItems(List<DiagnosticItem> diagnosticItems)
        {
            Content = new DataGrid { ItemsSource = diagnosticItems, IsReadOnly = true };
        }
    }
}
