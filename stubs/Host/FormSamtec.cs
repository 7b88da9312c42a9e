// Stand-in for the host's FormSamtec: the host form that carries the Samtec diagnostic
// interface control (AxSamDiaX) that every facade talks through.
namespace Vallario.ServiceTool.SamtecObject
{
    public class FormSamtec
    {
        public FormSamtec(AxSAMDIAXLib.AxSamDiaX device)
        {
            AxSamDiax = device;
        }

        public AxSAMDIAXLib.AxSamDiaX AxSamDiax { get; }
    }
}
