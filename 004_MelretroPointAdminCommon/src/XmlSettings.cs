using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Key/value settings of a tool, kept in one XML file:
    /// &lt;Settings&gt;&lt;Setting Key="Site.Count" Value="1" /&gt;...&lt;/Settings&gt;.
    /// Keys may hold URLs (e.g. "Snapshot.http://srv/sites/a.3.Time"), so they are attribute
    /// values, never element names. Keys are case-sensitive. Nothing is written until
    /// SaveSettingsFile.
    /// </summary>
    public class XmlSettings
    {
        protected static readonly Logger Log = Logger.GetLogger("XmlSettings");

        #region Private members

        private Dictionary<string, string> m_Settings = new Dictionary<string, string>(StringComparer.Ordinal);
        private string m_sSettingsFile;

        #endregion

        #region Keys

        /// <summary>
        /// The key of an indexed setting: MakeKey("Site", 3, "URL") gives "Site.3.URL".
        /// </summary>
        public static string MakeKey(string sPrefix, int nIndex, string sName)
        {
            return string.Format("{0}.{1}.{2}", sPrefix, nIndex, sName);
        }

        #endregion

        #region File

        /// <summary>
        /// Reads the settings from &lt;ApplicationData&gt;/Melretro/&lt;sFileName&gt; (with bAllUsers,
        /// from the folder shared by all users), dropping the settings held so far; from then on
        /// SaveSettingsFile writes there. A user who has no such file gets a copy of the file of that
        /// name beside the program, if there is one (a tool's default settings). A missing or
        /// unreadable file gives no settings.
        /// </summary>
        public void InitializeSettingFileInAppDataFolder(string sFileName, bool bAllUsers)
        {
            using (Log.InfoCall())
            {
                Environment.SpecialFolder folder = bAllUsers ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData;
                m_sSettingsFile = Path.Combine(Environment.GetFolderPath(folder), "Melretro", sFileName);
                m_Settings = new Dictionary<string, string>(StringComparer.Ordinal);
                try
                {
                    string sDefaultFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFileName);
                    if (!File.Exists(m_sSettingsFile) && File.Exists(sDefaultFile))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(m_sSettingsFile));
                        File.Copy(sDefaultFile, m_sSettingsFile);
                    }
                    if (File.Exists(m_sSettingsFile))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(m_sSettingsFile);
                        foreach (XmlElement el in doc.SelectNodes("/Settings/Setting"))
                        {
                            m_Settings[el.GetAttribute("Key")] = el.GetAttribute("Value");
                        }
                    }
                    Log.InfoFormat("{0} settings read from {1}", m_Settings.Count, m_sSettingsFile);
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred reading {0}: {1}", m_sSettingsFile, ex);
                }
            }
        }

        /// <summary>
        /// Writes all settings, sorted by key, to the file given to
        /// InitializeSettingFileInAppDataFolder, creating its folder. Failures are only logged.
        /// </summary>
        public void SaveSettingsFile()
        {
            using (Log.InfoCall())
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(m_sSettingsFile));
                    XmlWriterSettings ws = new XmlWriterSettings();
                    ws.Indent = true;
                    using (XmlWriter writer = XmlWriter.Create(m_sSettingsFile, ws))
                    {
                        writer.WriteStartElement("Settings");
                        foreach (KeyValuePair<string, string> kv in m_Settings.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                        {
                            writer.WriteStartElement("Setting");
                            writer.WriteAttributeString("Key", kv.Key);
                            writer.WriteAttributeString("Value", kv.Value);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred writing {0}: {1}", m_sSettingsFile, ex);
                }
            }
        }

        #endregion

        #region Values

        /// <summary>
        /// The value of the key, or sDefault when there is none.
        /// </summary>
        public string GetSetting(string sKey, string sDefault)
        {
            string sValue;
            return m_Settings.TryGetValue(sKey, out sValue) ? sValue : sDefault;
        }

        /// <summary>
        /// Sets the key's value (null is kept as ""), adding the key if it is new.
        /// </summary>
        public void SetValue(string sKey, string sValue)
        {
            m_Settings[sKey] = sValue ?? string.Empty;
        }

        /// <summary>
        /// Removes every key that starts with sPrefix (ordinal, case-sensitive).
        /// </summary>
        public void RemoveSettingsStartingWith(string sPrefix)
        {
            foreach (string sKey in m_Settings.Keys.Where(k => k.StartsWith(sPrefix, StringComparison.Ordinal)).ToList())
            {
                m_Settings.Remove(sKey);
            }
        }

        #endregion
    }
}
