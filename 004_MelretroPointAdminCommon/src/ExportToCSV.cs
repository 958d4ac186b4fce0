using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Saves what a list view shows as a CSV file the user names: a line of column headers, then
    /// a line per row.
    /// </summary>
    public static class ExportToCSV
    {
        private static readonly Logger Log = Logger.GetLogger("ExportToCSV");

        public static void CopyListView(ListView lvw)
        {
            using (Log.InfoCall())
            {
                string sFile = AskSaveFileName("CSV files (*.csv)|*.csv", "csv");
                if (sFile == null)
                {
                    return;
                }
                StringBuilder sb = new StringBuilder();
                foreach (string[] cells in GetCells(lvw))
                {
                    for (int c = 0; c < cells.Length; c++)
                    {
                        string sCell = cells[c];
                        if (sCell.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                        {
                            sCell = "\"" + sCell.Replace("\"", "\"\"") + "\"";
                        }
                        sb.Append((c > 0) ? "," : string.Empty).Append(sCell);
                    }
                    sb.Append("\r\n");
                }
                File.WriteAllText(sFile, sb.ToString(), Encoding.UTF8);
                Log.InfoFormat("Exported {0} rows to {1}", lvw.Items.Count, sFile);
            }
        }

        /// <summary>
        /// The column headers, then each row's cells; a row with fewer sub-items is padded with "".
        /// </summary>
        internal static List<string[]> GetCells(ListView lvw)
        {
            List<string[]> rows = new List<string[]>();
            string[] headers = new string[lvw.Columns.Count];
            for (int c = 0; c < headers.Length; c++)
            {
                headers[c] = lvw.Columns[c].Text;
            }
            rows.Add(headers);
            foreach (ListViewItem item in lvw.Items)
            {
                string[] cells = new string[headers.Length];
                for (int c = 0; c < cells.Length; c++)
                {
                    cells[c] = (c < item.SubItems.Count) ? item.SubItems[c].Text : string.Empty;
                }
                rows.Add(cells);
            }
            return rows;
        }

        /// <summary>
        /// Asks where to save; null when the user cancels.
        /// </summary>
        internal static string AskSaveFileName(string sFilter, string sExtension)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = sFilter;
                dlg.DefaultExt = sExtension;
                dlg.AddExtension = true;
                return (dlg.ShowDialog() == DialogResult.OK) ? dlg.FileName : null;
            }
        }
    }
}
