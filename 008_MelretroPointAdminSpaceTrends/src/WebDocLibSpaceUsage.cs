namespace Melretro.PointAdmin.SpaceTrends
{
    using System;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Xml;
    using System.Diagnostics;
    using Melretro.PointAdmin.Common; // XmlHelper
    using Melretro.PointAdmin.Common.wsLists;
    using Melretro.PointAdmin.Common.wsVersions;
    using System.Runtime.InteropServices;
    using Melretro.SharePoint.Shared;
    using BBS.TracerX;

    /// <summary>
    /// Computes the space used by the document libraries of a site.
    /// </summary>
    class WebDocLibSpaceUsage
    {
        #region Browsable, NonSerialized

        protected static readonly Logger Log = Logger.GetLogger("WebDocLibSpaceUsage");
        #endregion

        #region private members

        private Main_Form ParentForm;
        private SiteInfo siteInfo;
        /// <summary>
        /// The sizes summed across every web and document library under the site, in bytes.
        /// </summary>
        private long m_nTotalSpace;
        
        #endregion

        #region data members

        /// <summary>
        /// CredentialCache to hold the username/password for HTTP Requests
        /// </summary>
        /// <remarks>Must be visible to all mothods in this class</remarks>
        private CredentialCache cache = new CredentialCache();

        /// <summary>
        /// Web service reference for the builtin listservice to process the users collection.
        /// </summary>
        BuiltinWs m_builtinWs = new BuiltinWs();

        #endregion

        #region object management

        public WebDocLibSpaceUsage(SiteInfo si, Main_Form form)
        {
            using (Log.InfoCall())
            {
                try
                {
                    ParentForm = form;
                    siteInfo = si;

				}
                catch (Exception exc)
                {
                    Log.ErrorFormat("Exception occurred: {0}", exc);
                }
            }
        }

        #endregion

        #region GetSpaceUsed

        /// <summary>
        /// Returns whole megabytes, truncated; e.g. 5,500,000 bytes / 1,048,576 = 5 MB. Returns 0
        /// on abort or when an exception escapes.
        /// </summary>
        internal int GetSpaceUsed()
        {
            int nSpaceUsed = 0;

            using (Log.InfoCall())
            {
                try
                {
                    // Reset so repeated calls on the same instance do not accumulate.
                    m_nTotalSpace = 0;

                    // The trailing slash is trimmed so URLs built from this one do not get a
                    // doubled slash.
                    string sSiteUrl = siteInfo.URL.TrimEnd('/');

                    EnumWebs(sSiteUrl, siteInfo.AllSubsites);

                    
                    // Convert.ToInt32 throws past int range (about 2 PB); that lands in the catch
                    // and the result stays 0.
                    nSpaceUsed = Convert.ToInt32(m_nTotalSpace / 1048576);

                    if (ParentForm.Abort)
                        nSpaceUsed = 0;

                }
                catch (Exception exc)
                {
                    Log.ErrorFormat("Exception occurred: {0}", exc);
                }

                Status("Returning {0} MB for {1}", nSpaceUsed, siteInfo.FriendlyName);
                return nSpaceUsed;
            }
        }

        /// <param name="sSiteUrl"></param>
        /// <param name="bSubSitesToo"></param>
        private void EnumWebs(string sSiteUrl, bool bSubSitesToo)
        {
            using (Log.InfoCall())
            {
                try 
                {
                    IpsaWs ip = new IpsaWs();
                    string sIpsaWsUrl = String.Empty;
                    AlternateCredentials creds = new AlternateCredentials();
                    creds.Enabled = false;

                    // Get the Ipsa Location
                    IpsaRelated.GetIpsaServiceAddress(sSiteUrl, out sIpsaWsUrl);

                    SharePointService ws = ip.GetIpsaWs(sIpsaWsUrl, creds);

                    // Int32.MaxValue is passed as the depth limit, so with bSubSitesToo every
                    // nested subsite is returned.
                    string xml = ws.EnumerateWebSite(sSiteUrl, bSubSitesToo, System.Int32.MaxValue);
                    SharePointWebSiteCollection sites;
                    if (IpsaRelated.DeserializeObject<SharePointWebSiteCollection>(xml, out sites))
                    {
                        if(ParentForm.Abort)
                            return;

                        // Assumes ErrorMessage is never null; a null would throw and be reported
                        // by the catch.
                        if (sites.ErrorMessage.Length > 0)
                        {
                             Status("Error encountered contacting site {0}\r\n\t{1}", 
                                 sSiteUrl,
                                 sites.ErrorMessage);
                        }
                        else
                        {
                            foreach (SharePointWebSite webSite in sites.SharePointWebSites)
                            {
                                Status("Processing site => " + webSite.Title);
                                ProcessDocLibraries(webSite.Title, webSite.Url);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Log.ErrorFormat("Exception in EnumWebs: {0}", exc.ToString());
                    Status("Error occurred enumerating site: " + exc.Message);
                }
            }
        }

        #endregion

        private void Status(string sFormat, params object[] args)
        {
            ParentForm.StatusThreadSafe(sFormat, args);
        }

        #region ProcessDocLibraries
        
        private void ProcessDocLibraries(string sSiteTitle, string sWebUrl)
        {
            using (Log.InfoCall())
            {
                try
                {
                    string sGUID;

                    // Each web's Lists service lives at a fixed path beneath the web URL.
                    sWebUrl = sWebUrl + "/_vti_bin/lists.asmx";

                    Log.InfoFormat("The WS URL is " + sWebUrl);

                    // Point to the Web Service (Lists.asmx).
                    // The default credentials of the tool are to be used.
                    Lists ls = m_builtinWs.GetListsWs(sWebUrl, ParentForm.altCreds);

                    if (ParentForm.Abort)
                        return;

                    // Call the GetListCollection method to retrieve a
                    // collection of lists from the site.
                    XmlNode ndListCollection = ls.GetListCollection();


                    // Loop through each list in the GetListCollection node and execute the code
                    // within it.
                    foreach (XmlNode ndList in ndListCollection)
                    {
                        if (ParentForm.Abort)
                            break;

                        // Test to see if the list is a document library.
                        // A value of 1 indicates that the list is a document library.
                        int nBaseType = Convert.ToInt32(ndList.Attributes["BaseType"].Value);

                        // BaseType 1 is the document-library base type; other lists are skipped.
                        if (nBaseType == (int)SpListBaseType.DocumentLibrary)
                        {
                            // if the list is a document library,  retrieve the 
                            // property-values for the list.
                            string strListTitle = ndList.Attributes["Title"].Value;
                            // Decides whether sizes come from the Versions service, which counts
                            // history, or from the item's own size field.
                            bool bVersionsEnabled = Convert.ToBoolean(ndList.Attributes["EnableVersioning"].Value);

                            // in the case that this is a library, capture list GUID
                            sGUID = ndList.Attributes["ID"].Value;

                            Status("Processing document library " + strListTitle);
                            // A failure inside one library is caught in EnumListItems, so the
                            // remaining libraries are still processed.
                            EnumListItems(sGUID, ls, bVersionsEnabled, sSiteTitle, strListTitle);

						} // library
					} // each list
				}
				catch(Exception e)
                {
                    Log.ErrorFormat("Exception occurred: {0}", e);
                    Status("Error occurred processing doc libraries: " + e.Message);
				}
            }
        }

        #endregion
        #region Enumerate items in a document library

        private void EnumListItems(string sGUID, Lists ls, bool bVersionsEnabled, string sSiteTitle, string sDocLibTitle)
        {
            // The Versions service sits beside lists.asmx, so its URL comes from a name swap.
            string sVersionsUrl = ls.Url.Replace("lists.asmx", "versions.asmx");


            // set services
            Versions versionWs = m_builtinWs.GetVersionsWs(sVersionsUrl, ParentForm.altCreds);

            // create an xml document
            XmlDocument doc = new XmlDocument();
            // The node created here is discarded; a null query is passed below.
            doc.CreateNode(XmlNodeType.Element, "Query", "");
            XmlNode viewFields = doc.CreateElement("ViewFields");

            XmlNode queryOptions = doc.CreateNode(XmlNodeType.Element, "QueryOptions", "");
            // RecursiveAll scope returns items inside subfolders too, so nested files are counted.
            queryOptions.InnerXml = @"<IncludeMandatoryColumns>FALSE</IncludeMandatoryColumns><DateInUtc>TRUE</DateInUtc><IncludeAttachmentUrls>TRUE</IncludeAttachmentUrls><ViewAttributes Scope=""RecursiveAll"" />";

            try
            {
                if (ParentForm.Abort)
                    return;

                XmlNode ndListItems =
                    ls.GetListItems(sGUID,
                    "",
                    null,
                    viewFields,
                    null,
                    queryOptions,
                    null);

                XmlDataDocument xd = new XmlDataDocument();
                xd.LoadXml(ndListItems.InnerXml);
                // Rows carry the "z" row-data prefix; matching goes by the qualified tag name.
                XmlNodeList rowNodes = xd.GetElementsByTagName("z:row");

                foreach (XmlNode ndListItem in rowNodes)
                {
                    if (ParentForm.Abort)
                        return;

                    // Get the product absolute url
                    string strContentType = XmlHelper.GetPropertySafe(ndListItem.Attributes, "ows_ContentType");
                    string strEncodedAbsUrl = XmlHelper.GetPropertySafe(ndListItem.Attributes, "ows_EncodedAbsUrl");

                    int nVerCount = 1;
                    
                    // we seem to encounter many items in the view without a file size. Perhaps this is a problem in CC where the size of the file isn't computed.


                    // calls versioning service for complete history count and total size.
                    int nFileSizeDisplay = 0;

                    // Folders contribute no size; only their URL is logged.
                    if (strContentType == "Folder")
                    {
                        Log.InfoFormat("Processing folder: {0}", 
                             XmlHelper.GetPropertySafe(ndListItem.Attributes, "ows_EncodedAbsUrl"));
                    }
                    else
                    {
                        // enterprise edition->Versions folder will exist, but have version history off. Default is 500 (value doesn't exist!?)

                        //no, the history limit isn't always null. In at least one instance it IS 500. In that instance, the doc lib
                        //itself did NOT have versions turned on.
                        if (bVersionsEnabled) // value does not always exist!
                        {
                            // the ows_FileSizeDisplay property value doesn't actually represent the size
                            // of the documented being enumerated when it is part of a site collection that
                            // has versions turned on. We need to use the Versions web service.

                            // use the ows_EncodedAbsUrl property as a key, and 
                            nFileSizeDisplay = GetSizeAllVersions( // also returns count to nVerCount
                                XmlHelper.GetPropertySafe(ndListItem.Attributes, "ows_EncodedAbsUrl"),
                                versionWs, out nVerCount);
                        }
                        else
                        {
                            // the display value of the file size property!
                            nFileSizeDisplay = XmlHelper.GetPropertySafeInt32(ndListItem.Attributes, "ows_FileSizeDisplay");

                            // A zero display size falls back to the file-size field; if both are
                            // missing the item adds 0.
                            if(nFileSizeDisplay == 0)
                            {
                                // not sure if the file size is a for sure property each time..
                                nFileSizeDisplay = XmlHelper.GetPropertySafeInt32(ndListItem.Attributes, "ows_File_x0020_Size");
                            }
                        }
                            

                        // nFileSizeDisplay is retrieved from the list item - not a file from the list item's url.
                     

                        // there is a property to get the value of the file name as a hyperlink
                        string filename = GetFileName(ndListItem.Attributes);

                        Status("  Size: {0}  Revisions: {1} Document Library: {2} Filename: {3}  Path {4}",
                            GetFriendlySize(nFileSizeDisplay),
                            nVerCount.ToString(),
                            sDocLibTitle,
                            filename,
                            strEncodedAbsUrl);

                        // Sizes are summed as long, so the total can exceed int range even though
                        // single items cannot.
                        m_nTotalSpace = m_nTotalSpace + nFileSizeDisplay; // the computed size is set straight from the list items, not a file e.g. attachment
                    }
                } // foreach

			}
			catch (System.Web.Services.Protocols.SoapException soapexc)
			{
				Status("An error occurred enumerating list items: " + soapexc.Message);
				Log.ErrorFormat("Exception: {0}", soapexc);

			}
			catch (Exception exc)
			{
				Status("An error occurred enumerating list items: " + exc.Message);
				Log.ErrorFormat("Exception: {0}", exc);
			}

        }

        #endregion

        private string GetFriendlySize(int nSize)
        {
            string sSize = string.Empty;
            // Up to 2 MB is shown in bytes; above that, in truncated MB, e.g. 3,500,000 gives 3
            // MB.
            if (nSize > 2097152)
            {
                // show MB instead of bytes
                int n = nSize / 1048576;

                // More than 10 MB gets a leading "*" so large files stand out in the status log.
                if(n > 10) // warn on large MB if size is greater than X
                {
                    sSize = string.Format("* {0:#,0} MB", n);
                }
                else
                {
                    sSize = string.Format(" {0:#,0} MB", n);
                }
            }
            else
            {
                sSize = string.Format(" {0:#,0}", nSize);
            }

            return sSize;
        }

        #region VersioningService

        /// <summary>
        /// Calculates the total size for all versions of an item. 
        /// </summary>
        /// <param name="sURL">The document URL .</param>
        /// <returns>Size including all version history</returns>
        private int GetSizeAllVersions(string sURL, Versions ws, out int nRevisionCount)
        {
            int nLen = 0;
            // Stays 1 if the call below throws; otherwise replaced by the result count, which may
            // be 0.
            nRevisionCount = 1; // current version is not returned in call below - must assume at least 1
            try
            {
                // retrive nodelist of versions
                XmlNode ndNodes = ws.GetVersions(sURL);
                XmlNodeList nl = XmlHelper.RunXPathQuery(ndNodes, @"//sp:result");

                nRevisionCount = nl.Count;
                foreach (XmlNode n in nl)
                {
                    // The int sum may overflow for very large histories.
                    nLen += XmlHelper.GetPropertySafeInt32(n.Attributes, "size");
                }

                Trace.WriteLine(String.Format("Total size is {0} ", nLen));
            }
            catch (Exception e)
            {
                // It may not be an filename  ie, /Site/Arbitrary Briefcase
                // in this case, just report no version info/history
                Status("     No versions available : {0}", e.Message);
            }
            return nLen;
        }

        private string GetFileName(XmlAttributeCollection xa)
        {
            // When versioning is off, this value seems to be null on the attribute.
            // In my testing, the display values for doc library always return ONE result item.
            string sVal = String.Empty;

            sVal = XmlHelper.GetPropertySafe(xa, "ows_FilenameNoLink");
            // Falls back to the leaf name when the display name is empty.
            if (sVal.Length == 0)
            {
                // the hyperlink doesn't exist, so return the filename.
                sVal = XmlHelper.GetPropertySafe(xa, "ows_FileLeafRef");
            }

            return sVal;
        }

        #endregion VersioningService
    }
}
