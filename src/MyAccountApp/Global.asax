<%@ Application Inherits="MyAccountApp.MvcApplication" %>
