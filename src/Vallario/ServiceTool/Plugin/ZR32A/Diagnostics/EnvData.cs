using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Vallario.ServiceTool.Interface;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    /// <summary>
    /// One signal of a DTC's environment data: its code, the meta file's info on it
    /// (EnvDataInfoManager.SetInfoTo) and its raw samples, one every DataInfo.SampleTime ms.
    /// </summary>
    public class EnvData
    {
        public EnvData(int code, int[] samples)
        {
            Code = code;
            Samples = samples;
        }

        public int Code { get; private set; }

        public EnvDataInfo DataInfo { get; set; }

        public int[] Samples { get; private set; }

        /// <summary>
        /// The samples in the unit of DataInfo. Its Coefficients a..f give raw = (a·x² + b·x + c) / (d·x² + e·x + f)
        /// as an A2L rational function; with a = d = 0 this is x = (f·raw - c) / (b - e·raw). Without coefficients
        /// the raw samples.
        /// </summary>
        public double[] Values
        {
            get
            {
                double[] k = DataInfo == null ? null : DataInfo.Coefficients;
                return Samples.Select(raw => k == null ? raw : (k[5] * raw - k[2]) / (k[1] - k[4] * raw)).ToArray();
            }
        }

        /// <summary>
        /// Reads the environment data that follows a DTC record: a count byte, then per signal its
        /// code, its number of samples and the samples (two bytes each, least significant first when
        /// littleEndian). Returns the length read.
        /// </summary>
        internal static int Parse(bool littleEndian, byte[] data, int offset, List<EnvData> envDataList)
        {
            int position = offset + 1;
            for (int count = data[offset]; count > 0; count--)
            {
                int code = data[position];
                int[] samples = new int[data[position + 1]];
                position += 2;
                for (int i = 0; i < samples.Length; i++, position += 2)
                {
                    samples[i] = littleEndian ? data[position] | data[position + 1] << 8 : data[position] << 8 | data[position + 1];
                }

                envDataList.Add(new EnvData(code, samples));
            }

            return position - offset;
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
