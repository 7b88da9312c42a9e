/*
 * A window that asks for a free-text note in a multi-line box with OK and Cancel buttons. The
 * caller shows it and reads GetText afterwards. OK sets the dialog result to true. Cancel closes
 * the window through its IsCancel setting.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin
{
    /// <summary>Asks for the note that goes into a history report.</summary>
    public class NotesDialog : Window
    {
        private readonly TextBox notesBox = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, MinWidth = 350, MinHeight = 150, Margin = new Thickness(0, 0, 0, 8) };

        public NotesDialog(string title, Window owner)
        {
            Title = title;
            Owner = owner;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Button okButton = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true. Cancel needs no handler, because IsCancel makes its click or Escape
            // close the dialog with the result false.
            okButton.Click += (sender, e) => DialogResult = true;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 });

            DockPanel layout = new DockPanel { Margin = new Thickness(10) };
            // The buttons are docked to the bottom and added first. The text box, added last,
            // fills the space left above them.
            DockPanel.SetDock(buttons, Dock.Bottom);
            layout.Children.Add(buttons);
            layout.Children.Add(notesBox);
            Content = layout;
        }

        public string GetText()
        {
            // Returns the text as typed, with any line breaks entered through Enter, since
            // AcceptsReturn is set.
            return notesBox.Text;
        }
    }
}
