using System.Windows.Input;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    public partial class IOGraphView
    {
        /// <summary>
        /// The graph window: resolutions offered from 10 ms to 100 s per division, its three
        /// commands bound, the toggle buttons showing what they do.
        /// </summary>
        public IOGraphView()
        {
            predefinedResolutions = new double[] { 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(CloseCommand, CloseExecuted));
            CommandBindings.Add(new CommandBinding(MergeToggleCommand, MergeToggleExecuted));
            CommandBindings.Add(new CommandBinding(FreezeToggleCommand, FreezeToggleExecuted));
            MergeButton.Content = StringDecoder.DecodeBase64Unicode("TQBlAHIAZwBlAGQAIABWAGkAZQB3AA==");
            FreezeButton.Content = StringDecoder.DecodeBase64Unicode("RgByAGUAZQB6AGUA");
        }
    }
}
