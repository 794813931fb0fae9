/*
 * Creates or empties the report file when constructed. Each AddRow then appends one CRLF-ended row
 * of three quoted fields, opening the file again for every row.
 */
using System.IO;

namespace PrinoVex.ExportIncl
{
    /// <summary>A new CSV report file of three-field rows.</summary>
    public class CSVWriter
    {
        private readonly string m_strFilePath;

        public CSVWriter(string p_strFilePath)
        {
            m_strFilePath = p_strFilePath;
            File.WriteAllText(m_strFilePath, string.Empty);
        }

        public void AddRow(string p_str1, string p_str2, string p_str3)
        {
            File.AppendAllText(m_strFilePath, Field(p_str1) + "," + Field(p_str2) + "," + Field(p_str3) + "\r\n");
        }

        private static string Field(string p_strValue)
        {
            // Null becomes an empty field and inner quotes are doubled, so a"b is written as
            // "a""b".
            return "\"" + (p_strValue ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
