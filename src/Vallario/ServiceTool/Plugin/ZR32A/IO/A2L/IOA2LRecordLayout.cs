namespace Vallario.ServiceTool.Plugin.ZR32A.IO.A2L
{
    /// <summary>An A2L RECORD_LAYOUT: its label and the data type of its values.</summary>
    public class IOA2LRecordLayout
    {
        public string Label { get; set; }

        public string Value { get; set; }
    }
}
