namespace Garvilor.Dnn.JQuery.UI {
	/// <summary>
	/// Describes whether the slider is rendered in a horizontal or a vertical
	/// direction.
	/// </summary>
	public enum SliderOrientation {

		/// <summary>
		/// Automatically determines the slider's orientation based on the
		/// dimensions of the <see cref="Control.ClientID" /> DIV.
		/// </summary>
		[SerializeAs("auto")]
		Auto,

		/// <summary>
		/// Forces the slider to display horizontal, attached to the containing Div.
		/// </summary>
		[SerializeAs("horizontal")]
		Horizontal,

		/// <summary>
		/// Forces the slider to display vertical, attached to the containing Div.
		/// </summary>
		[SerializeAs("vertical")]
		Vertical
	}
}
