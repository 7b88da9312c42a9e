/*
 * Shows any DataTable in a list: each table column becomes a grid column headed by its localized
 * name, and the rows come from the table's default view.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System.Data;
    using System.Windows.Controls;
    using System.Windows.Data;

    public partial class HistoryDataControl : UserControl
    {
        static HistoryDataControl()
        {
        }

        /// <summary>Shows the rows of an action's table, a column per table column.</summary>
        public HistoryDataControl(DataTable data)
        {
            // Creates listView, which the lines below use.
            InitializeComponent();
            GridView view = new GridView();
            foreach (DataColumn column in data.Columns)
            {
                // The "[name]" path reads each row view's field by column name.
                view.Columns.Add(new GridViewColumn { Header = Localizer.Find(column.ColumnName), DisplayMemberBinding = new Binding("[" + column.ColumnName + "]") });
            }

            listView.View = view;
            listView.ItemsSource = data.DefaultView;
        }
    }
}
