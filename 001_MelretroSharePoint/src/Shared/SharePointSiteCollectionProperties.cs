using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents the properties of a SharePoint Site Collection property bag.
    /// <para/>
    /// Requirements: The Xmlserializer does not serialize Hashtables directly, this type carries an array 
    /// of custom Properties, rather than a Hashtable.
    /// </summary>
    [XmlInclude(typeof(List<string>))]
    [XmlInclude(typeof(ErroredProperty))]
    [XmlRoot("SiteCollectionInfo", IsNullable = false)]
    public class SharePointSiteCollectionProperties: GenericResult
    {
        #region Constructors

        #region Members for SharePointSiteCollectionProperties
        /// <summary>
        /// Created eagerly so that both accessors of SiteCollectionProperties can use it without a
        /// null check.
        /// </summary>
        private Hashtable _PropertyBag = new Hashtable();
        #endregion

        #region SharePointSiteCollectionProperties Properties

        /// <summary>
        /// Gets/Sets the PropertyBag
        /// </summary>
        [XmlIgnore]
        public Hashtable PropertyBag
        {
            get { return _PropertyBag; }
            set { _PropertyBag = value; }
        }

        /// <summary>
        /// Gets/Sets the SiteCollectionProperties.
        /// The Xmlserializer does not serialize Hashtables directly, this 
        /// type carries an array of custom Properties, rather
        /// than a Hashtable.
        /// </summary>
        public SiteCollectionProperty[] SiteCollectionProperties
        {
            get{
                // Sized to the key count, so every slot is filled once by the loop below.
                SiteCollectionProperty[] rval = new SiteCollectionProperty[_PropertyBag.Keys.Count];
                int ind =0;
                foreach(DictionaryEntry de in _PropertyBag)
                {
                    // The cast throws InvalidCastException if any key is not a string.
                    rval[ind++] = new SiteCollectionProperty((string)de.Key, de.Value);
                }
                return rval;
            }
            set{
                SiteCollectionProperty[] input = value;
                int nCount = input.Length;
                // Assigning replaces the whole bag instead of merging into it.
                _PropertyBag.Clear();
                for( int ind = 0; ind < nCount; ind++ ){
                    // Hashtable.Add throws ArgumentException on a duplicate name and
                    // ArgumentNullException on a null name; entries added before the failure
                    // remain.
                    _PropertyBag.Add( input[ind].Name, input[ind].Value );
                }
            }
        }
        #endregion
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointSiteCollectionProperties()
        {
        }
        #endregion
    }

    /// <summary>
    /// This object represents a SharePoint Site Collection's properties.
    /// </summary>
    public class SiteCollectionProperty 
    {
        #region Members for SiteCollectionProperty
        /// <summary>
        /// Public member variables used for a Site Collection property
        /// </summary>
        public string Name;
        /// <summary>
        /// Any value type must be known to the XmlSerializer, which the XmlInclude attributes on
        /// the owning class provide for some types.
        /// </summary>
        public object Value;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor taking the name and value of a SharePoint Site Collection property.
        /// </summary>
        /// <param name="name">The name of the SharePoint Site Collection property.</param>
        /// <param name="val">The value of the SharePoint Site collection property, can be an object.</param>
        public SiteCollectionProperty(string name, object val)
        {
            Name = name;
            Value = val;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SiteCollectionProperty()
        {
        }
        #endregion
    }
}
