/*
 * Holds a number in currentValue and shows it in the text box. New values come from the two
 * buttons through Step, or from typed text through ReadText when Enter is pressed or focus is
 * lost. Both paths go through the CurrentValue setter, which rewrites the text and raises the
 * bubbling ValueChanged event. Step and ReadText accept only values above zero, but the setter
 * itself takes any value.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vallario.ServiceTool.Plugin.ZR32A.Controls
{
    /// <summary>
    /// A positive number typed in or stepped with two buttons: to the next predefined value, or
    /// by one if there are none. Each new value raises ValueChanged.
    /// </summary>
    public class NumericUpDownBox : UserControl
    {
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDownBox));

        /// <summary>
        /// Starts as "0", which matches the default of currentValue. With no predefined values, the
        /// first up step gives 1.
        /// </summary>
        private readonly TextBox textBox = new TextBox { MinWidth = 60, Text = "0" };
        private double currentValue;

        public NumericUpDownBox()
        {
            Button up = new Button { Content = "\u25B2" };
            Button down = new Button { Content = "\u25BC" };
            up.Click += (sender, e) => Step(true);
            down.Click += (sender, e) => Step(false);
            textBox.LostFocus += (sender, e) => ReadText();
            textBox.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    ReadText();
                }
            };
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(textBox);
            panel.Children.Add(up);
            panel.Children.Add(down);
            Content = panel;
        }

        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public double[] PredefinedValues { get; set; }

        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                textBox.Text = value.ToString(CultureInfo.CurrentCulture);
                // The event is raised on every set, even when the value does not change, for
                // example when Enter is pressed on text that is already shown.
                RaiseEvent(new RoutedEventArgs(ValueChangedEvent, this));
            }
        }

        private void Step(bool up)
        {
            double[] values = PredefinedValues ?? new double[0];
            // With PredefinedValues {0.5, 1, 2} and a current value of 1, up takes the smallest
            // greater value, 2, and down takes the largest smaller one, 0.5. At 2, no value is
            // greater, so DefaultIfEmpty keeps 2 and the set still raises ValueChanged.
            double next = values.Length == 0 ? currentValue + (up ? 1 : -1)
                : up ? values.Where(value => value > currentValue).DefaultIfEmpty(currentValue).Min()
                : values.Where(value => value < currentValue).DefaultIfEmpty(currentValue).Max();
            // Zero or less is dropped. For example, stepping down from 1 with no predefined values
            // gives 0, so the value stays at 1 and nothing is raised.
            if (next > 0)
            {
                CurrentValue = next;
            }
        }

        private void ReadText()
        {
            double value;
            // The text is parsed in the current culture, the same culture the setter writes it in.
            // Text that cannot be parsed, or a value of zero or less, brings back the last
            // accepted value without raising the event.
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value > 0)
            {
                CurrentValue = value;
            }
            else
            {
                textBox.Text = currentValue.ToString(CultureInfo.CurrentCulture);
            }
        }
    }
}
