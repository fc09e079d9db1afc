/*
 * Asks the user for a target file through a save dialog and writes a DataTable to it as
 * comma-separated text: one header line of column names, then one line per row. Every field passes
 * through ReplaceSpecialChars. The method returns true only when the file was written; a cancelled
 * dialog or any exception gives false.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using ReaderAPI;

namespace RFIDDemo
{
    public class CSVHelper
    {
        public static bool ExportToCsv(DataTable dt)
        {
            bool result = false;
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = "*.csv";
                sfd.AddExtension = true;
                sfd.Filter = "csv files|*.csv";
                sfd.OverwritePrompt = true;
                sfd.CheckPathExists = true;
                sfd.FileName = "";
                // Cancelling leaves result false, so callers cannot tell a cancel from a failure.
                if (sfd.ShowDialog() == DialogResult.OK && sfd.FileName != null)
                {
                    string fileName = sfd.FileName;
                    // The false argument truncates an existing file instead of appending to it.
                    using (StreamWriter myStreamWriter = new StreamWriter(fileName, false, Encoding.Default))
                    {
                        StringBuilder sb = new StringBuilder();

                        foreach (DataColumn col in dt.Columns)
                        {
                            sb.Append(ReplaceSpecialChars(col.ColumnName)).Append(",");
                        }
                        // Every field begins with a quote, so trimming commas only strips the
                        // separator after the last field.
                        myStreamWriter.WriteLine(sb.ToString().Trim(new char[] { ',' }));

                        foreach (DataRow row in dt.Rows)
                        {
                            sb = new StringBuilder();
                            foreach (DataColumn col in dt.Columns)
                            {
                                sb.Append(ReplaceSpecialChars(row[col].ToString())).Append(",");
                            }
                            myStreamWriter.WriteLine(sb.ToString().Trim(new char[] { ',' }));
                        }
                        myStreamWriter.Flush();
                        myStreamWriter.Close();
                    }
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }


        public static string ReplaceSpecialChars(string input)
        {
            if (input == null)
                return "";

            // Embedded quotes are doubled and a tab goes just inside the opening quote; a"b
            // becomes quote, tab, a, two quotes, b, quote.
            input = input.Replace("\"", "\"\"");
            return "\"\t" + input + "\"";
        }
    }
}
