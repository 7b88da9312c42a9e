/*
 * Checks two steps of the CBCU download code. A2lParser picks the usable parameters out of an A2L
 * file found in a folder. Parameter turns a text NewValue into the bytes to be written. The first
 * test writes its A2L text into a temporary folder that finally removes; the second needs no file.
 */
using System;
using System.IO;
using System.Linq;
using A2lParsing;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Xunit;

namespace Tests.CBCU
{
    public class CBCUParameterTests
    {
        /// <summary>
        /// Five entries are declared, but the test expects three. NO_LEVEL is referenced by no
        /// group and ODD_TYPE has type RL_STRUCT, so both are dropped. The remaining three keep
        /// their declaration order, although RUN_HOURS sits in a different group.
        /// </summary>
        private const string A2l = @"
/begin PROJECT CBCU """"
/begin MODULE EEPROM """"
  /begin CHARACTERISTIC SPD_LIM ""Speed limit"" VALUE 0xE0010 DWORD 0 NO_COMPU_METHOD 0 250
  /end CHARACTERISTIC
  /begin CHARACTERISTIC AXLE_LOADS ""Axle loads"" VAL_BLK 0xE0020 REAL 0 NO_COMPU_METHOD 0 100000
    NUMBER 3
  /end CHARACTERISTIC
  /begin MEASUREMENT RUN_HOURS ""Running hours"" UWORD NO_COMPU_METHOD 0 0 0 65535
    ECU_ADDRESS 0xE0100
  /end MEASUREMENT
  /begin CHARACTERISTIC NO_LEVEL ""Not grouped"" VALUE 0xE0030 BYTE 0 NO_COMPU_METHOD 0 255
  /end CHARACTERISTIC
  /begin CHARACTERISTIC ODD_TYPE ""Unknown type"" VALUE 0xE0040 RL_STRUCT 0 NO_COMPU_METHOD 0 1
  /end CHARACTERISTIC
  /begin GROUP Level2 ""Workshop""
    /begin REF_CHARACTERISTIC SPD_LIM AXLE_LOADS ODD_TYPE /end REF_CHARACTERISTIC
  /end GROUP
  /begin GROUP Level5 ""Factory""
    /begin REF_MEASUREMENT RUN_HOURS /end REF_MEASUREMENT
  /end GROUP
/end MODULE
/end PROJECT";

        // The parameters of the unpacked ASAM archive: characteristics and measurements listed in
        // an access level group, of a type CBCU can show; the others are left out.
        [Fact]
        public void A2lFileGivesTheGroupedParametersOfKnownTypes()
        {
            // A GUID suffix gives each run its own folder, so runs in parallel or left-over
            // folders never share the A2L file.
            string folder = Path.Combine(Path.GetTempPath(), "CbcuAsam" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "cbcu.a2l"), A2l);
                var parameters = new A2lParser(folder, false).GetParameters();

                Assert.Equal(new[] { "SPD_LIM", "AXLE_LOADS", "RUN_HOURS" }, parameters.Select(p => p.Identifier).ToArray());
                Parameter speed = parameters[0], loads = parameters[1], hours = parameters[2];
                // SPD_LIM is a DWORD VALUE, so it is expected as a 4-byte scalar at its A2L
                // address. Its access level comes from the Level2 group that references it.
                Assert.Equal(("Speed limit", 0xE0010u, ParameterTypeEnum.DWORD, AccessLevelEnum.Level2, false, 4), (speed.Name, speed.Address, speed.ParameterType, speed.AccessLevel, speed.IsArray, speed.NumBytes));
                // AXLE_LOADS is a VAL_BLK with NUMBER 3, so it is expected as an array of three
                // REAL values. As a characteristic it is not a variable.
                Assert.Equal((true, 3, ParameterTypeEnum.REAL, false), (loads.IsArray, loads.ArraySize, loads.ParameterType, loads.IsVariable));
                // RUN_HOURS is a measurement, so its address comes from ECU_ADDRESS and its UWORD
                // type maps to UINT. Only this measurement is expected with IsVariable set.
                Assert.Equal((0xE0100u, ParameterTypeEnum.UINT, AccessLevelEnum.Level5, true), (hours.Address, hours.ParameterType, hours.AccessLevel, hours.IsVariable));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The bytes written for a new value: each array value little-endian, the block reversed
        // (reading the EEPROM back reverses it again).
        [Fact]
        public void NewValueBecomesTheReversedLittleEndianBlock()
        {
            Parameter offsets = new Parameter { ParameterType = ParameterTypeEnum.INT, NewValue = "-2 300" };
            Parameter factor = new Parameter { ParameterType = ParameterTypeEnum.REAL, NewValue = "1.5" };

            // Worked trace: -2 as a 2-byte INT is FE FF little-endian, and 300 (0x012C) is 2C 01.
            // The block FE FF 2C 01 reversed gives 01 2C FF FE.
            Assert.Equal(new byte[] { 0x01, 0x2C, 0xFF, 0xFE }, offsets.ByteStream);
            // 1.5 as an IEEE single is 0x3FC00000, which is 00 00 C0 3F little-endian. Reversing
            // that block gives 3F C0 00 00.
            Assert.Equal(new byte[] { 0x3F, 0xC0, 0x00, 0x00 }, factor.ByteStream);
        }
    }
}
