using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
	public partial class HistoryDataControl : UserControl
	{
	}
}
