using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Garvilor.Dnn.JQuery.UI {
	/// <summary>
	/// Summary description for TabPane.
	/// </summary>
	[ToolboxData("<{0}:TabPane runat=\"server\"></{0}:TabPane>")]
	public class TabPane : View {
		private string _title;
		private bool _disabled;
		private bool _visible = true;

		public string Title { get { return _title; } set { _title = value; } }
		public bool Disabled { get { return _disabled; } set { _disabled = value; } }

		public override bool Visible {
			get {
				// Once parented, the pane ignores its own flag and mirrors the containing
				// control's visibility.
				if (Parent == null) {
					return _visible;
				} else {
					return Parent.Visible;
				}
			}
			// The stored flag is only reported while unparented; View's own setter always throws.
			set {
				_visible = value;
			}
		}
	}
}
