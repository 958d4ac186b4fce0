using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Puts what a list view shows on the clipboard as plain text: a header line, the column
    /// headers, then a line per row, each column padded to its width in characters.
    /// </summary>
    public static class ExportToClipboard
    {
        private static readonly Logger Log = Logger.GetLogger("ExportToClipboard");

        /// <param name="bSelectedOnly">only the selected rows, else all</param>
        public static void CopyListView(string sHeader, ListView lvw, int[] columnWidths, bool bSelectedOnly)
        {
            using (Log.InfoCall())
            {
                StringBuilder sb = new StringBuilder(sHeader).Append("\r\n\r\n");
                List<string[]> rows = ExportToCSV.GetCells(lvw);
                for (int r = 0; r < rows.Count; r++)
                {
                    // rows[0] holds the headers, rows[r] the row lvw.Items[r - 1]
                    if (r > 0 && bSelectedOnly && !lvw.Items[r - 1].Selected)
                    {
                        continue;
                    }
                    for (int c = 0; c < rows[r].Length; c++)
                    {
                        sb.Append(rows[r][c].PadRight((c < columnWidths.Length) ? columnWidths[c] : 0)).Append(' ');
                    }
                    sb.Append("\r\n");
                }
                Clipboard.SetText(sb.ToString());
            }
        }
    }
}
