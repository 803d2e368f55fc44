namespace Garvilor.Dnn.JQuery.UI
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Renders a jQuery UI slider.
	/// </summary>
	[ParseChildren(true)]
	public class Slider : TextBox
	{
		/// <summary>
		/// Set by the Value setter and cleared in LoadPostData, so a posted-back value is read from
		/// Text rather than from an earlier assignment.
		/// </summary>
		double? setValue;
		double parsedValue;
		double? setLowValue;
		double parsedLowValue;
		double? setHighValue;
		double parsedHighValue;

		double max = 100;
		double min = 0;
		SliderOrientation orientation = SliderOrientation.Auto;
		SliderRange range = SliderRange.None;
		double step = 1;

		readonly ClientEventDefinitions clientEvents = new ClientEventDefinitions();

		/// <summary>
		/// Raised before the jQuery slider plugin is injected onto the page and
		/// can be used to customize the settings based on the other settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler<SettingsEventArgs> ApplyingSettings;

		private string _themeName;

		/// <summary>
		/// The JQueryUI theme to be applied, if any.
		/// </summary>
		public string ThemeName
		{
			get { return _themeName; }
			set { _themeName = value; }
		}
		/// <summary>
		/// Gets the client id of the actual slider element which is rendered.
		/// </summary>
		/// <value>The client id.</value>
		public string SliderClientId
		{
			// Builds the id of the visible div; the text box keeps ClientID and is hidden on the
			// client once the slider starts.
			get { return ClientID + ClientIDSeparator + "slider"; }
		}

		/// <summary>
		/// Gets or sets the value of the slider.
		/// </summary>
		/// <remarks>
		/// Reading this property attempts to parse the value from the text property of the textbox. This
		/// should reflect any changes that occur in the browser.
		/// </remarks>
		/// <value>The value.</value>
		public double Value
		{
			get
			{
				// An assigned value wins over Text until postback data is loaded, and both are
				// clamped to Min..Max.
				if (setValue.HasValue)
					return SanitizeValue(setValue.Value);

				TryParseValue();
				return SanitizeValue(parsedValue);
			}
			set { setValue = value; }
		}

		/// <summary>
		/// Gets or sets the low value of the slider, if <see cref="Range"/> is set to
		/// <see cref="SliderRange.Range"/>.
		/// </summary>
		/// <remarks>
		/// Reading this property attempts to parse the value from the text property of the textbox. This
		/// should reflect any changes that occur in the browser.
		/// </remarks>
		/// <value>The low value.</value>
		public double LowValue
		{
			get
			{
				if (setLowValue.HasValue)
					return SanitizeValue(setLowValue.Value);

				TryParseLowHighValue();
				return SanitizeValue(parsedLowValue);
			}
			set { setLowValue = value; }
		}

		/// <summary>
		/// Gets or sets the high value of the slider, if <see cref="Range"/> is set to
		/// <see cref="SliderRange.Range"/>.
		/// </summary>
		/// <remarks>
		/// Reading this property attempts to parse the value from the text property of the textbox. This
		/// should reflect any changes that occur in the browser.
		/// </remarks>
		/// <value>The high value.</value>
		public double HighValue
		{
			get
			{
				if (setHighValue.HasValue)
					return SanitizeValue(setHighValue.Value);

				TryParseLowHighValue();
				return SanitizeValue(parsedHighValue);
			}
			set { setHighValue = value; }
		}

		[Setting("animate")]
		[DefaultValue(false)]
		public bool Animate { get; set; }

		[Setting("max")]
		[DefaultValue(100.0)]
		public double Max
		{
			get { return max; }
			// Raising Max below Min moves Min down with it, so Min <= Max always holds; with Min
			// 10, setting Max to 5 gives Min 5 and Max 5.
			set
			{
				max = value;
				min = Math.Min(min, value);
			}
		}

		[Setting("min")]
		[DefaultValue(0.0)]
		public double Min
		{
			get { return min; }
			// Mirrors Max: setting Min above Max moves Max up with it, so Min 150 with Max 100
			// gives both 150.
			set
			{
				min = value;
				max = Math.Max(max, value);
			}
		}

		[Setting("orientation")]
		[DefaultValue(SliderOrientation.Auto)]
		public SliderOrientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		[Setting("range")]
		[DefaultValue(SliderRange.None)]
		public SliderRange Range
		{
			get { return range; }
			set { range = value; }
		}

		[Setting("step")]
		[DefaultValue(1.0)]
		public double Step
		{
			get { return step; }
			set { step = value; }
		}

		[SettingGroup]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ClientEventDefinitions ClientEvents
		{
			get { return clientEvents; }
		}

		protected virtual void OnApplyingSettings(SettingsEventArgs e)
		{
			if (null != ApplyingSettings) {
				ApplyingSettings(this, e);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			JQueryUI.RegisterJQueryUI(this.Page);
			base.OnInit(e);
		}

		protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool result = base.LoadPostData(postDataKey, postCollection);
			// Dropping the assigned values makes the getters reparse Text, so the posted slider
			// position replaces any value set in markup or code.
			setValue = null;
			setLowValue = null;
			setHighValue = null;
			return result;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// A hidden control registers no script, so a slider is never created for a text box
			// that was not rendered.
			if (Visible) {
				bool isRange = Range == SliderRange.Range;
				// Determine other settings
				Dictionary<string, object> settings = SettingSerializer.FetchSettings(this);
				if (isRange) {
					// The change handler copies both handles into the hidden text box as
					// "low;high", the format TryParseLowHighValue reads back on postback; the
					// user's Change script is wrapped with it.
					settings["change"] = new ClientEventHandler(ClientEvents.ChangeHandler, String.Format(CultureInfo.InvariantCulture, "jQuery('#{0}').val(ui.values[0] + ';' + ui.values[1]);", this.ClientID));
					double v1 = this.LowValue;
					double v2 = this.HighValue;
					// Values are ordered low then high, because the values array read back is
					// taken as [low, high].
					settings["values"] = new List<double> { Math.Min(v1, v2), Math.Max(v1, v2) };
				} else {
					settings["change"] = new ClientEventHandler(ClientEvents.ChangeHandler, String.Format(CultureInfo.InvariantCulture, "jQuery('#{0}').val(ui.value);", this.ClientID));
					settings["value"] = Value;
				}
				// Runs after the computed entries are added, so handlers can read or replace
				// value, values and change before serialization.
				OnApplyingSettings(new SettingsEventArgs(settings));
				string serializedSettings = SettingSerializer.Serialize(settings);

				// The text box is hidden only after the slider is created, so without script the
				// plain input stays usable.
				JQuery.RegisterJQueryOnDocumentReadyBlock(this.Page, String.Format(CultureInfo.InvariantCulture, "$('#{0}').slider({1});$('#{2}').hide()", SliderClientId, serializedSettings, this.ClientID));
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string themeName = ThemeName;
			if (string.IsNullOrEmpty(themeName))
			{
				themeName = JQueryUI.GetDefaultJQueryUITheme(this.Page);
			}

			// The theme class is put on a wrapper div; the closing tag at the end is written under
			// the same condition so the markup stays balanced.
			if (!string.IsNullOrEmpty(themeName))
			{				
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "jquery-ui-" + themeName);
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
			}

			// Text is refreshed from the current values before rendering so the hidden input posts
			// back what the slider shows; invariant culture keeps "." as the separator for the
			// parser.
			this.Text = Range == SliderRange.Range
				? String.Format(CultureInfo.InvariantCulture, "{0};{1}", this.LowValue, this.HighValue)
				: Value.ToString(CultureInfo.InvariantCulture);

			base.Render(writer);

			writer.AddAttribute(HtmlTextWriterAttribute.Id, SliderClientId);
			if (!string.IsNullOrEmpty(this.CssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
			if (!this.Width.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString(CultureInfo.InvariantCulture));
			if (!this.Height.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString(CultureInfo.InvariantCulture));

			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();

			if (!string.IsNullOrEmpty(themeName))
			{
				writer.RenderEndTag();
			}
		}

		double SanitizeValue(double value)
		{
			// Clamps to Min..Max; with Min 0 and Max 100, 150 becomes 100 and -3 becomes 0.
			return Math.Min(Math.Max(value, Min), Max);
		}

		void TryParseValue()
		{
			double coercedValue;
			// In range mode Text holds "low;high", which is not a single number, so the single
			// value falls back to 0.
			if (Range != SliderRange.Range && Double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out coercedValue)) {
				parsedValue = coercedValue;
			} else {
				parsedValue = 0;
			}
		}

		void TryParseLowHighValue()
		{
			if (Range == SliderRange.Range) {
				// RemoveEmptyEntries makes ";5" or "5;" yield one part, which fails the two-part
				// check and gives 0 for both.
				string[] values = Text.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

				if (values.Length == 2) {
					double coercedValue1;
					double coercedValue2;
					if (Double.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out coercedValue1) && Double.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out coercedValue2)) {
						// Handles posted in either order are swapped into low and high; "80;20"
						// gives 20 and 80.
						parsedLowValue = Math.Min(coercedValue1, coercedValue2);
						parsedHighValue = Math.Max(coercedValue1, coercedValue2);
						return;
					}
				}
			}
			parsedLowValue = 0;
			parsedHighValue = 0;
		}

		#region Child Classes
		public sealed class ClientEventDefinitions
		{
			[Setting("start")]
			internal ClientEventHandler StartHandler
			{
				// Each handler takes the jQuery UI callback arguments event and ui, so the Change
				// script can read ui.value or ui.values.
				get { return new ClientEventHandler("event,ui", this.Start); }
			}

			[Category(@"Behavior")]
			[Localizable(false)]
			[PersistenceMode(PersistenceMode.InnerProperty)]
			[Browsable(true)]
			[EditorBrowsable(EditorBrowsableState.Always)]
			public string Start { get; set; }

			[Setting("slide")]
			internal ClientEventHandler SlideHandler
			{
				get { return new ClientEventHandler("event,ui", this.Slide); }
			}

			[Category(@"Behavior")]
			[Localizable(false)]
			[PersistenceMode(PersistenceMode.InnerProperty)]
			[Browsable(true)]
			[EditorBrowsable(EditorBrowsableState.Always)]
			public string Slide { get; set; }

			[Setting("change")]
			internal ClientEventHandler ChangeHandler
			{
				get { return new ClientEventHandler("event,ui", this.Change); }
			}

			[Category(@"Behavior")]
			[Localizable(false)]
			[PersistenceMode(PersistenceMode.InnerProperty)]
			[Browsable(true)]
			[EditorBrowsable(EditorBrowsableState.Always)]
			public string Change { get; set; }

			[Setting("stop")]
			internal ClientEventHandler StopHandler
			{
				get { return new ClientEventHandler("event,ui", this.Stop); }
			}

			[Category(@"Behavior")]
			[Localizable(false)]
			[PersistenceMode(PersistenceMode.InnerProperty)]
			[Browsable(true)]
			[EditorBrowsable(EditorBrowsableState.Always)]
			public string Stop { get; set; }

			internal ClientEventDefinitions() { }
		}
		#endregion
	}
}
