/*
 * Builds one text from two DBF tables, a device table and a parameter table. Device records are
 * grouped by an id from 1 to 3, and each record is written with its type code and two more
 * numbers. Parameter records are grouped by an id from 1 to 17, with special rules for ids 1, 4
 * and 13. All device groups are joined into one run, and each parameter group then becomes its own
 * segment. Groups are not sorted by id.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Vallario.DMUX32Facade.DbfImport
{
  public static class DbfParConverter
  {
    /// <summary>
    /// Indexed by device id minus one, so ids 1, 2 and 3 map to 23, 230 and 43.
    /// </summary>
    private static readonly int[] DeviceTypeCodes;


    static DbfParConverter()
    {
      DeviceTypeCodes = new[] {23, 230, 43};
    }


    /// <summary>
    /// Returns null if either file is missing. Both files are checked before either one is loaded.
    /// </summary>
    public static string Convert(string parArtDbfFilePath, string parameterDbfFilePath)
    {
      var parArtFile = new FileInfo(parArtDbfFilePath);
      var parameterFile = new FileInfo(parameterDbfFilePath);
      if (!parArtFile.Exists || !parameterFile.Exists)
        return null;

      var deviceData = new DbfData();
      var paramData = new DbfData();
      deviceData.Load(parArtFile.FullName);
      paramData.Load(parameterFile.FullName);
      return Convert(deviceData, paramData);
    }


    public static string Convert(DbfData deviceData, DbfData paramData)
    {
      // A list is created the first time an id appears, so each group keeps its records in table
      // order.
      var deviceLines = new Dictionary<int, List<string>>();
      var paramLines = new Dictionary<int, List<string>>();

      foreach (DbfDataRecord record in deviceData.Records)
      {
        // The cast truncates toward zero, so 2.9 becomes 2 before the range check that guards the
        // array index.
        int deviceId = (int) record.GetNumber(StringDecoder.DecodeBase64Unicode("SQBEAF8ARwBFAFIAQQBFAFQA"));
        if (deviceId < 1 || deviceId > 3)
          throw new DbfDataException(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByACAAcABhAHIAcwBpAG4AZwAgACcAUABBAFIAQQBfAEEAUgBUACcAIABkAEIAYQBzAGUAIABJAFYAIABkAGEAdABhADoAIABEAGUAdgBpAGMAZQAgAEkARAAgAG8AdQB0ACAAbwBmACAAcgBhAG4AZwBlAC4A"));

        if (!deviceLines.ContainsKey(deviceId))
          deviceLines[deviceId] = new List<string>();

        deviceLines[deviceId].Add(string.Format(StringDecoder.DecodeBase64Unicode("ewAwADoAWAAyAH0AIAB7ADEAOgBYADIAfQAgAHsAMgA6AFgAMgB9AA=="),
            DeviceTypeCodes[deviceId - 1],
            (int) record.GetNumber(StringDecoder.DecodeBase64Unicode("TgBVAE0ATQBFAFIA")),
            (int) record.GetNumber(StringDecoder.DecodeBase64Unicode("RwBSAE8ARQBTAFMARQA="))));
      }

      // These values carry over across all parameter records. Id-4 records with an offset other
      // than 1 must come before the offset-1 record that writes them out, and offsetText stays
      // empty until then.
      long offsetBits = 0L;
      string offsetText = string.Empty;
      foreach (DbfDataRecord record in paramData.Records)
      {
        int paramId = (int) record.GetNumber(StringDecoder.DecodeBase64Unicode("SQBEAF8AUABBAFIAQQBBAFIAVAA="));
        if (paramId < 1 || paramId > 17)
          throw new DbfDataException(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByACAAcABhAHIAcwBpAG4AZwAgACcAUABBAFIAQQBNAEUAVABFACcAIABkAEIAYQBzAGUAIABJAFYAIABkAGEAdABhADoAIABQAGEAcgBhAG0AZQB0AGUAcgAgAEkARAAgAG8AdQB0ACAAbwBmACAAcgBhAG4AZwBlAC4A"));

        if (!paramLines.ContainsKey(paramId))
        {
          paramLines[paramId] = new List<string>();
          // Group 13 starts with a fixed entry and gets the same entry again after the loop, so
          // its values sit between the two.
          if (paramId == 13)
            paramLines[paramId].Add(StringDecoder.DecodeBase64Unicode("MAAwACAAMAAwACAAMAAwAA=="));
        }

        int value = (int) record.GetNumber(StringDecoder.DecodeBase64Unicode("VwBFAFIAVAA="));
        if (paramId == 1)
        {
          // The value is split into its low byte and the byte above it. For example, 4660 gives 52
          // and 18.
          paramLines[paramId].Add(string.Format(StringDecoder.DecodeBase64Unicode("ewAwADoAWAAyAH0AIAB7ADEAOgBYADIAfQA="),
              value & 255, value >> 8 & 255));
        }
        else if (paramId == 4)
        {
          double offset = record.GetNumber(StringDecoder.DecodeBase64Unicode("TwBGAEYAUwBFAFQA"));
          // Only an offset of exactly 1 writes an entry. Other offsets shift the value left by
          // offset times ten bits, so an offset of 0.5 shifts by 5. An id-4 group that never
          // reaches offset 1 stays empty but still gives an empty segment.
          if (offset == 1D)
          {
            paramLines[paramId].Add(string.Format(StringDecoder.DecodeBase64Unicode("ewAwADoAWAAyAH0AIAB7ADEAOgBYADIAfQA="),
                offsetText, value));
          }
          else
          {
            offsetBits |= (long) value << (int) (offset * 10D);
            offsetText = string.Format(StringDecoder.DecodeBase64Unicode("ewAwADoAWAAyAH0A"), offsetBits);
          }
        }
        else
        {
          // Every other id adds its value alone to the group.
          paramLines[paramId].Add(string.Format(StringDecoder.DecodeBase64Unicode("ewAwADoAWAAyAH0A"), value));
        }
      }

      if (paramLines.ContainsKey(13))
        paramLines[13].Add(StringDecoder.DecodeBase64Unicode("MAAwACAAMAAwACAAMAAwAA=="));

      // Device groups use the same separator as the entries inside them. Parameter groups use a
      // separate segment separator.
      string deviceText = string.Join(StringDecoder.DecodeBase64Unicode("IAA="),
          deviceLines.Select(pair => string.Join(StringDecoder.DecodeBase64Unicode("IAA="), pair.Value.ToArray())).ToArray());
      string paramText = string.Join(StringDecoder.DecodeBase64Unicode("DQAKAA=="),
          paramLines.Select(pair => string.Join(StringDecoder.DecodeBase64Unicode("IAA="), pair.Value.ToArray())).ToArray());
      // That segment separator also goes between the two parts and ends the result.
      return string.Concat(deviceText, StringDecoder.DecodeBase64Unicode("DQAKAA=="), paramText, StringDecoder.DecodeBase64Unicode("DQAKAA=="));
    }
  }
}
