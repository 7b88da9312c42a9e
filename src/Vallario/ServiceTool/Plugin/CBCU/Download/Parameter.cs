using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Vallario.ServiceTool.Plugin.CBCU.Download
{
    /// <summary>
    /// An EEPROM parameter of the ASAM description: where it is, its type and access level, the
    /// value read from the unit and the value to write.
    /// </summary>
    public class Parameter : INotifyPropertyChanged
    {
        public Parameter()
        {
        }

        public Parameter(Parameter other)
        {
            Name = other.Name;
            Identifier = other.Identifier;
            AccessLevel = other.AccessLevel;
            ParameterType = other.ParameterType;
            Address = other.Address;
            IsVariable = other.IsVariable;
            IsArray = other.IsArray;
            ArraySize = other.ArraySize;
            CanBeRead = other.CanBeRead;
            CanBeWritten = other.CanBeWritten;
            CurrentValue = other.CurrentValue;
            NewValueForWorker = other.NewValueForWorker;
        }

        /// <summary>A new parameter without any data, for "no parameters" lines.</summary>
        public static Parameter Empty
        {
            get { return new Parameter(); }
        }

        public string Name { get; set; }

        /// <summary>The parameter's name in the ASAM description.</summary>
        public string Identifier { get; set; }

        public AccessLevelEnum AccessLevel { get; set; }

        public ParameterTypeEnum ParameterType { get; set; }

        public uint Address { get; set; }

        /// <summary>An EEPROM variable (ASAM measurement) rather than a parameter (characteristic).</summary>
        public bool IsVariable { get; set; }

        public bool IsArray { get; set; }

        public int ArraySize { get; set; }

        public bool CanBeRead { get; set; }

        public bool CanBeWritten { get; set; }

        public string CurrentValue { get; set; }

        public string NewValue
        {
            get { return NewValueForWorker; }
            set
            {
                NewValueForWorker = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("NewValue"));
            }
        }

        /// <summary>Tells the parameter lists that an edited value changed.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string NewValueForWorker { get; set; }

        /// <summary>The bytes of one value of the parameter's type.</summary>
        public int NumBytes
        {
            get
            {
                switch (ParameterType)
                {
                    case ParameterTypeEnum.INT:
                    case ParameterTypeEnum.UINT:
                    case ParameterTypeEnum.WORD:
                        return 2;
                    case ParameterTypeEnum.DINT:
                    case ParameterTypeEnum.UDINT:
                    case ParameterTypeEnum.DWORD:
                    case ParameterTypeEnum.REAL:
                        return 4;
                    case ParameterTypeEnum.TIME:
                        return 8;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// The EEPROM bytes of the value to write (values of an array separated by spaces): each
        /// value little-endian, the whole block reversed, as reading the EEPROM reverses it back.
        /// </summary>
        public byte[] ByteStream
        {
            get
            {
                List<byte> bytes = new List<byte>();
                foreach (string value in NewValueForWorker.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    bytes.AddRange(ToBytes(value));
                }

                bytes.Reverse();
                return bytes.ToArray();
            }
        }

        private byte[] ToBytes(string value)
        {
            switch (ParameterType)
            {
                case ParameterTypeEnum.SINT:
                    return new[] { (byte)sbyte.Parse(value, CultureInfo.InvariantCulture) };
                case ParameterTypeEnum.INT:
                    return BitConverter.GetBytes(short.Parse(value, CultureInfo.InvariantCulture));
                case ParameterTypeEnum.UINT:
                case ParameterTypeEnum.WORD:
                    return BitConverter.GetBytes(ushort.Parse(value, CultureInfo.InvariantCulture));
                case ParameterTypeEnum.DINT:
                    return BitConverter.GetBytes(int.Parse(value, CultureInfo.InvariantCulture));
                case ParameterTypeEnum.UDINT:
                case ParameterTypeEnum.DWORD:
                    return BitConverter.GetBytes(uint.Parse(value, CultureInfo.InvariantCulture));
                case ParameterTypeEnum.REAL:
                    return BitConverter.GetBytes(float.Parse(value, CultureInfo.InvariantCulture));
                case ParameterTypeEnum.TIME:
                    return BitConverter.GetBytes(long.Parse(value, CultureInfo.InvariantCulture));
                default:
                    return new[] { byte.Parse(value, CultureInfo.InvariantCulture) };
            }
        }
    }
}
