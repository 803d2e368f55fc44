<%@ Page Language="C#" Inherits="Garvilor.Dnn.JQuery.Tests.TestPage" %>
<html>
<head runat="server"><title>Test</title></head>
<body><form id="form" runat="server"></form></body>
</html>
