/*
 * Models a set of properties, snapshots of property values and a collection of those snapshots. A
 * CompareProperty carries a property's display name, internal name, category, type, allowed values
 * and current value. A Snapshot groups such properties in a string-keyed dictionary together with
 * its time, id and live flag. A ConfigTemplate lists properties, setting each one's comparability
 * as it is added. SnapshotCollection keeps snapshots in a list, where a live snapshot takes the
 * place of an existing live one with the same UniqueId and every other snapshot is appended.
 */
using System;
using System.Collections.Generic;

using BBS.TracerX;

namespace Melretro.PointAdmin.Common.Controls
{
    public class CompareProperty
    {
        public string PropDisplayName;
        public string PropInternalName;
        public string PropCategory;
        public EnumPropType PropType;
        /// <summary>
        /// The constructors leave this empty list in place when they are given null possible
        /// values, so a property built through them never starts with a null list.
        /// </summary>
        public List<object> PropPossibleValue = new List<object>();
        public object PropValue;
        public bool IsComparable = true;

        protected static readonly Logger Log = Logger.GetLogger("CompareProperty");
  
        public CompareProperty()
        {

        }

        /// <summary>
        /// A property of a configuration template: its name as shown, its key in a snapshot, its
        /// category and its type; no value yet.
        /// </summary>
        public CompareProperty(string displayName, string internalName, string category, EnumPropType propType)
            : this(displayName, internalName, category, propType, null, null)
        {
        }

        public CompareProperty(string displayName, string internalName, string category, EnumPropType propType, List<object> possibleValues, object propValue)
        {
            PropDisplayName = displayName;
            PropInternalName = internalName;
            PropCategory = category;
            PropType = propType;
            // A null argument keeps the default empty list instead of overwriting it.
            if (possibleValues != null)
            {
                PropPossibleValue = possibleValues;
            }
            PropValue = propValue;
        }
    }  

    public class Snapshot
    {
        protected static readonly Logger Log = Logger.GetLogger("Snapshot");

        public DateTime SnapshotTime;
        public string DisplayName;
        public string UniqueId;
        public bool Live = true;
        public Dictionary<string, CompareProperty> Properties = new Dictionary<string,CompareProperty>();
        public object Context;

        public Snapshot()
        {

        }

        public string MakeKey()
        {
            return string.Format("{0}.{1}.{2}", UniqueId, Live.ToString(), SnapshotTime.ToFileTimeUtc().ToString()); 
        }
    }

    public class ConfigTemplate
    {
        public List<CompareProperty> Properties = new List<CompareProperty>();

        public ConfigTemplate()
        {

        }

        public void AddCfg(CompareProperty cp, bool bComparable)
        {
            // The flag passed in overrides whatever value the property already held, and the same
            // object is stored in the list.
            cp.IsComparable = bComparable;
            Properties.Add(cp);
        }
    }

    public class SnapshotCollection
    {
        protected static readonly Logger Log = Logger.GetLogger("SnapshotCollection");

        public string PropDisplayName;
        private List<Snapshot> Snapshots = new List<Snapshot>();

        public int Count
        {
            get
            {
                return Snapshots.Count;
            }
        }

        public IEnumerator<Snapshot> GetEnumerator()
        {
            return Snapshots.GetEnumerator();
        }

        public void Clear()
        {
            Snapshots.Clear();
        }
  
        public bool ContainsLiveSnapshot(string sGUIDToCheck, out int nIndexOfExisting)
        {
            bool bRetVal = false;
            nIndexOfExisting = 0;

            // The search runs from the end, so with several live entries for one id the index of
            // the last one is returned. When nothing matches, the index stays 0, which is also a
            // valid slot, so only the return value tells a hit.
            for (int x = Snapshots.Count - 1; x >= 0; x--)
            {
                Snapshot snap = Snapshots[x];
                if (snap.Live && snap.UniqueId == sGUIDToCheck)
                {
                    //don't add it
                    bRetVal = true;
                    nIndexOfExisting = x;
                    break;
                }
            }

            return bRetVal;
        }

        public void UpdateSnapShot(Snapshot snap, int nIndex)
        {
            using (Logger.CallEnder le = Log.InfoCall())
            {
                try
                {
                    Log.InfoFormat("Updating snapshot at position {0}, count is {1}", nIndex, Snapshots.Count);
                    // An index past the end is logged as an assertion and leaves the list
                    // unchanged. A negative index makes the list indexer throw, and the catch logs
                    // that.
                    if (nIndex < Snapshots.Count)
                        Snapshots[nIndex] = snap;
                    else
                        Logging.AssertLog(Log, "unexpected condition occurred: A bad index was passed into UpdateSnapshot");
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);
                }
            }
        }

        public bool ContainsNonLiveSnapshot(Snapshot snapCheck)
        {
            bool bRetVal = false;

            foreach (Snapshot snap in Snapshots)
            {
                // A match needs the same id and exactly the same time; snapCheck's own Live flag
                // is not looked at.
                if (!snap.Live && snap.UniqueId == snapCheck.UniqueId && snap.SnapshotTime == snapCheck.SnapshotTime)
                {
                    bRetVal = true;
                    break;
                }
            }

            return bRetVal;
        }

        public void AddSnapshot(Snapshot snapAdd)
        {
            //make sure we don't already have this one for live snapshots
            //don't need to check non-live as we are not adding them dynamically
            //the are only added on load from the database
            int nIndex = 0;
            // Only live snapshots are deduplicated: the new one takes the slot of the matching
            // live entry and keeps its position. Non-live snapshots are always appended, even when
            // an equal one is already present.
            if (snapAdd.Live && ContainsLiveSnapshot(snapAdd.UniqueId, out nIndex))
            {
                Log.InfoFormat("Replacing existing live snapshot for {0}", snapAdd.DisplayName);
                Snapshots[nIndex] = snapAdd;
            }
            else
            {
                Log.InfoFormat("Adding new snapshot for {0}", snapAdd.DisplayName);
                Snapshots.Add(snapAdd);
            }
        }

        private string MakeKey(Snapshot s)
        {
	        // Unlike Snapshot.MakeKey, this key leaves out the live flag.
	        return string.Format("{0}.{1}", s.UniqueId, s.SnapshotTime.ToFileTimeUtc().ToString());
        }
    }
}
