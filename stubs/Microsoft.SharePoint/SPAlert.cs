// Stand-in for the SharePoint server object model (Microsoft.SharePoint.dll), used by
// Melretro.SharePoint (001): alerts. An SPAlert is the farm's own in-memory object (see
// FarmFile.cs), so changes show in later reads without Update.
using System;
using System.Collections.Specialized;

namespace Microsoft.SharePoint
{
    public enum SPAlertType
    {
        Item = 0,
        List = 1,
        Custom = 2
    }

    public enum SPAlertFrequency
    {
        Immediate = 0,
        Daily = 1,
        Weekly = 2
    }

    public enum SPAlertStatus
    {
        On = 0,
        Off = 1
    }

    [Flags]
    public enum SPEventType
    {
        Add = 1,
        Modify = 2,
        Delete = 4,
        Discussion = 4080,
        All = -1
    }

    public class SPPropertyBag : StringDictionary
    {
        internal SPPropertyBag() { }
    }

    public class SPAlert
    {
        internal SPAlert() { }

        public Guid ID { get; internal set; }
        public SPAlertType AlertType { get; internal set; }
        public SPAlertStatus Status { get; internal set; }
        public SPList List { get; internal set; }
        /// <summary>The item of an item alert, else null.</summary>
        public SPListItem Item { get; internal set; }
        public SPPropertyBag Properties { get; } = new SPPropertyBag();
        public string Title { get; set; }
        public SPUser User { get; set; }
        public SPEventType EventType { get; set; }
        public int EventTypeBitmask { get; set; }
        public SPAlertFrequency AlertFrequency { get; set; }
        public DateTime AlertTime { get; set; }
        public string DynamicRecipient { get; set; }
        public string Filter { get; set; }

        /// <summary>The setters already changed the farm's alert; there is nothing left to save or mail.</summary>
        public void Update(bool sendMail) { }
    }
}
