/*
 * Writes EEPROM data to a CBCU unit and reads it back. Initialize adds steps in this order: begin,
 * a check against ECUSN and SSPLCSVN, the write, an ECU reset, a second begin, then fetching
 * EEPROM data and ECU info, and end.
 */
using System.Linq;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.Common.Helpers;
using Vallario.ServiceTool.Plugin.Common.Operations;
using Vallario.ServiceTool.SamtecObject.BusinessObjectComposition;
using Vallario.ServiceTool.SamtecObject.BusinessObjectComposition.CBCU;

namespace Vallario.ServiceTool.Plugin.CBCU.Facade.Operations
{
	public class WriteEepromCBCUOperation : TopCBCUOperation
	{
		public string ECUSN
		{
			get;
			private set;
		}

		public string SSPLCSVN
		{
			get;
			private set;
		}

		public EEPROMDataInfo[] WriteDataInfos
		{
			get;
			private set;
		}

		public EEPROMDataInfo[] ReadDataInfos
		{
			get;
			private set;
		}

		/// <summary>
		/// Takes EcuInfo from the first FetchEcuInfoCBCUOperation step, or the default value if no
		/// such step exists.
		/// </summary>
		public EcuInfoCallResult ECUInfo => Steps.OfType<FetchEcuInfoCBCUOperation>().Select((FetchEcuInfoCBCUOperation b) => b.EcuInfo).FirstOrDefault();

		public override string Name => GetOperationName(StringDecoder.DecodeBase64Unicode(""));

		protected override void Initialize()
		{
			base.Initialize();
			AddStep(new BeginCBCUOperation(this, 0.1f, 131, 1, 5));
			AddStep(new CheckEcuInfoCBCUOperation(this, 0.1f, ECUSN, SSPLCSVN));
			AddStep(new UpdateEepromDataCBCUOperation(this, 0.3f, WriteDataInfos));
			AddStep(new PerformECUResetCBCUOperation(this, 0f));
			// Repeats the first begin step's arguments after the reset, so the read-back follows a
			// fresh begin.
			AddStep(new BeginCBCUOperation(this, 0.1f, 131, 1, 5));
			AddStep(new FetchEepromDataCBCUOperation(this, 0.2f, ReadDataInfos));
			AddStep(new FetchEcuInfoCBCUOperation(this, 0.2f));
			AddStep(new EndCBCUOperation(this, 0.1f));
		}
	}
}
