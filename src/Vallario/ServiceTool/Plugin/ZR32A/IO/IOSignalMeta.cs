using System;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// The data types of an A2L file, under the names IOA2LParam parses: a characteristic's whole,
    /// a measurement's up to its first digit (FLOAT32_IEEE reads as FLOAT).
    /// </summary>
    public enum IOSignalMetaDataType
    {
        UBYTE,
        SBYTE,
        UWORD,
        SWORD,
        ULONG,
        SLONG,
        FLOAT32_IEEE,
        FLOAT
    }

    /// <summary>
    /// What the IO monitor knows of a signal: its A2L name and text, ECU address, data type, raw
    /// limits and conversion. Saved with a capture by XmlSerializer.
    /// </summary>
    public class IOSignalMeta
    {
        public string Name { get; set; }

        public string Remarks { get; set; }

        public uint Address { get; set; }

        public IOSignalMetaDataType DataType { get; set; }

        public double RawMinValue { get; set; }

        public double RawMaxValue { get; set; }

        public string Unit { get; set; }

        public int AllDigits { get; set; }

        public int FractionalDigits { get; set; }

        /// <summary>The six coefficients a..f of the A2L rational function.</summary>
        public double[] Coefficients { get; set; }

        /// <summary>Keeps the raw limits within the data type; limits that leave no range become the type's range.</summary>
        public void CorrectMinMaxValues()
        {
            (double low, double high) = DataType switch
            {
                IOSignalMetaDataType.UBYTE => (byte.MinValue, byte.MaxValue),
                IOSignalMetaDataType.SBYTE => (sbyte.MinValue, sbyte.MaxValue),
                IOSignalMetaDataType.UWORD => (ushort.MinValue, ushort.MaxValue),
                IOSignalMetaDataType.SWORD => (short.MinValue, short.MaxValue),
                IOSignalMetaDataType.ULONG => (uint.MinValue, uint.MaxValue),
                IOSignalMetaDataType.SLONG => (int.MinValue, int.MaxValue),
                _ => (float.MinValue, float.MaxValue)
            };
            RawMinValue = Math.Max(RawMinValue, low);
            RawMaxValue = Math.Min(RawMaxValue, high);
            if (RawMinValue >= RawMaxValue)
            {
                RawMinValue = low;
                RawMaxValue = high;
            }
        }

        /// <summary>Keeps the fractional digits from 0 to one below all digits.</summary>
        public void CorrectDigitCount()
        {
            FractionalDigits = Math.Max(FractionalDigits, 0);
            AllDigits = Math.Max(AllDigits, FractionalDigits + 1);
        }

        /// <summary>
        /// The physical value of an ECU value. The A2L function gives the ECU value of a physical
        /// one, raw = (a·p² + b·p + c) / (d·p² + e·p + f); the monitor's conversions are linear
        /// (a = d = 0), so p = (f·raw − c) / (b − e·raw).
        /// </summary>
        internal double ToPhysical(double raw)
        {
            return (Coefficients[5] * raw - Coefficients[2]) / (Coefficients[1] - Coefficients[4] * raw);
        }
    }
}
