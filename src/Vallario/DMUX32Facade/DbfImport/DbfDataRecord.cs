/*
 * Holds one row of a DBF table as a list of values tied to the DbfData it came from. Values are
 * read by column name: DbfData.GetColumnIndex turns the name into a position in the list.
 * GetNumber returns stored doubles as they are, parses string values with one fixed culture, and
 * reports every other case as a DbfDataException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vallario.DMUX32Facade.DbfImport
{
  public class DbfDataRecord
  {
    private readonly List<object> items;

    /// <summary>
    /// Built once in the static constructor and shared by all records, so parsing does not depend
    /// on the current thread culture.
    /// </summary>
    private static readonly CultureInfo culture;


    static DbfDataRecord()
    {
      culture = new CultureInfo(StringDecoder.DecodeBase64Unicode("ZQBuAC0AVQBTAA=="));
    }


    public DbfData DbfData { get; private set; }


    public IEnumerable<object> Items => items;


    /// <summary>
    /// Each item is formatted together with its runtime type name, so every item must be non-null
    /// here.
    /// </summary>
    public string[] ItemTexts
    {
      get
      {
        return items
            .Select(item => string.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AIABbAHsAMQB9AF0A"), item, item.GetType().Name))
            .ToArray();
      }
    }


    public DbfDataRecord(DbfData dbfData, IEnumerable<object> items)
    {
      DbfData = dbfData;
      // The sequence is copied into a new list, so later changes to the caller's collection do not
      // reach the record.
      this.items = new List<object>(items);
    }


    public object GetItem(string columnName)
    {
      // The position comes from the shared DbfData, so the items must be in the same order as its
      // columns.
      return items[DbfData.GetColumnIndex(columnName)];
    }


    public double GetNumber(string columnName)
    {
      // In this overload, empty or whitespace-only text throws instead of giving zero.
      return GetNumber(columnName, false);
    }


    public double GetNumber(string columnName, bool emptyIsZero)
    {
      object value = items[DbfData.GetColumnIndex(columnName)];
      if (value is double)
        return (double) value;

      if (!(value is string))
        throw new DbfDataException(StringDecoder.DecodeBase64Unicode("VQBuAGEAYgBsAGUAIAB0AG8AIABjAG8AbgB2AGUAcgB0ACAAdABvACAAYQAgAG4AdQBtAGIAZQByACAAYgBlAGMAYQB1AHMAZQAgAG8AZgAgAGEAbgAgAGkAbgB2AGEAbABpAGQAIABkAGEAdABhACAAdAB5AHAAZQA="));

      // After Trim, text such as "   " counts as empty: it returns 0 when emptyIsZero is true and
      // throws otherwise.
      string text = ((string) value).Trim();
      if (string.IsNullOrEmpty(text))
      {
        if (!emptyIsZero)
          throw new DbfDataException(StringDecoder.DecodeBase64Unicode("VQBuAGEAYgBsAGUAIAB0AG8AIABjAG8AbgB2AGUAcgB0ACAAdABvACAAYQAgAG4AdQBtAGIAZQByACAAYgBlAGMAYQB1AHMAZQAgAG8AZgAgAGEAbgAgAGUAbQBwAHQAeQAgAGYAaQBlAGwAZAA="));
        return 0D;
      }

      try
      {
        // Any parse failure is rethrown as a DbfDataException without the original exception.
        return double.Parse(text, culture.NumberFormat);
      } catch
      {
        throw new DbfDataException(StringDecoder.DecodeBase64Unicode("VQBuAGEAYgBsAGUAIAB0AG8AIABjAG8AbgB2AGUAcgB0ACAAdABvACAAYQAgAG4AdQBtAGIAZQByACAAYgBlAGMAYQB1AHMAZQAgAG8AZgAgAGEAbgAgAGkAbgB2AGEAbABpAGQAIABkAGEAdABhACAAdAB5AHAAZQA="));
      }
    }
  }
}
