namespace Vallario.ServiceTool.Plugin.CBCU.EditParameters
{
    /// <summary>The value being edited in EditParameter.</summary>
    internal class NewValue
    {
        public object Value { get; set; }
    }
}
