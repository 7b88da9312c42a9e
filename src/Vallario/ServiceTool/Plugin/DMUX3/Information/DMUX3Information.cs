/*
 * Holds one device parameter for display and editing: its description, current value, type and
 * write access. The user's new value lives in a WPF dependency property, and a change callback
 * copies it into a plain property that a worker can read without touching the dependency object.
 */
#region Using Directives

using System.Windows;

using Vallario.ServiceTool.Plugin.DMUX3.Download;

#endregion

namespace Vallario.ServiceTool.Plugin.DMUX3.Information {
    public class DMUX3Information : DependencyObject {
        /// <summary>
        /// Bindings set the value through SetValue, not the property setter, so this callback keeps
        /// NewValueForWorker in step for them.
        /// </summary>
        public static readonly DependencyProperty NewValueProperty = DependencyProperty.Register("NewValue", typeof(string), typeof(DMUX3Information), new FrameworkPropertyMetadata((d, e) => ((DMUX3Information) d).NewValueForWorker = (string) e.NewValue));

        public string Description { get; set; }
        public string CurrentValue { get; set; }
        public Access WriteAccess { get; set; }
        public bool CanBeWritten { get { return Access.Writable == WriteAccess; } }
        public ParameterTypeEnum Type { get; set; }
        public string NewValue {
            get {
                return (string) GetValue(NewValueProperty);
            }
            set {
                SetValue(NewValueProperty, value);
                // Assigning directly as well updates the copy even when SetValue raises no change
                // callback.
                NewValueForWorker = value;
            }
        }
        public string NewValueForWorker { get; private set; }

        public enum Access {
            Readonly,
            Writable
        }
    }
}
