/*
 * Holds one line of ECU information (description, current value, whether it can be written, and
 * parameter type) plus a pending new value. Only NewValue raises PropertyChanged, so a bound view
 * sees edits to it but not later changes to CurrentValue.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.Information
{
    using System.ComponentModel;
    using Vallario.ServiceTool.Plugin.CBCU.Download;

    /// <summary>One line of the ECU information: what it is, its value, and the value to write.</summary>
    public class ZR32AInformation : INotifyPropertyChanged
    {
        private string newValue;

        public ZR32AInformation(string description, string currentValue, bool canBeWritten, ParameterTypeEnum type)
        {
            Description = description;
            CurrentValue = currentValue;
            CanBeWritten = canBeWritten;
            Type = type;
        }

        /// <summary>
        /// Copies every value, including the pending NewValue. The copy goes through the field, so
        /// no event is raised, and the copy's PropertyChanged starts with none of the original's
        /// subscribers.
        /// </summary>
        public ZR32AInformation(ZR32AInformation other)
            : this(other.Description, other.CurrentValue, other.CanBeWritten, other.Type)
        {
            newValue = other.newValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Description { get; private set; }

        public string CurrentValue { get; set; }

        /// <summary>The value to write, null if none.</summary>
        public string NewValue
        {
            get
            {
                return newValue;
            }

            set
            {
                newValue = value;
                // Raised on every set, even when the value is unchanged; the null check skips
                // raising when nobody has subscribed.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("NewValue"));
                }
            }
        }

        public bool CanBeWritten { get; private set; }

        public ParameterTypeEnum Type { get; private set; }
    }
}
