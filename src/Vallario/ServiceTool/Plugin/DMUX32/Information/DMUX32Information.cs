/*
 * Holds one parameter's description, access mode, type, current value and an edited new value as a
 * WPF DependencyObject. The new value lives in a registered dependency property. Each change to
 * it, whether made through the NewValue setter or a binding, is mirrored into a plain field
 * exposed as NewValueForWorker. The copy constructor builds a fresh instance from the other's
 * plain fields and NewValueForWorker only, so the copy never reads the original's dependency
 * property.
 */
using System;
using System.Windows;
using Vallario.ServiceTool.Plugin.DMUX3.Download;
using System.Diagnostics.CodeAnalysis;

namespace Vallario.ServiceTool.Plugin.DMUX32.Information
{
    public class DMUX32Information : DependencyObject
    {
        /// <summary>
        /// Drives CanBeWritten, which is true only for Writable.
        /// </summary>
        public enum Access
        {
            Readonly, Writable
        }

        /// <summary>
        /// Dependency property for the string data
        /// </summary>
        public static readonly DependencyProperty NewValueProperty;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DMUX32Information()
        {
            // The metadata gives no default, so NewValue reads null until something sets it. The
            // callback runs on every actual change, including changes pushed by a binding, and
            // keeps NewValueForWorker equal to the property's value.
            NewValueProperty = DependencyProperty.Register("NewValue", typeof(string), typeof(DMUX32Information),
                new FrameworkPropertyMetadata((d, e) => ((DMUX32Information)d).NewValueForWorker = (string)e.NewValue));
        }

        /// <summary>
        /// Sets only the plain fields, so NewValue and NewValueForWorker both stay null until
        /// assigned.
        /// </summary>
        public DMUX32Information(string description, Access writeAccess, string currentValue, ParameterTypeEnum type)
        {
            Description = description;
            WriteAccess = writeAccess;
            CurrentValue = currentValue;
            Type = type;
        }

        /// <summary>
        /// A copy owned by the calling thread; the new value is taken from NewValueForWorker, since
        /// a DependencyObject's property can only be read on the thread that made it.
        /// </summary>
        public DMUX32Information(DMUX32Information other)
            : this(other.Description, other.WriteAccess, other.CurrentValue, other.Type)
        {
            // Goes through the NewValue setter, so both the copy's dependency property and its own
            // mirror field receive the value.
            NewValue = other.NewValueForWorker;
        }

        #region Data
        private string description;

        private string currentValue;

        private Access writeAccess;

        private ParameterTypeEnum type;

        /// <summary>
        /// Mirror of NewValueProperty. It is written only by the change callback and the NewValue
        /// setter, and it can be read without touching the dependency property.
        /// </summary>
        private string valueForWorker;

        #endregion Data

        public string Description
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return description;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.description = value;
            }
        }

        public string CurrentValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return currentValue;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.currentValue = value;
            }
        }

        public Access WriteAccess
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return writeAccess;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.writeAccess = value;
            }
        }

        public bool CanBeWritten
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Readonly gives false.
                return (WriteAccess == Access.Writable);
            }
        }

        public ParameterTypeEnum Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return type;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.type = value;
            }
        }

        public string NewValue
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // GetValue is subject to the DependencyObject's thread-affinity check, unlike
                // NewValueForWorker.
                return (string)(GetValue(NewValueProperty));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // When the value actually changes, SetValue already runs the registered callback,
                // which updates the mirror field.
                SetValue(NewValueProperty, value); 
                // Also covers assigning an equal value, where no change callback fires, so the
                // mirror is set on every call.
                NewValueForWorker = value;
            }
        }

        /// <summary>
        /// Gets the new value as it was last set through NewValue or a binding, for use by the worker.
        /// </summary>
        public string NewValueForWorker
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return valueForWorker;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                // Private, so the mirror can only change through this class.
                valueForWorker = value;
            }
        }
    }
}
