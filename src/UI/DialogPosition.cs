namespace Garvilor.Dnn.JQuery.UI {
	/// <summary>
	/// Describes where relative on the screen to position the <a href="http://docs.jquery.com/UI/Dialog">Dialog</a>'s upper-left corner.
	/// </summary>
	public enum DialogPosition {
		/// <summary>
		/// Open dialog centered on screen.
		/// </summary>
		[SerializeAs("center")]
		Center,

		/// <summary>
		/// Open dialog with left side of dialog touching the left side of the screen.
		/// </summary>
		[SerializeAs("left")]
		Left,

		/// <summary>
		/// Open dialog with right side of dialog touching the right side of the screen.
		/// </summary>
		[SerializeAs("right")]
		Right,

		/// <summary>
		/// Open dialog with top side of dialog touching the top side of the screen.
		/// </summary>
		[SerializeAs("top")]
		Top,

		/// <summary>
		/// Open dialog with bottom side of dialog touching the bottom side of the screen.
		/// </summary>
		[SerializeAs("bottom")]
		Bottom,

		/// <summary>
		/// Open dialog at a specific x/y coordinate.
		/// </summary>
		Custom
	}

}
