<%@ WebService Language="C#" Class="Melretro.SharePoint.WebService.SharePointService" %>
