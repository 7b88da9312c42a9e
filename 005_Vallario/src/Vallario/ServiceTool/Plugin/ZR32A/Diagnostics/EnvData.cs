using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Resources;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    public partial class EnvDataGraphItem
    {
        public Point Point { get; private set; }
        public double Value { get; private set; }

        public EnvDataGraphItem(double x, double y, double value)
            : this(new Point(x, y), value)
        {
        }
    }

    public class EnvDataInfo
    {
        #region Properties

        /// <summary>
        /// Code symboliczny elementu.
        /// </summary>
        [XmlAttribute("Code")]
        public int Code { get; set; }

        /// <summary>
        /// Okres generowania ramki (ms).
        /// </summary>
        [XmlAttribute("SampleTime")]
        public double SampleTime { get; set; }

        /// <summary>
        /// Szerokość ramki (liczba cyfr).
        /// </summary>
        [XmlAttribute("AllDigits")]
        public int AllDigits { get; set; }

        /// <summary>
        /// Ilość miejsc po przecinku.
        /// </summary>
        [XmlAttribute("FractionalDigits")]
        public int FractionalDigits { get; set; }

        /// <summary>
        /// Nazwa elementu.
        /// </summary>
        [XmlElement("Name", IsNullable = false)]
        public string Name { get; set; }

        /// <summary>
        /// Pełna nazwa elementu.
        /// </summary>
        [XmlElement("LongName", IsNullable = true)]
        public string LongName { get; set; }

        /// <summary>
        /// Jednostka miary elementu.
        /// </summary>
        [XmlElement("Unit", IsNullable = true)]
        public string Unit { get; set; }

        /// <summary>
        /// Dopuszczalna wartość minimalna.
        /// </summary>
        [XmlElement("MinValue", IsNullable = true)]
        public double? MinValue { get; set; }

        /// <summary>
        /// Dopuszczalna wartość maksymalna.
        /// </summary>
        [XmlElement("MaxValue", IsNullable = true)]
        public double? MaxValue { get; set; }

        /// <summary>
        /// Optymalna wartość minimalna.
        /// </summary>
        [XmlElement("OptimalMinValue", IsNullable = true)]
        public double? OptimalMinValue { get; set; }

        /// <summary>
        /// Optymalna wartość maksymalna.
        /// </summary>
        [XmlElement("OptimalMaxValue", IsNullable = true)]
        public double? OptimalMaxValue { get; set; }

        /// <summary>
        /// Współczynniki konwersji.
        /// </summary>
        [XmlArray("Coefficients", IsNullable = true)]
        public double[] Coefficients { get; set; }

        #endregion

        #region Constructors

        public EnvDataInfo()
        {
        }

        public EnvDataInfo(int code, string name, string longName, string unit, double sampleTime, int allDigits, int fractionalDigits, double? minValue, double? maxValue, double? optimalMinValue, double? optimalMaxValue, double[] coefficients) : this()
        {
            Code = code;
            Name = name;
            LongName = longName;
            Unit = unit;
            SampleTime = sampleTime;
            MinValue = minValue;
            MaxValue = maxValue;
            OptimalMinValue = optimalMinValue;
            OptimalMaxValue = optimalMaxValue;
            AllDigits = allDigits;
            FractionalDigits = fractionalDigits;
            Coefficients = coefficients;
            Validate(false);
        }

        public EnvDataInfo(int code, string name, string longName, string unit, double sampleTime, int allDigits, int fractionalDigits, double minValue, double maxValue, double optimalMinValue, double optimalMaxValue)
            : this(code, name, longName, unit, sampleTime, allDigits, fractionalDigits, minValue, maxValue, optimalMinValue, optimalMaxValue, null)
        {
        }

        public EnvDataInfo(int code, string name, string longName, string unit, double sampleTime, int allDigits, int fractionalDigits, double minValue, double maxValue)
            : this(code, name, longName, unit, sampleTime, allDigits, fractionalDigits, minValue, maxValue, null, null, null)
        {
        }

        public EnvDataInfo(int code, string name, string longName, string unit, double sampleTime, int allDigits, int fractionalDigits)
            : this(code, name, longName, unit, sampleTime, allDigits, fractionalDigits, null, null, null, null, null)
        {
        }

        public EnvDataInfo(int code, string name, string longName, string unit, double sampleTime, int allDigits, int fractionalDigits, double[] coefficients)
            : this(code, name, longName, unit, sampleTime, allDigits, fractionalDigits, null, null, null, null, coefficients)
        {
        }

        #endregion

        /// <summary>
        /// Sprawdź poprawność i kompletność danych w elemencie.
        /// </summary>
        /// <param name="isFromXml">true - jeżeli element załadowany z pliku XML.</param>
        /// <exception cref="XmlException">isFromXml=true. Brak nazwy lub jednostki. Czas próbkowania nie jest dobrze określony. Szerokość ramki nie jest dobrze określona. Dokładność nie jest dobrze określona. Nieprawidłowa liczba współczynników.</exception>
        /// <exception cref="ArgumentOutOfRangeException">isFromXml=false. Czas próbkowania, szerokość ramki lub dokładność nie są dobrze określone.</exception>
        /// <exception cref="ArgumentException">isFromXml=false. Brak nazwy lub jednostki. Nieprawidłowa liczba współczynników.</exception>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Validate(bool isFromXml)
        {
            if (IsNullOrEmptyText(Name))
            {
                if (isFromXml)
                {
                    throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode(""));
                }
                else
                {
                    throw new ArgumentException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode(""), StringDecoder.DecodeBase64Unicode("bgBhAG0AZQA="));
                }
            }
            if (IsNullOrEmptyText(Unit))
            {
                if (isFromXml)
                {
                    throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBJAG4AZgBvAE0AaQBzAHMAaQBuAGcAVQBuAGkAdAA="), false) ?? StringDecoder.DecodeBase64Unicode(""));
                }
                else
                {
                    throw new ArgumentException(FindLocalized(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBJAG4AZgBvAE0AaQBzAHMAaQBuAGcAVQBuAGkAdAA="), false) ?? StringDecoder.DecodeBase64Unicode(""), StringDecoder.DecodeBase64Unicode("dQBuAGkAdAA="));
                }
            }

            if (SampleTime < 1)
                {
                    if (isFromXml)
                    {
                        throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode("UwBhAG0AcABsAGUAIABUAGkAbQBlACAAbQB1AHMAdAAgAGIAZQAgAHMAcABlAGMAaQBmAGkAZQBkACAAYQBuAGQAIABpAHQAcwAgAHYAYQBsAHUAZQAgAG0AdQBzAHQAIABiAGUAIABlAHEAdQBhAGwAIABvAHIAIABnAHIAZQBhAHQAZQByACAAdABoAGEAbgAgADEA"));
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(StringDecoder.DecodeBase64Unicode(""));
                    }
                }
            if (AllDigits < 0 || AllDigits > 32)
            {
                if (isFromXml)
                {
                         throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode(""));
                }
                else
                {
                    throw new ArgumentOutOfRangeException(StringDecoder.DecodeBase64Unicode(""));
                }
            }

            if (FractionalDigits < 0 || FractionalDigits > 16)
            {
                if (isFromXml)
                {
                        throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBJAG4AZgBvAEkAbgB2AGEAbABpAGQARgByAGEAYwB0AGkAbwBuAGEAbABEAGkAZwBpAHQAcwA="), false) ?? StringDecoder.DecodeBase64Unicode("RgByAGEAYwB0AGkAbwBuAGEAbAAgAEQAaQBnAGkAdABzACAAdgBhAGwAdQBlACAAbQB1AHMAdAAgAGgAYQB2AGUAIAB2AGEAbAB1AGUAIABiAGUAdAB3AGUAZQBuACAAMAAgAGEAbgBkACAAMQA2ACAAaQBmACAAcwBwAGUAYwBpAGYAaQBlAGQA"));
                }
                else
                {
                    throw new ArgumentOutOfRangeException(StringDecoder.DecodeBase64Unicode(""));
                }
            }

            if (Coefficients != null) {
                if (Coefficients.Count() != 6)
                {
                    if (isFromXml)
                    {
                        throw new XmlException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode("SQBmACAAdABoAGUAIABDAG8AZQBmAGYAaQBjAGkAZQBuAHQAcwAgAGEAcgBlACAAcwBwAGUAYwBpAGYAaQBlAGQALAAgAHQAaABlAHkAIABtAHUAcwB0ACAAYwBvAG4AcwBpAHMAdAAgAG8AdQB0ACAAbwBmACAANgAgAGUAbABlAG0AZQBuAHQAcwA="));
                    }
                    else
                    {
                        throw new ArgumentException(FindLocalized(StringDecoder.DecodeBase64Unicode(""), false) ?? StringDecoder.DecodeBase64Unicode("SQBmACAAdABoAGUAIABDAG8AZQBmAGYAaQBjAGkAZQBuAHQAcwAgAGEAcgBlACAAcwBwAGUAYwBpAGYAaQBlAGQALAAgAHQAaABlAHkAIABtAHUAcwB0ACAAYwBvAG4AcwBpAHMAdAAgAG8AdQB0ACAAbwBmACAANgAgAGUAbABlAG0AZQBuAHQAcwA="), StringDecoder.DecodeBase64Unicode(""));
                    }
                }
            }
        }

        internal static bool IsNullOrEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        internal static string FindLocalized(object key, bool flag)
        {
            return (string)Localizer.Find((string)key, flag);
        }
    }
}
