<%@ Page Language="C#" Inherits="Garvilor.Dnn.JQuery.Tests.TestPage" %>
<%@ Register TagPrefix="jq" Namespace="Garvilor.Dnn.JQuery.UI" Assembly="Garvilor.Dnn.JQuery" %>
<html>
<head runat="server"><title>Slider</title></head>
<body><form id="form" runat="server">
<jq:Slider ID="Single" runat="server" Max="50" Value="20" CssClass="knob" Width="200px">
  <ClientEvents Change="changed();" Stop="stopped();" />
</jq:Slider>
<jq:Slider ID="Pair" runat="server" Range="Range" LowValue="10" HighValue="30" ThemeName="redmond" />
</form></body>
</html>
