namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System.Windows.Controls;

    public partial class HistoryDataControl : UserControl
    {
        static HistoryDataControl()
        {
        }
    }
}
