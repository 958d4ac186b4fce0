using System;
using System.Diagnostics;
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using Melretro.SharePoint.Shared;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// Starts the hosted IPSA and the farm's site (stubs/sharepoint/start) on the sample farm, on
    /// ports of its own and in a run folder of its own, and stops them after the tests.
    /// </summary>
    public class SharePointHost : IDisposable
    {
        /// <summary>
        /// Both ports are fixed, so only one host can run on a machine at a time. The start script
        /// is given SitePort through the rewritten farm.xml and IpsaPort through
        /// MELRETRO_IPSA_PORT.
        /// </summary>
        public const int IpsaPort = 18080;
        public const int SitePort = 18081;

        public readonly string RepoRoot;
        public readonly string RunDir;
        public readonly string IpsaUrl = "http://127.0.0.1:" + IpsaPort + "/SharePointService.asmx";
        public readonly string SiteUrl = "http://127.0.0.1:" + SitePort;

        public SharePointHost()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder until a folder holds the solution file.
            // TrimEnd('/') is needed because BaseDirectory ends with a slash, and GetDirectoryName
            // of "a/b/" gives "a/b" again instead of its parent.
            while (!File.Exists(Path.Combine(sDir, "Melretro.PointAdmin.sln")))
            {
                sDir = Path.GetDirectoryName(sDir.TrimEnd('/'));
            }
            RepoRoot = sDir;
            // The run folder is named after the process id, so two test processes never share
            // farm.xml or the scripts' state.
            RunDir = Path.Combine(Path.GetTempPath(), "melretro-tests-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(RunDir);

            string sFarm = Path.Combine(RunDir, "farm.xml");
            File.WriteAllText(sFarm, File.ReadAllText(Path.Combine(RepoRoot, "stubs/sharepoint/farm.xml"))
                .Replace("127.0.0.1:8081", "127.0.0.1:" + SitePort).Replace("localhost:8081", "localhost:" + SitePort));

            string sOutput;
            // If start exits with anything but 0, the constructor fails with the script's output
            // as the message, and so does every test of the collection.
            Assert.True(Script("start", sFarm, out sOutput) == 0, sOutput);
        }

        public void Dispose()
        {
            string sOutput;
            // The exit code and output of stop are not checked. Stop is given an empty argument,
            // which the quoting still passes as one argument.
            Script("stop", string.Empty, out sOutput);
        }

        private int Script(string sName, string sArgument, out string sOutput)
        {
            // The script path and its single argument are each wrapped in double quotes, so paths
            // with spaces reach bash as one word.
            ProcessStartInfo psi = new ProcessStartInfo("bash",
                "\"" + Path.Combine(RepoRoot, "stubs/sharepoint/" + sName) + "\" \"" + sArgument + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MELRETRO_RUN_DIR"] = RunDir;
            psi.EnvironmentVariables["MELRETRO_IPSA_PORT"] = IpsaPort.ToString();
            using (Process p = Process.Start(psi))
            {
                string sError = p.StandardError.ReadToEndAsync().Result;
                // The text returned is standard output followed by standard error, whatever order
                // the script wrote them in.
                sOutput = p.StandardOutput.ReadToEnd() + sError;
                // ExitCode may only be read once the process has exited.
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// The tools' own client of the IPSA.
        /// </summary>
        public Melretro.PointAdmin.Common.SharePointService Client()
        {
            // A new client for each call, aimed at the hosted IPSA rather than at any farm in the
            // settings.
            Melretro.PointAdmin.Common.SharePointService ws = new Melretro.PointAdmin.Common.SharePointService();
            ws.Url = IpsaUrl;
            return ws;
        }

        public IpsaTestClient TestClient()
        {
            IpsaTestClient ws = new IpsaTestClient();
            ws.Url = IpsaUrl;
            return ws;
        }

        public static T Read<T>(string sXml)
        {
            T result;
            // A reply that does not deserialize fails the test and shows the XML.
            Assert.True(Melretro.PointAdmin.Common.IpsaRelated.DeserializeObject<T>(sXml, out result), sXml);
            return result;
        }

        /// <summary>
        /// The object as XML for the IPSA, as the service writes its own: UTF-8 bytes.
        /// </summary>
        public static string Serialize(object o)
        {
            System.IO.MemoryStream m = new System.IO.MemoryStream();
            // Writing through a UTF-8 XmlTextWriter makes the declaration name utf-8; serializing
            // to a StringWriter would name utf-16.
            new System.Xml.Serialization.XmlSerializer(o.GetType()).Serialize(new System.Xml.XmlTextWriter(m, System.Text.Encoding.UTF8), o);
            return System.Text.Encoding.UTF8.GetString(m.ToArray());
        }
    }

    /// <summary>
    /// Every test class marked [Collection("SharePoint host")] shares one SharePointHost. It is
    /// started before the first of those tests and disposed after the last, and xUnit never runs
    /// those tests in parallel with each other.
    /// </summary>
    [CollectionDefinition("SharePoint host")]
    public class SharePointHostCollection : ICollectionFixture<SharePointHost>
    {
    }

    /// <summary>
    /// The IPSA's web methods that no tool calls yet, for the tests.
    /// </summary>
    [WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class IpsaTestClient : SoapHttpClientProtocol
    {
        private string Call(string sMethod, params object[] args)
        {
            // The first of Invoke's results is the web method's return value. The method names and
            // argument names go on the wire as they are written here, so renaming a parameter
            // changes the request.
            return (string)Invoke(sMethod, args)[0];
        }

        /// <summary>
        /// Each SOAP action must match the one the service declares under the tempuri.org
        /// namespace.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/CheckConnection")]
        public string CheckConnection() { return Call("CheckConnection"); }

        [SoapDocumentMethod("http://tempuri.org/GetMgmtServiceVersion")]
        public string GetMgmtServiceVersion() { return Call("GetMgmtServiceVersion"); }

        [SoapDocumentMethod("http://tempuri.org/GetMinClientVersion")]
        public string GetMinClientVersion() { return Call("GetMinClientVersion"); }

        [SoapDocumentMethod("http://tempuri.org/GetFarmInformation")]
        public string GetFarmInformation() { return Call("GetFarmInformation"); }

        [SoapDocumentMethod("http://tempuri.org/EnumerateWebApplication")]
        public string EnumerateWebApplication() { return Call("EnumerateWebApplication"); }

        [SoapDocumentMethod("http://tempuri.org/EnumerateSQLServerInstances")]
        public string EnumerateSQLServerInstances() { return Call("EnumerateSQLServerInstances"); }

        [SoapDocumentMethod("http://tempuri.org/EnumerateSharePointDatabases")]
        public string EnumerateSharePointDatabases(string sqlServerInstance) { return Call("EnumerateSharePointDatabases", sqlServerInstance); }

        [SoapDocumentMethod("http://tempuri.org/UpdateSiteCollectionProperties")]
        public string UpdateSiteCollectionProperties(string sCProperties) { return Call("UpdateSiteCollectionProperties", sCProperties); }

        [SoapDocumentMethod("http://tempuri.org/GetSharePointGroupMembers")]
        public string GetSharePointGroupMembers(string sSpGroupName, string sUrlOfSecuredObject, bool bExpandADGroups)
        { return Call("GetSharePointGroupMembers", sSpGroupName, sUrlOfSecuredObject, bExpandADGroups); }

        [SoapDocumentMethod("http://tempuri.org/CheckSPUser")]
        public string CheckSPUser(string loginName, string siteUrl) { return Call("CheckSPUser", loginName, siteUrl); }

        [SoapDocumentMethod("http://tempuri.org/EnumerateAlerts")]
        public string EnumerateAlerts(string spWebSiteUrl, bool includeSubWebs, int maxRows) { return Call("EnumerateAlerts", spWebSiteUrl, includeSubWebs, maxRows); }

        [SoapDocumentMethod("http://tempuri.org/GetAlert")]
        public string GetAlert(Guid alertId, string siteUrl) { return Call("GetAlert", alertId, siteUrl); }

        [SoapDocumentMethod("http://tempuri.org/UpdateAlert")]
        public string UpdateAlert(SharePointAlert alert) { return Call("UpdateAlert", alert); }

        [SoapDocumentMethod("http://tempuri.org/DeleteSharePointAlert")]
        public string DeleteSharePointAlert(string spWebSiteUrl, Guid AlertId) { return Call("DeleteSharePointAlert", spWebSiteUrl, AlertId); }

        [SoapDocumentMethod("http://tempuri.org/CleanRecycleBin")]
        public string CleanRecycleBin(string sDocLib, string FileNameToMatch) { return Call("CleanRecycleBin", sDocLib, FileNameToMatch); }

        [SoapDocumentMethod("http://tempuri.org/ExportWeb")]
        public string ExportWeb(string siteUrl, bool includeSubWebs, bool includeUserSecuity, int cabSizeInBytes, bool fileCompression)
        { return Call("ExportWeb", siteUrl, includeSubWebs, includeUserSecuity, cabSizeInBytes, fileCompression); }

        [SoapDocumentMethod("http://tempuri.org/ExportCheckStatus")]
        public string ExportCheckStatus(string jobName) { return Call("ExportCheckStatus", jobName); }

        [SoapDocumentMethod("http://tempuri.org/ExportFileSize")]
        public string ExportFileSize(string jobName) { return Call("ExportFileSize", jobName); }

        [SoapDocumentMethod("http://tempuri.org/ExportGetCmpFileByByteRange")]
        public string ExportGetCmpFileByByteRange(string jobName, string cmpFileName, int byteRangeStart, int byteRangeEnd)
        { return Call("ExportGetCmpFileByByteRange", jobName, cmpFileName, byteRangeStart, byteRangeEnd); }

        [SoapDocumentMethod("http://tempuri.org/ExportDeleteCmpFiles")]
        public string ExportDeleteCmpFiles(string jobName) { return Call("ExportDeleteCmpFiles", jobName); }
    }
}
