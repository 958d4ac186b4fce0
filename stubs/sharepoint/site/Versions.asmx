<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Versions" %>
