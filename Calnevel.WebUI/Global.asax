<%@ Application Codebehind="Global.asax.cs" Inherits="Calnevel.WebUI.MvcApplication" Language="C#" %>
