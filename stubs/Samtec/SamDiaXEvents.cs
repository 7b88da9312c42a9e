// Stand-in for the event types of the Samtec diagnostic interface control (AxSAMDIAXLib): the
// Progress and StatusMessage events that a file transmission raises.
namespace AxSAMDIAXLib
{
    public delegate void _DSamDiaXEvents_ProgressEventHandler(object sender, _DSamDiaXEvents_ProgressEvent e);

    public delegate void _DSamDiaXEvents_StatusMessageEventHandler(object sender, _DSamDiaXEvents_StatusMessageEvent e);

    /// <summary>lMode bit 2: transmission done; bit 4: transmission stopped.</summary>
    public class _DSamDiaXEvents_ProgressEvent
    {
        public int lMode;

        public _DSamDiaXEvents_ProgressEvent(int lMode)
        {
            this.lMode = lMode;
        }
    }

    /// <summary>lType 1: error.</summary>
    public class _DSamDiaXEvents_StatusMessageEvent
    {
        public int lType;

        public _DSamDiaXEvents_StatusMessageEvent(int lType)
        {
            this.lType = lType;
        }
    }
}
