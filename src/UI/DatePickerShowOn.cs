namespace Garvilor.Dnn.JQuery.UI {
	/// <summary>
	/// Defines values for the <c><a href="http://docs.jquery.com/UI/Datepicker#option-showon">showOn</a></c>
	/// datepicker option.
	/// </summary>
	public enum DatePickerShowOn {

		/// <summary>
		/// Only pop up the input field when it is focused.
		/// </summary>
		[SerializeAs("focus")]
		Focus,

		/// <summary>
		/// Only show a small button image next to the input field, clicking
		/// which will pop up the datepicker.
		/// </summary>
		[SerializeAs("button")]
		Button,

		/// <summary>
		/// Display the datepicker on focus, and a button that can be clicked
		/// to pop up the datepicker.
		/// </summary>
		[SerializeAs("both")]
		Both
	}

}
