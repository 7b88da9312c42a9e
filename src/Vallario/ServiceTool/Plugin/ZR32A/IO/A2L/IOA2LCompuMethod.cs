namespace Vallario.ServiceTool.Plugin.ZR32A.IO.A2L
{
    /// <summary>An A2L COMPU_METHOD as written in the file: its display format's digits, unit and coefficients.</summary>
    public class IOA2LCompuMethod
    {
        public string Name { get; set; }

        public string Unit { get; set; }

        public string AllDigits { get; set; }

        public string FractionalDigits { get; set; }

        /// <summary>The COEFFS a..f, or null if the method has none.</summary>
        public string[] Coefficients { get; set; }

        /// <summary>True for a RAT_FUNC, whose coefficients convert the values.</summary>
        public bool IsRatioFunction { get; set; }
    }
}
