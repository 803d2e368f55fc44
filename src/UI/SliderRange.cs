namespace Garvilor.Dnn.JQuery.UI {
	/// <summary>
	/// Specifies whether the control should display a single value or a range
	/// of values.
	/// </summary>
	public enum SliderRange {

		/// <summary>
		/// No range - only a single handle.
		/// </summary>
		[SerializeAs(false)]
		None,

		/// <summary>
		/// Renders a 'grability' minimum indicator of the slider's <see cref="Slider.Value" />.
		/// </summary>
		[SerializeAs("min")]
		Min,

		/// <summary>
		/// Renders a 'grability' maximum indicator of the slider's <see cref="Slider.Value" />.
		/// </summary>
		[SerializeAs("max")]
		Max,

		/// <summary>
		/// Offers two independent 'grability points', between which values may be set.
		/// </summary>
		[SerializeAs(true)]
		Range
	}
}
