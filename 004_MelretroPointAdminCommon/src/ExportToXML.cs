using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Saves what a list view shows as an XML file the user names, written as a DataSet: one
    /// element per record with one child element per field.
    /// </summary>
    public static class ExportToXML
    {
        private static readonly Logger Log = Logger.GetLogger("ExportToXML");

        /// <summary>
        /// With bColumnsAsRecords each column after the first is a record: its header is the
        /// record's Name and the first column's texts name its fields (a comparison list has a
        /// column per object compared). Otherwise each row is a record whose fields are named by
        /// the column headers.
        /// </summary>
        public static void CopyListView(ListView lvw, string sDataSetName, bool bColumnsAsRecords, string sRecordName)
        {
            using (Log.InfoCall())
            {
                string sFile = ExportToCSV.AskSaveFileName("XML files (*.xml)|*.xml", "xml");
                if (sFile == null)
                {
                    return;
                }
                List<string[]> rows = ExportToCSV.GetCells(lvw);
                if (bColumnsAsRecords)
                {
                    List<string[]> columns = new List<string[]>();
                    for (int c = 0; c < rows[0].Length; c++)
                    {
                        columns.Add(rows.ConvertAll(row => row[c]).ToArray());
                    }
                    columns[0][0] = "Name";
                    rows = columns;
                }

                DataSet ds = new DataSet(sDataSetName);
                DataTable table = ds.Tables.Add(sRecordName);
                foreach (string sField in rows[0])
                {
                    table.Columns.Add(sField);
                }
                for (int r = 1; r < rows.Count; r++)
                {
                    table.Rows.Add(rows[r]);
                }
                ds.WriteXml(sFile);
                Log.InfoFormat("Exported {0} records to {1}", table.Rows.Count, sFile);
            }
        }
    }
}
