/*
 * Holds one parameter row: its description, read or write access, current value, parameter type
 * and a user-entered new value. The new value lives twice: in a WPF dependency property for
 * binding on the UI thread, and in a plain field that other threads can read, since a
 * DependencyObject may only be read on the thread that created it.
 */
using System;
using System.Windows;

namespace Vallario.ServiceTool.Plugin.CBCU.Information
{
    public class CBCUInformation : DependencyObject
    {
        /// <summary>
        /// The change callback copies every new value into the plain field, including values set by
        /// a binding, which never calls the NewValue setter.
        /// </summary>
        public static readonly DependencyProperty NewValueProperty = DependencyProperty.Register("NewValue",
            typeof(string), typeof(CBCUInformation), new FrameworkPropertyMetadata(null, (d, e) => ((CBCUInformation)d).NewValueForWorker = (string)e.NewValue)
            );

        private string strDescription;
        private string strCurrentValue;
        private Access access;
        private string strNewValue;
        private Download.ParameterTypeEnum type;

        public enum Access { Readonly, Writable };

        public CBCUInformation(string description, Access access, string currentValue, Download.ParameterTypeEnum type)
        {
            Description = description;
            WriteAccess = access;
            CurrentValue = currentValue;
            Type = type;
        }

        public CBCUInformation(CBCUInformation other)
            : this(other.Description, other.WriteAccess, other.CurrentValue, other.Type)
        {
            // The plain copy of NewValue: the read worker's items belong to another thread.
            NewValue = other.NewValueForWorker;
        }

        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }

        public string CurrentValue
        {
            get { return strCurrentValue; }
            set { strCurrentValue = value; }
        }

        public Access WriteAccess
        {
            get { return access; }
            set { access = value; }
        }

        public bool CanBeWritten
        {
            get
            {
                return WriteAccess == Access.Writable;
            }
        }

        public Download.ParameterTypeEnum Type
        {
            get { return type; }
            set { type = value; }
        }

        public string NewValue
        {
            get { return (string)GetValue(NewValueProperty); }
            // Assigning the field here as well keeps it current even when SetValue sees no change
            // and so skips the callback.
            set { SetValue(NewValueProperty, value); NewValueForWorker = value; }
        }

        /// <summary>
        /// Changes only through NewValue or the callback; reading it needs no dispatcher access.
        /// </summary>
        public string NewValueForWorker
        {
            get { return strNewValue; }
            private set { strNewValue = value; }
        }
    }
}
