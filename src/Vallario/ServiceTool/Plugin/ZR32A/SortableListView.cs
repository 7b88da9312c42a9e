/*
 * A ListView that sorts its items when a GridView column header is clicked and marks the sorted
 * column with ▲ or ▼. Clicks are caught from the routed button Click event and passed to
 * Sort(header). That method works out the direction from the last header clicked, swaps the header
 * templates, and then applies one SortDescription to the default collection view of ItemsSource.
 * The last header and last direction are the only state kept between clicks.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A
{
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Data;

  public class SortableListView : ListView
  {
    /// <summary>
    /// Attached to a GridViewColumn to name the item property to sort by; when it is empty, the
    /// column's string header is used instead.
    /// </summary>
    public static readonly DependencyProperty SortPropertyNameProperty =
    DependencyProperty.RegisterAttached("SortPropertyName", typeof(string), typeof(SortableListView));

    /// <summary>
    /// The header that now shows an arrow; it is reset to the plain template when a different
    /// header is clicked.
    /// </summary>
    private GridViewColumnHeader _lastHeaderClicked = null;

    private ListSortDirection _lastDirection = ListSortDirection.Ascending;


    /// <summary>
    /// The handler and the three header templates are set up here, so every instance has its own
    /// copies in its Resources.
    /// </summary>
    public SortableListView() : base()
    {
      // GridViewColumnHeader derives from ButtonBase, so header clicks bubble up to the list as
      // Click events.
      AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
      // The plain template, with no mark, is used to restore the previous header; the next two
      // keys hold the ▲ and ▼ templates.
      Resources.Add("SortableGridViewColumnHeader", SortHeaderTemplate(string.Empty));
      Resources.Add(StringDecoder.DecodeBase64Unicode("QQBzAGMAZQBuAGQAaQBuAGcASABlAGEAZABlAHIA"), SortHeaderTemplate(" \u25B2"));
      Resources.Add(StringDecoder.DecodeBase64Unicode("RABlAHMAYwBlAG4AZABpAG4AZwBIAGUAYQBkAGUAcgA="), SortHeaderTemplate(" \u25BC"));
    }

    /// <summary>The header of a sortable column, marked with the sort direction.</summary>
    private static DataTemplate SortHeaderTemplate(string mark)
    {
      FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
      // A Binding with no path binds to the header content itself, so a header "Name" shows as
      // "Name ▲".
      text.SetBinding(TextBlock.TextProperty, new Binding { StringFormat = "{0}" + mark });
      return new DataTemplate { VisualTree = text };
    }


    public void Sort(GridViewColumnHeader header)
    {
      ListSortDirection direction;

      // The handler passes null when the clicked button is not a column header.
      if (header == null)
      {
        return;
      }

      // The padding header fills the space after the last column and has no column to sort by.
      if (header.Role == GridViewColumnHeaderRole.Padding)
      {
        return;
      }

      // A new header always starts ascending, and repeat clicks toggle the direction: A gives ▲, A
      // again gives ▼, A again gives ▲, then B gives ▲ on B and a plain header on A.
      if (header != _lastHeaderClicked)
      {
        direction = ListSortDirection.Ascending;

        var resource = FindResource(StringDecoder.DecodeBase64Unicode("QQBzAGMAZQBuAGQAaQBuAGcASABlAGEAZABlAHIA"));
        header.ContentTemplate = (DataTemplate)resource;

        if (_lastHeaderClicked != null)
        {
          var lastResource = FindResource("SortableGridViewColumnHeader");
          _lastHeaderClicked.ContentTemplate = (DataTemplate)lastResource;
        }
      }
      else if (_lastDirection == ListSortDirection.Ascending)
      {
        direction = ListSortDirection.Descending;

        var resource = FindResource(StringDecoder.DecodeBase64Unicode("RABlAHMAYwBlAG4AZABpAG4AZwBIAGUAYQBkAGUAcgA="));
        header.ContentTemplate = (DataTemplate)resource;
      }
      else
      {
        direction = ListSortDirection.Ascending;

        var resource = FindResource(StringDecoder.DecodeBase64Unicode("QQBzAGMAZQBuAGQAaQBuAGcASABlAGEAZABlAHIA"));
        header.ContentTemplate = (DataTemplate)resource;
      }

      string sortPropertyName;

      sortPropertyName = GetSortPropertyName(header.Column);

      if (string.IsNullOrEmpty(sortPropertyName))
      {
        // If Header is not a string, this yields null.
        sortPropertyName = header.Column.Header as string;
      }

      // The state is updated only after sorting, so the comparison above always sees the previous
      // click.
      Sort(sortPropertyName, direction);

      _lastHeaderClicked = header;
      _lastDirection = direction;
    }


    private void Sort(string sortPropertyName, ListSortDirection direction)
    {
      // GetDefaultView returns null when ItemsSource is null, and then nothing is sorted.
      ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ItemsSource);
      SortDescription sortDescription;

      if (dataView != null)
      {
        // Clearing first keeps a single sort key, so the previous column's order does not break
        // ties.
        dataView.SortDescriptions.Clear();

        sortDescription = new SortDescription(sortPropertyName, direction);

        dataView.SortDescriptions.Add(sortDescription);

        dataView.Refresh();
      }
    }


    /// <summary>
    /// Static accessors in the standard attached-property form, so XAML can set the value on a
    /// GridViewColumn.
    /// </summary>
    public static string GetSortPropertyName(GridViewColumn obj)
    {
      return (string)obj.GetValue(SortPropertyNameProperty);
    }


    public static void SetSortPropertyName(GridViewColumn obj, string value)
    {
      obj.SetValue(SortPropertyNameProperty, value);
    }


    private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
    {
      GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

      Sort(headerClicked);

      // The event is marked handled for every Click that reaches the list, whether or not it came
      // from a header.
      e.Handled = true;
    }
  }
}
