/*
 * Numeric failure codes for facade operations, numbered 1 to 0xB.
 */
namespace Vallario.ZR32AFacade
{
    public class ErrorCodeList
    {
        /// <summary>
        /// These are declared as long to match FacadeException.ErrorCode. Its constructors take a
        /// uint, so a constant must be cast before it is passed.
        /// </summary>
        public const long ZR32A_NOT_CONNECTED = 0x1;
        public const long SECURITY_ACCESS_CALCULATION_FAILED = 0x2;
        public const long READ_DIAGNOSTICS_FAILED = 0x3;
        public const long CLEAR_DIAGNOSTICS_FAILED = 0x4;
        public const long READ_EEPROM_FAILED = 0x5;
        public const long WRITE_EEPROM_FAILED = 0x6;
        public const long DOWNLOAD_PROGRAM_FAILED = 0x07;
        public const long READ_ODOVALUE_FAILED = 0x08;
        public const long SET_ODOVALUE_FAILED = 0x09;
        public const long READ_ECU_INFO_FAILED = 0xA;
        public const long WRITE_ECU_INFO_FAILED = 0xB;
       
    }
}
