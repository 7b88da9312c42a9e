namespace Vallario.ZR32AFacade
{
  using System.Linq;
  using Vallario.KWP2000;
  using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
  using Vallario.ServiceTool.SamtecObject;

  public partial class ZR32AFacade
  {
    public ZR32AFacade(FormSamtec samtecForm)
    {
      _samtecForm = samtecForm;
      _KWP2000Protocol = new KWP2000Protocol(samtecForm.AxSamDiax);
      _ecuInfoCallResult = new EcuInfoCallResult();

      // The DTC upload buffer (the code holds no address): 512 compressed records, after the platform area.
      _DiagnosticUploadBufferInfos = new[] { new DiagnosticUploadBufferInfo(0x8F0000, 0x600, DTCDataType.CompressedWithEnvData) };

      // Selectors of routine 0xFC: customer number, PLC start/stop and the two EEPROM transfers
      // (checksum, finish) as on the CBCU; the clear takes the next one.
      _customerIdRoutine = 0x20;
      _programmingModeRoutine = 0x01;
      _checksumRoutine = 0x02;
      _finishRoutine = 0x03;
      _clearDiagnosticsRoutine = 0x04;
    }

    // Every DTC record of the upload buffer as "SPN FMI", first occurrences included.
    private string[] ReadDiagnosticsData()
    {
      DiagnosticUploader diagnosticUploader = new DiagnosticUploader(_KWP2000Protocol);
      return diagnosticUploader.GetDTCs(_DiagnosticUploadBufferInfos, false).Select(dtc => dtc.SuspectParameterNumber + " " + dtc.FailureModeIdentifier).ToArray();
    }
  }
}
