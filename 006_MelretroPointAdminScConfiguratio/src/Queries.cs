/*
 * Stores and reads snapshots of site collection properties in a SQL Server Compact database
 * through the Connection field, which callers must assign before any call. Saving walks down a
 * fixed chain: a Farms row is found by GUID or inserted, then a SiteCollections row, then a
 * Snapshots row keyed by site collection and time, then one SnapshotNameValues row per property.
 * Each generated ID is read back by selecting the row again after its insert. Loading runs the
 * other way: nested readers fill a TreeView with farms, site collections and snapshots, and
 * GetSnapshots rebuilds one Snapshot from joined rows. Each method wraps its database work in
 * try/catch and logs the error instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using Melretro.SharePoint.Shared;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.SqlAdminToolset.Core;

namespace Melretro.PointAdmin.ScConfiguration
{
    /// <summary>
    /// Its only instance state is the Connection; logging goes through one static logger that all
    /// instances share.
    /// </summary>
    public class Queries
    {
        /// <summary>
        /// Every command in this class is built on this connection. None of these methods opens it,
        /// checks it or disposes it.
        /// </summary>
        public SqlCeConnection Connection;
        protected static readonly Logger Log = Logger.GetLogger("Queries");

        /// <summary>
        /// Returns the FarmID for a farm GUID. If the GUID is missing it inserts the farm; if the
        /// stored title differs it updates that title. Example: an unknown GUID with the title
        /// "Farm A" is inserted, selected again, and its new FarmID is returned. A later call with
        /// the same GUID and the title "Farm B" returns that same ID and rewrites the title.
        /// </summary>
        public int GetFarmReference(string sFarmGUID, string sTitle)
        {
            using(Log.InfoCall())
            {
            // Stays 0 unless a row is found or inserted. Callers treat any value <= 0 as failure.
            int nFarmID = 0;

            try
            {
                IDbCommand cmd = new SqlCeCommand("SELECT FarmID,FarmTitle,FarmGUID FROM Farms WHERE FarmGUID = @FarmGUID", Connection);
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmGUID", DbType.String, sFarmGUID));
                IDataReader reader = MelretroSqlCeSupport.ExecuteReader(cmd);

                // No row matches this GUID, so the farm is inserted. The insert reports only a row
                // count, so the row is then selected again to learn the FarmID the database
                // assigned.
                if (reader.Read() == false)
                {
                    // INSERT 
                    reader.Close();
                    cmd = new SqlCeCommand("INSERT INTO Farms (FarmGUID,FarmTitle) VALUES (@FarmGUID,@FarmTitle)", Connection);
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmGUID", DbType.String, sFarmGUID));
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmTitle", DbType.String, sTitle));
                    int nRowsAffected = 0;
                    // The ID is read only when the insert reports success; otherwise nFarmID stays
                    // 0.
                    if (MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected))
                    {
                        cmd = new SqlCeCommand("SELECT * FROM Farms WHERE FarmGUID = @FarmGUID", Connection);
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmGUID", DbType.String, sFarmGUID));
                        reader = MelretroSqlCeSupport.ExecuteReader(cmd);
                        reader.Read();
                        nFarmID = reader.GetInt32(reader.GetOrdinal("FarmID"));
                        reader.Close();
                    }
                }
                else
                {
                    string sTitleFromDb = reader.GetString(reader.GetOrdinal("FarmTitle"));
                    nFarmID = reader.GetInt32(reader.GetOrdinal("FarmID"));
                    reader.Close();
                    Log.InfoFormat("Farm ID is {0} for {1} - {2} - {3}", nFarmID, sFarmGUID, sTitle, sTitleFromDb);
                    // An empty title never overwrites the stored one. Example: stored "Old" with
                    // "" passed runs no update, while stored "Old" with "New" passed runs the
                    // UPDATE.
                    if (sTitle.Length > 0 && sTitleFromDb != sTitle)
                    {
                        Log.Info("Updating farm title to latest");
                        cmd = new SqlCeCommand("UPDATE Farms SET FarmTitle = @FarmTitle WHERE FarmGUID = @FarmGUID", Connection);
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmGUID", DbType.String, sFarmGUID));
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmTitle", DbType.String, sTitle));
                        int nRowsAffected = 0;
                        // The update's result is ignored, and the already-read ID is returned
                        // either way.
                        MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and swallowed. nFarmID keeps any value already assigned, so
                // an exception during the title update still returns the found ID.
                Log.ErrorFormat("Exception occurred GetFarmReference: {0}", ex);
            }
            Log.InfoFormat("The Farm ID is {0} - {1}  - {2}", nFarmID, sFarmGUID, sTitle);
            return nFarmID;
        }
        }

        /// <summary>
        /// Uses the same find-or-insert pattern for a site collection keyed by its GUID. Its farm
        /// is resolved first so that a new row can carry the FarmID. Returns 0 when the farm lookup
        /// gives no ID or an error occurs.
        /// </summary>
        public int GetSiteCollectionReference(string sSiteCollGUID, string sTitle, string sUrl, string sFarmGuid, string sFarmTitle)
        {
            using(Log.InfoCall())
            {
            int nSiteId = 0;

            try
            {
                // This call also creates or refreshes the farm row as a side effect, so saving a
                // site collection keeps its farm's title current.
                int nFarmId = GetFarmReference(sFarmGuid,sFarmTitle);

                // A farm ID of 0 ends the call before SiteCollections is queried at all.
                if (nFarmId <= 0)
                    return 0;

                IDbCommand cmd = new SqlCeCommand("SELECT * FROM SiteCollections WHERE SiteCollGUID = @SiteCollGUID", Connection);
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollGUID", DbType.String, sSiteCollGUID));
                IDataReader reader = MelretroSqlCeSupport.ExecuteReader(cmd);

                if (reader.Read() == false)
                {
                    // INSERT 
                    reader.Close();
                    // FarmID is written only here on insert. The update branch below never changes
                    // the farm of an existing site collection.
                    cmd = new SqlCeCommand("INSERT INTO SiteCollections (SiteCollGUID,FarmID,Title,Url) VALUES (@SiteCollGUID,@FarmID,@Title,@Url)", Connection);
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollGUID", DbType.String, sSiteCollGUID));
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmID", DbType.Int32, nFarmId));
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Title", DbType.String, sTitle));
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Url", DbType.String, sUrl));
                    int nRowsAffected = 0;
                    if (MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected))
                    {
                        cmd = new SqlCeCommand("SELECT * FROM SiteCollections WHERE SiteCollGUID = @SiteCollGUID", Connection);
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollGUID", DbType.String, sSiteCollGUID));
                        reader = MelretroSqlCeSupport.ExecuteReader(cmd);
                        reader.Read();
                        nSiteId = reader.GetInt32(reader.GetOrdinal("SiteCollID"));
                        reader.Close();
                    }
                }
                else
                {
                    string sTitleFromDb = reader.GetString(reader.GetOrdinal("Title"));
                    string sUrlFromDb = reader.GetString(reader.GetOrdinal("Url"));
                    nSiteId = reader.GetInt32(reader.GetOrdinal("SiteCollID"));
                    reader.Close();
                    Log.InfoFormat("Site Coll ID is {0} for {1} - {2} - {3}", nSiteId, sSiteCollGUID, sTitle, sTitleFromDb);
                    // Unlike the farm title, an empty title or URL here does replace the stored
                    // value. A difference in either field rewrites both of them.
                    if (sTitle != sTitleFromDb || sUrlFromDb != sUrl)
                    {
                        Log.Info("Updating site collection info to latest");
                        cmd = new SqlCeCommand("UPDATE SiteCollections SET Title = @Title, Url = @Url WHERE SiteCollGUID = @SiteCollGUID", Connection);
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollGUID", DbType.String, sSiteCollGUID));
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Title", DbType.String, sTitle));
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Url", DbType.String, sUrl));
                        int nRowsAffected = 0;
                        MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred GetFarmReference: {0}", ex);
            }
            Log.InfoFormat("The Farm ID is {0} - {1}  - {2}", nSiteId, sSiteCollGUID, sTitle);
            return nSiteId;
        }
        }

        /// <summary>
        /// Saves a snapshot at most once. It resolves the site collection from the snapshot's
        /// context node and returns early if that snapshot's site collection and time are already
        /// stored. Otherwise it inserts the Snapshots row and then one SnapshotNameValues row for
        /// each property that is not errored.
        /// </summary>
        public void SaveSnapshot(Snapshot snapIn)
        {
            using(Log.InfoCall())
            {
            int nSiteCollId = 0;

            // The as-cast yields null if Context is not a TreeNodeSpObject. The property reads in
            // the try then throw, the error is logged, and nothing is saved.
            TreeNodeSpObject  siteCollNode = snapIn.Context as TreeNodeSpObject ;

            try
            {
                nSiteCollId = GetSiteCollectionReference(siteCollNode.SpGuid, siteCollNode.Text, siteCollNode.URL, siteCollNode.ParentFarm.SpGuid, siteCollNode.ParentFarm.Text);

                if (nSiteCollId <= 0)
                    return;

                // The pair (SiteCollID, SnapshotDate) serves as the duplicate test, so saving the
                // same snapshot again changes nothing.
                IDbCommand cmd = new SqlCeCommand("SELECT * FROM Snapshots WHERE SiteCollID = @SiteCollID AND SnapshotDate = @SSDate", Connection);
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollID", DbType.Int32, nSiteCollId));
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SSDate", DbType.DateTime, snapIn.SnapshotTime));
                IDataReader reader = MelretroSqlCeSupport.ExecuteReader(cmd);

                if (reader.Read() == true)
                {
                    reader.Close();
                    Log.Info("Snapshot already saved to database, not doing anything");
                    return;
                }
                reader.Close();

                // INSERT 
                cmd = new SqlCeCommand("INSERT INTO Snapshots (SiteCollID,SnapshotDate) VALUES (@SiteCollID,@SnapDate)", Connection);
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollID", DbType.Int32, nSiteCollId));
                cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SnapDate", DbType.DateTime, snapIn.SnapshotTime));
                int nRowsAffected = 0;
                if (MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected))
                {
                    // The row is selected again by the same pair to get the SnapshotID that the
                    // database generated.
                    cmd = new SqlCeCommand("SELECT * FROM Snapshots WHERE SiteCollID = @SiteCollID AND SnapshotDate = @SnapDate", Connection);
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollID", DbType.String, nSiteCollId));
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SnapDate", DbType.DateTime, snapIn.SnapshotTime));
                    reader = MelretroSqlCeSupport.ExecuteReader(cmd);
                    reader.Read();
                    int nSnapshotID = reader.GetInt32(reader.GetOrdinal("SnapshotID"));
                    if (nSnapshotID >= 0)
                    {
                        // now the actual snapshotted properties 
                        reader.Close();
                        // GetDbType reassigns this for every property; String is only its starting
                        // value.
                        DbType SSDbType = DbType.String;

                        foreach (CompareProperty cp in snapIn.Properties.Values)
                        {
                            // No row is written for an errored property; the loop just logs its
                            // key name and moves on.
                            if (cp.PropValue is Melretro.SharePoint.Shared.ErroredProperty)
                            {
                                Melretro.SharePoint.Shared.ErroredProperty errProp = cp.PropValue as Melretro.SharePoint.Shared.ErroredProperty;
                                Log.InfoFormat("Not storing snapshot value for errored property {0}", errProp.KeyName);
                                continue;
                            }

                            string sValueColumnName = string.Empty;
                            // Chooses both the parameter type and the column that receives the
                            // value. The column name goes into the SQL text because a column name
                            // cannot be passed as a parameter. For PROPTYPE_LONG, for example, the
                            // statement inserts into (SnapshotID,SSPropname,SSLong,SSType).
                            GetDbType(cp.PropType, out SSDbType, out sValueColumnName);
                            cmd = new SqlCeCommand(String.Format("INSERT INTO SnapshotNameValues (SnapshotID,SSPropname,{0},SSType) VALUES (@SnapshotID,@SSPropname,@SSValue,@SSType)", sValueColumnName), Connection);
                            cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SnapshotID", DbType.Int32, nSnapshotID));
                            cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SSPropname", DbType.String, cp.PropInternalName));
                            cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SSValue", SSDbType, GetStringForValue(SSDbType, cp)));
                            // The numeric type code is stored with each value so that
                            // GetSnapshotValue can tell which column to read back.
                            cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SSType", DbType.Int32, (int)cp.PropType));
                            Log.InfoFormat("About to update property {0}", cp.PropInternalName);
                            // A false result for one property does not stop the loop; the
                            // remaining properties are still inserted.
                            MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRowsAffected);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred SaveSnapshot: {0}", ex);
            }
        }
        }

        /// <summary>
        /// Returns the property value as text for the chosen column type. PropValue.ToString()
        /// normally wins. The defaults, "0" for integer types and "False" for Boolean, survive only
        /// when ToString throws, for example when PropValue is null. Other types then fall back to
        /// an empty string.
        /// </summary>
        private object GetStringForValue(DbType dbType, CompareProperty cp)
        {
            string sOut = String.Empty;
            if (dbType == DbType.Int64 || dbType == DbType.Int32)
                sOut = "0";

            if (dbType == DbType.Boolean)
                sOut = false.ToString();

            using(Log.InfoCall() )
            {
            try
            {
                sOut = cp.PropValue.ToString() ;
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred: {0}", ex);
            }
            }

            return sOut;
        }

        /// <summary>
        /// Maps a property type to a DbType and a value column. Boolean, long and date each get
        /// their own pair. PROPTYPE_STRING keeps DbType.String and gets SSString, and a type
        /// matched by none of these keeps DbType.String with an empty column name.
        /// </summary>
        private void GetDbType(EnumPropType enumPropType,out DbType dtOut,out string sValueColumnNameOut)
        {
            dtOut = DbType.String;
            sValueColumnNameOut = string.Empty;

            switch( enumPropType )
            {
                 case EnumPropType.PROPTYPE_BOOLEAN :
                    dtOut = DbType.Boolean;
                    sValueColumnNameOut = "SSBool";
                     break;
                 case EnumPropType.PROPTYPE_LONG:
                    dtOut = DbType.Int64;
                    sValueColumnNameOut = "SSLong";
                    break;
                case EnumPropType.PROPTYPE_DATE :
                    dtOut = DbType.DateTime;
                    sValueColumnNameOut = "SSDate";
                    break;
             }

            if( enumPropType == EnumPropType.PROPTYPE_STRING )
                sValueColumnNameOut = "SSString";
        }
        /// <summary>
        /// Rebuilds the tree with one root node for each Farms row. Each root is filled with its
        /// site collections and their snapshots, then expanded.
        /// </summary>
        public void PopulateSnapshotTree(TreeView tvw)
        {
            using(Log.InfoCall())
            {
            try
            {
                // Clearing first means a repeated call replaces the tree rather than appending to
                // it.
                tvw.Nodes.Clear();
                IDbCommand cmd = new SqlCeCommand("SELECT * FROM Farms", Connection);
                IDataReader reader = MelretroSqlCeSupport.ExecuteReader(cmd);

                while (reader.Read())
                {
                    TreeNodeSpObject node = new TreeNodeSpObject();
                    node.SpObjectType = SpObjectTypesEnum.Farm;
                    node.Text = reader.GetString(reader.GetOrdinal("FarmTitle"));
                    node.SpGuid = reader.GetString(reader.GetOrdinal("FarmGUID"));
                    tvw.Nodes.Add(node);
                    GuiHelpers.HideTreeCheckbox(node);
                    // The farms reader stays on its current row while the nested queries run, and
                    // PopulateSiteCollections reads FarmID from that row.
                    PopulateSiteCollections(reader, node);
                    node.Expand();
                }
            }
            catch (System.Exception ex)
            {
                // An exception ends the farm loop, and any nodes added before it stay in the tree.
                Log.ErrorFormat("Exception occurred PopulateSnapshotTree: {0}", ex);
            }
        }
        }
        /// <summary>
        /// Adds a child node for each site collection of the farm at the reader's current row. Each
        /// node shows the URL as its tooltip and holds the SiteCollID as a boxed int in Tag. It
        /// then fills each node's snapshots.
        /// </summary>
        private void PopulateSiteCollections(IDataReader reader, TreeNodeSpObject tn)
        {
            using(Log.InfoCall())
            {
            try
            {
                using (IDbCommand cmd = new SqlCeCommand("SELECT * FROM SiteCollections WHERE FarmID = @FarmID", Connection))
                {
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@FarmID", DbType.Int32, reader.GetInt32(reader.GetOrdinal("FarmID"))));

                    using (IDataReader siteReader = MelretroSqlCeSupport.ExecuteReader(cmd))
                    {
                        while (siteReader.Read())
                        {
                            TreeNodeSpObject node = new TreeNodeSpObject();
                            node.SpObjectType = SpObjectTypesEnum.SiteCollection;
                            node.Text = siteReader.GetString(siteReader.GetOrdinal("Title"));
                            node.SpGuid = siteReader.GetString(siteReader.GetOrdinal("SiteCollGUID"));
                            node.URL = siteReader.GetString(siteReader.GetOrdinal("Url"));
                            node.ToolTipText = node.URL;
                            node.Tag = siteReader.GetInt32(siteReader.GetOrdinal("SiteCollID"));
                            node.ImageIndex = 4;
                            tn.Nodes.Add(node);
                            GuiHelpers.HideTreeCheckbox(node);
                            // Passes the site reader, still positioned on this row, so that
                            // PopulateSnapshots can read its SiteCollID.
                            PopulateSnapshots(siteReader, node);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred PopulateSiteCollections: {0}", ex);
            }
            }
        }

        /// <summary>
        /// Adds a leaf for each snapshot of the site collection, labelled with its formatted date.
        /// Tag holds the SnapshotID, the same key that GetSnapshots and DeleteSnapshot select on.
        /// </summary>
        private void PopulateSnapshots(IDataReader reader, TreeNodeSpObject tn)
        {
            using(Log.InfoCall())
            {
            try
            {
                using (IDbCommand cmd = new SqlCeCommand("SELECT * FROM Snapshots WHERE SiteCollID = @SiteCollID", Connection))
                {
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollID", DbType.Int32, reader.GetInt32(reader.GetOrdinal("SiteCollID"))));
                    using (IDataReader ssreader = MelretroSqlCeSupport.ExecuteReader(cmd))
                    {
                        while (ssreader.Read())
                        {
                            TreeNodeSpObject node = new TreeNodeSpObject();
                            node.SpObjectType = SpObjectTypesEnum.Snapshot;
                            DateTime dt = ssreader.GetDateTime(ssreader.GetOrdinal("SnapshotDate"));
                            node.Text = CompareControl.GetDateTimeStringForComparison ( dt );
                            node.Tag = ssreader.GetInt32(ssreader.GetOrdinal("SnapshotID"));
                            // Unlike farm and site collection nodes, snapshot nodes are not passed
                            // to HideTreeCheckbox.
                            tn.Nodes.Add(node);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred PopulateSnapshots: {0}", ex);
            }
            }
        }
        /// <summary>
        /// Rebuilds one stored snapshot and appends it to the caller's list. Its name/value rows
        /// are joined up through the site collection to the farm. The header fields repeat on every
        /// joined row, so they are read from the first row only.
        /// </summary>
        internal void GetSnapshots(List<Snapshot> SnapshotsToAdd, int nSnapshotID)
        {
            using(Log.InfoCall())
            {
            try
            {
                Snapshot snap = new Snapshot();
                // Because these are inner joins, a snapshot with no SnapshotNameValues rows yields
                // no rows. Its Snapshot keeps default header fields and no properties, but it is
                // still added to the list.
                using (IDbCommand cmd = new SqlCeCommand("select * from SnapshotNameValues INNER JOIN Snapshots ON SnapshotNameValues.SnapshotID = Snapshots.SnapshotID INNER JOIN SiteCollections ON Snapshots.SiteCollID = SiteCollections.SiteCollID INNER JOIN Farms ON SiteCollections.FarmID = Farms.FarmID WHERE Snapshots.SnapshotID = @SnapshotID", Connection))
                {
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SnapshotID", DbType.Int32, nSnapshotID));
                    using (IDataReader reader = MelretroSqlCeSupport.ExecuteReader(cmd))
                    {
                        int nPropCount = 0;
                        while (reader.Read())
                        {
                            // Post-increment: the count is 0 before incrementing only on the first
                            // row, so this branch runs once.
                            if (nPropCount++ == 0)
                            {
                                // This Title comes from SiteCollections, since Farms names its
                                // column FarmTitle.
                                snap.DisplayName = reader.GetString(reader.GetOrdinal("Title"));
                                snap.Live = false;
                                snap.SnapshotTime = reader.GetDateTime(reader.GetOrdinal("SnapshotDate"));
                                snap.UniqueId = reader.GetString(reader.GetOrdinal("SiteCollGUID"));
                            }

                            CompareProperty cp = new CompareProperty();
                            cp.PropInternalName = reader.GetString(reader.GetOrdinal("SSPropname"));

                            // Sets PropType by ref from SSType and returns the value from the
                            // matching column.
                            cp.PropValue = GetSnapshotValue(reader, ref cp.PropType);

                            snap.Properties.Add(cp.PropInternalName, cp);
                        }
                    }
                }
                // Reached only if the whole query succeeds; after an exception nothing is added to
                // the list.
                SnapshotsToAdd.Add(snap);
            }
            catch (System.Exception ex)
            {
                Log.ErrorFormat("Exception occurred PopulateSiteCollections: {0}", ex);
            }
            }
        }
        /// <summary>
        /// Reads SSType and returns the value from the matching column; for example, PROPTYPE_LONG
        /// reads SSLong as Int64. propType is set once SSType has been read, even when no branch
        /// matches and null is returned. A read error also returns null.
        /// </summary>
        private static object GetSnapshotValue(IDataReader reader, ref EnumPropType propType)
        {
            object propValue = null;
            using (Log.InfoCall())
            {
                try
                {
                    int propTypeVal = reader.GetInt32(reader.GetOrdinal("SSType"));
                    propType = (EnumPropType)propTypeVal;
                    if (propTypeVal == (int)EnumPropType.PROPTYPE_STRING)
                    {
                        propValue = reader.GetString(reader.GetOrdinal("SSString"));
                    }
                    else if (propTypeVal == (int)EnumPropType.PROPTYPE_BOOLEAN)
                    {
                        propValue = reader.GetBoolean(reader.GetOrdinal("SSBool"));
                    }
                    else if (propTypeVal == (int)EnumPropType.PROPTYPE_LONG)
                    {
                        propValue = reader.GetInt64(reader.GetOrdinal("SSLong"));
                    }
                    else if (propTypeVal == (int)EnumPropType.PROPTYPE_DATE)
                    {
                        propValue = reader.GetDateTime(reader.GetOrdinal("SSDate"));
                    }
                }
                catch (System.Exception ex)
                {
                    Log.ErrorFormat("Exception occurred GetSnapshotValue: {0}", ex);
                }
                return propValue;
            }
        }

        /// <summary>
        /// Deletes the SiteCollections row with this ID; the statement itself does not delete
        /// Snapshots rows. A missing ID affects no rows and is not reported.
        /// </summary>
        internal void DeleteSnapshotsForSiteCollection(int nSiteCollID)
        {
            using(Log.InfoCall())
            {
                try
                {
                    using(IDbCommand cmd = new SqlCeCommand("DELETE from SiteCollections WHERE SiteCollID = @SiteCollID",Connection))
                    {
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SiteCollID", DbType.Int32,nSiteCollID));
                        int nRowsAffected=0;
                        MelretroSqlCeSupport.ExecuteNonQuery(cmd,out nRowsAffected);
                    }
                }
                catch( System.Exception e )
                {
                    Log.ErrorFormat("Exception occurred DeleteSnapshotsForSiteCollection: {0}",e);
                }
            }
        }

        /// <summary>
        /// Deletes only the Snapshots row. This statement does not remove that snapshot's
        /// SnapshotNameValues rows.
        /// </summary>
        internal void DeleteSnapshot(int nSnapshotID)
        {
            using(Log.InfoCall())
            {
                try
                {
                    using(IDbCommand cmd = new SqlCeCommand("DELETE from Snapshots WHERE SnapshotID = @SnapshotID",Connection))
                    {
                        cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@SnapshotID", DbType.Int32,nSnapshotID));
                        int nRowsAffected=0;
                        MelretroSqlCeSupport.ExecuteNonQuery(cmd,out nRowsAffected);
                    }
                }
                catch( System.Exception e )
                {
                    Log.ErrorFormat("Exception occurred DeleteSnapshot: {0}",e);
                }
            }
        }
    }

}
