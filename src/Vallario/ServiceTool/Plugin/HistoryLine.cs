using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vallario.ServiceTool.Plugin
{
    /// <summary>
    /// One line of a history file: the fields joined by the separator, with each escape and
    /// separator inside a field preceded by the escape (both are one character).
    /// </summary>
    internal static class HistoryLine
    {
        internal static string Join(IEnumerable<string> fields, string separator, string escape)
        {
            return string.Join(separator, fields.Select(field => (field ?? string.Empty).Replace(escape, escape + escape).Replace(separator, escape + separator)));
        }

        internal static List<string> Split(string line, string separator, string escape)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == escape[0] && i + 1 < line.Length)
                {
                    field.Append(line[++i]);
                }
                else if (line[i] == separator[0])
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(line[i]);
                }
            }

            fields.Add(field.ToString());
            return fields;
        }
    }
}
