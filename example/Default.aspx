<%@ Page Language="C#" %>
<%@ Register TagPrefix="jq" Namespace="Garvilor.Dnn.JQuery.UI" Assembly="Garvilor.Dnn.JQuery" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			Posted.Text = string.Format("Value {0}, LowValue {1}, HighValue {2}", Volume.Value, Price.LowValue, Price.HighValue);
	}
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Garvilor.Dnn.JQuery sliders</title></head>
<body>
<form id="form" runat="server">
	<p>Volume: <span id="volume"></span></p>
	<jq:Slider ID="Volume" runat="server" Max="10" Value="3" Width="300px">
		<ClientEvents Change="jQuery('#volume').text(ui.value);" />
	</jq:Slider>
	<p>Price range:</p>
	<jq:Slider ID="Price" runat="server" Range="Range" LowValue="20" HighValue="60" Width="300px" />
	<p><asp:Button ID="Send" runat="server" Text="Send" /></p>
	<p><asp:Label ID="Posted" runat="server" /></p>
</form>
</body>
</html>
