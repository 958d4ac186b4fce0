using System;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SharePoint Alert.
    /// </summary>
    [Serializable]
    [XmlRoot("SharePointAlert", IsNullable = false)]
    public class SharePointAlert
    {
        #region Members for SharePointAlert

        /// <summary>
        /// Private Member variables for SharePointAlert
        /// </summary>
        private string _AlertName;
        /// <summary>
        /// The string fields stay null until set, so ToString prints them as empty text.
        /// </summary>
        private string _AlertType;
        private string _AppliesTo;
        private string _EventType ;
        private string _FilterIndex;
        private string _Frequency ;
        private DayOfWeek _FrequencyDayOfWeek;
        private string _FrequencyHour;
        private string _Recipient;
        private string _CreatedBy;
        private string _Status;
        private string _DynamicRecipient;
        private string _Filter;
        /// <summary>
        /// Error fields start empty rather than null so callers can test their length without a
        /// null check.
        /// </summary>
        private string _ErrorCode = string.Empty;
        private string _ErrorMessage = string.Empty;
        private string _ErrorFull = string.Empty;
        /// <summary>
        /// AlertId defaults to Guid.Empty until a caller assigns the alert's identifier.
        /// </summary>
        private Guid _AlertId;
        private string _ListUrl;
        private string _SpWebUrl;
        /// <summary>
        /// Success starts true; only a caller that sets it false marks the alert as failed.
        /// </summary>
        private bool _Success = true;
        #region SharePointAlert Properties
        /// <summary>
        /// Gets/Sets the AlertName.
        /// </summary>
        public string AlertName{
            get { return _AlertName; }
            set { _AlertName = value; }
        }

        /// <summary>
        /// Gets/Sets the AlertType.
        /// </summary>
        public string AlertType{
            get { return _AlertType; }
            set { _AlertType = value; }
        }

        /// <summary>
        /// Gets/Sets the SpWebUrl.
        /// </summary>
        public string SpWebUrl{
            get { return _SpWebUrl; }
            set { _SpWebUrl = value; }
        }

        /// <summary>
        /// Gets/Sets the AppliesTo.
        /// </summary>
        public string AppliesTo{
            get { return _AppliesTo; }
            set { _AppliesTo = value; }
        }

        /// <summary>
        /// Gets/Sets the EventType.
        /// </summary>
        public string EventType{
            get { return _EventType ; }
            set { _EventType  = value; }
        }

        /// <summary>
        /// Gets/Sets the FilterIndex.
        /// </summary>
        public string FilterIndex {
            get { return _FilterIndex; }
            set { _FilterIndex = value; }
        }

        /// <summary>
        /// Gets/Sets the Frequency.
        /// </summary>
        public string Frequency{
            get { return _Frequency ; }
            set { _Frequency  = value; }
        }

        /// <summary>
        /// Gets/Sets the FrequencyDayOfWeek.
        /// </summary>
        public DayOfWeek FrequencyDayOfWeek{
            get { return _FrequencyDayOfWeek; }
            set { _FrequencyDayOfWeek = value; }
        }

        /// <summary>
        /// Gets/Sets the FrequencyHour.
        /// </summary>
        public string FrequencyHour{
            get { return _FrequencyHour; }
            set { _FrequencyHour = value; }
        }

        /// <summary>
        /// Gets/Sets the Recipient.
        /// </summary>
        public string Recipient {
            get { return _Recipient; }
            set { _Recipient = value; }
        }

        /// <summary>
        /// Gets/Sets the CreatedBy.
        /// </summary>
        public string CreatedBy{
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }

        /// <summary>
        /// Gets/Sets the DynamicRecipient.
        /// </summary>
        public string DynamicRecipient{
            get { return _DynamicRecipient; }
            set { _DynamicRecipient = value; }
        }

        /// <summary>
        /// Gets/Sets the Filter.
        /// </summary>
        public string Filter{
            get { return _Filter; }
            set { _Filter = value; }
        }

        /// <summary>
        /// Gets/Sets the Status.
        /// </summary>
        public string Status{
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// Gets/Sets the AlertId.
        /// </summary>
        public Guid AlertId {
            get { return _AlertId; }
            set { _AlertId = value; }
        }

        /// <summary>
        /// Gets/Sets the ListUrl.
        /// </summary>
        public string ListUrl{
            get { return _ListUrl; }
            set { _ListUrl = value; }
        }

        /// <summary>
        /// Gets/Sets the ErrorCode.
        /// </summary>
        public string ErrorCode{
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        /// <summary>
        /// Gets/Sets the ErrorMessage.
        /// </summary>
        public string ErrorMessage {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Gets/Sets the ErrorFull.
        /// </summary>
        public string ErrorFull{
            get { return _ErrorFull; }
            set { _ErrorFull = value; }
        }

        /// <summary>
        /// Gets/Sets the Success.
        /// </summary>
        public bool Success{
            get { return _Success; }
            set { _Success = value; }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Overridden to print data values, used typically for diagnostic information.
        /// </summary>
        /// <returns>Returns the value as a string for all data members.</returns>
        public override string ToString()
        {
            // Starts empty so that a formatting failure still returns a string rather than null.
            string s = string.Empty;
            try
            {
                // Sixteen placeholders match sixteen arguments; adding a field means adding both,
                // or string.Format throws FormatException and the result stays empty.
                s = string.Format(
                    "Alert Title: {0}  Type: {1}  AppliesTo: {2}  EventType: {3}  FilterIndex: {4}  Frequency: {5} FreqDayOfWeek: {6}"
                    + "  FreqHour: {7}  Recipient: {8}  Status: {9} DynamicRecipient {10}  Filter: {11} AlertID: {12}  ListUrl: {13}"
                    + " SpWebUrl: {14} ErrorFull: {15}",  
                    _AlertName, _AlertType, _AppliesTo, _EventType, _FilterIndex, _Frequency, _FrequencyDayOfWeek, _FrequencyHour,
                    _Recipient, _Status, _DynamicRecipient,_Filter, _AlertId, _ListUrl,_SpWebUrl, _ErrorFull 
                    );
            }
            catch (Exception e)
            {
                // Trace.WriteLine(string, string) takes the exception text as the category, so the
                // {0} in the message is written as it stands.
                System.Diagnostics.Trace.WriteLine("Exception formatting alert: {0}", e.ToString());
            }
            return s;
        }
        #endregion

    }
}
