<%@ Page Language="C#" %>
<%-- The example's page, served at {listen path}hello by AspxPathHandler (see telrara.config). --%>
<!DOCTYPE html>
<html>
<head><title>Hello</title></head>
<body><h1>Hello from <%= CALRIBEX.TELRARA.Application.Configuration.ApplicationName %></h1></body>
</html>
