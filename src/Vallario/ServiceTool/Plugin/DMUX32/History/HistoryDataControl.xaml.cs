/*
 * Builds a list-view grid for any DataTable when constructed, with one GridView column per data
 * column, headed by that column's caption and bound through an indexer path to the column's value
 * in each row.
 */
using System.Data;
using System.Windows.Controls;
using System.Windows.Data;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
	public partial class HistoryDataControl : UserControl
	{
		/// <summary>Shows the rows of an action's table, a column each.</summary>
		public HistoryDataControl(DataTable data)
		{
			InitializeComponent();
			GridView view = new GridView();
			foreach (DataColumn column in data.Columns)
			{
				view.Columns.Add(new GridViewColumn { Header = column.Caption, DisplayMemberBinding = new Binding("[" + column.ColumnName + "]") });
			}
			historyListView.View = view;
			// Binding to DefaultView yields DataRowView items, and the bracketed indexer path of
			// each column resolves against them by column name.
			historyListView.ItemsSource = data.DefaultView;
		}
	}
}
