/*
 * Decode reads the text once, character by character, growing the current field in a StringBuilder
 * and the current record in a list; the quoted flag decides whether a comma or line end splits or
 * is kept.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads comma-separated text: records of fields, one record a line. A quoted field may hold
/// commas, line breaks and doubled quotes.
/// </summary>
public static class CSV
{
    public static List<List<string>> Decode(string text)
    {
        List<List<string>> records = new List<List<string>>();
        List<string> record = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                // Inside quotes a doubled quote is one literal quote: "a""b" gives a"b, and i++
                // skips the second one.
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                // A quote opens quoting even in the middle of a field: x"y,z" reads as the one
                // field xy,z.
                quoted = true;
            }
            else if (c == ',')
            {
                record.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                // CR followed by LF counts as one line end, not two.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                record.Add(field.ToString());
                field.Length = 0;
                records.Add(record);
                record = new List<string>();
            }
            else
            {
                field.Append(c);
            }
        }
        // Keeps a last line that has no line break; text that ends in one adds no empty record,
        // and empty text gives an empty list.
        if (field.Length > 0 || record.Count > 0)
        {
            record.Add(field.ToString());
            records.Add(record);
        }
        return records;
    }
}
