// Stand-in for Microsoft.Web.Administration (IIS's configuration API), used by IpsaCfg (002): the
// element and collection bases. Every element is one XML element of the configuration file that
// ServerManager read; its properties are that element's attributes and child elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// One element of the configuration, e.g. a &lt;site&gt;. Changes stay in memory until
    /// ServerManager.CommitChanges writes the file.
    /// </summary>
    public class ConfigurationElement
    {
        internal readonly XElement m_Element;

        internal ConfigurationElement(XElement element)
        {
            m_Element = element;
        }

        /// <summary>
        /// Sets an attribute; enums are written by name, booleans as true/false; null removes it.
        /// </summary>
        public void SetAttributeValue(string sName, object value)
        {
            m_Element.SetAttributeValue(sName, (value is bool) ? value.ToString().ToLowerInvariant() : value?.ToString());
        }

        /// <summary>
        /// The attribute's text, or null when it is not set.
        /// </summary>
        internal string GetAttribute(string sName)
        {
            return (string)m_Element.Attribute(sName);
        }

        /// <summary>
        /// The child element of that name, added when missing, e.g. a pool's &lt;processModel&gt;.
        /// </summary>
        internal XElement Child(string sName)
        {
            XElement child = m_Element.Element(sName);
            if (child == null)
            {
                child = new XElement(sName);
                m_Element.Add(child);
            }
            return child;
        }
    }

    /// <summary>
    /// The elements named sItemName inside one container element, e.g. the &lt;binding&gt;s in
    /// &lt;bindings&gt; or the &lt;application&gt;s in a &lt;site&gt;.
    /// </summary>
    public class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        private readonly XElement m_Container;
        private readonly string m_sItemName;
        private readonly Func<XElement, T> m_Wrap;

        internal ConfigurationElementCollectionBase(XElement container, string sItemName, Func<XElement, T> wrap)
        {
            m_Container = container;
            m_sItemName = sItemName;
            m_Wrap = wrap;
        }

        public T this[int nIndex]
        {
            get { return m_Wrap(m_Container.Elements(m_sItemName).ElementAt(nIndex)); }
        }

        /// <summary>
        /// The element whose name attribute matches, ignoring case; null when there is none.
        /// </summary>
        internal T Find(string sName)
        {
            return this.FirstOrDefault(e => string.Equals(e.GetAttribute("name"), sName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A new element that belongs to no collection until it is passed to Add.
        /// </summary>
        public T CreateElement()
        {
            return m_Wrap(new XElement(m_sItemName));
        }

        public T Add(T element)
        {
            m_Container.Add(element.m_Element);
            return element;
        }

        public void Clear()
        {
            m_Container.Elements(m_sItemName).Remove();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Container.Elements(m_sItemName).Select(m_Wrap).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
