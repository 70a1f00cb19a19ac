<%@ Application Inherits="AutoSearch.MvcApplication" Language="C#" %>
