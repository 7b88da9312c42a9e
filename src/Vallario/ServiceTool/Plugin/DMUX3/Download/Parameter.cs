namespace Vallario.ServiceTool.Plugin.DMUX3.Download
{
    /// <summary>A parameter of the ECU's A2L description, as ParameterParser reads it.</summary>
    internal class Parameter
    {
        public string Name { get; set; }
        public string Identifier { get; set; }
        public ParameterTypeEnum ParameterType { get; set; }
        public AccessLevelEnum AccessLevel { get; set; }
        public bool IsArray { get; set; }
        public uint Address { get; set; }
        public int ArraySize { get; set; }
    }
}
