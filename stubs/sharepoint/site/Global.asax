<%@ Application Language="C#" Inherits="Microsoft.SharePoint.SoapServer.SiteApplication" %>
