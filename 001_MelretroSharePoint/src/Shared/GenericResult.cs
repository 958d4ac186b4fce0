using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// Class for creating custom error messages and results.
    /// </summary>
    [XmlRoot(ElementName = "GenericResult", IsNullable = false)]
    public class GenericResult
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        public string ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Gets or sets the error full.
        /// </summary>
        /// <value>The error full.</value>
        public string ErrorFull
        {
            get { return _ErrorFull; }
            set { _ErrorFull = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GenericResult"/> is success.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        /// <summary>
        /// Gets or sets the info message.
        /// </summary>
        /// <value>The info message.</value>
        public string InfoMessage
        {
            get { return _InfoMessage; }
            set { _InfoMessage = value; }
        }

        /// <summary>
        /// Gets or sets the string1.
        /// </summary>
        /// <value>The string1.</value>
        public string String1
        {
            get { return _String1; }
            set { _String1 = value; }
        }

        /// <summary>
        /// Gets or sets the string2.
        /// </summary>
        /// <value>The string2.</value>
        public string String2
        {
            get { return _String2; }
            set { _String2 = value; }
        }

        /// <summary>
        /// Private members/private variables
        /// </summary>

        private string _ErrorCode = string.Empty;
        /// <summary>
        /// All strings start empty rather than null, so callers and the serialized XML see empty
        /// values instead of missing ones.
        /// </summary>
        private string _ErrorMessage = string.Empty;
        private string _ErrorFull = string.Empty;
        /// <summary>
        /// Success starts out true, so a result whose error is never filled in reports success;
        /// failure paths must set it to false.
        /// </summary>
        private bool _Success = true;
        private string _InfoMessage = string.Empty;
        /// <summary>
        /// String1 and String2 carry no fixed meaning here; each result type decides what it puts
        /// in them.
        /// </summary>
        private string _String1 = string.Empty;
        private string _String2 = string.Empty;
    }
}
