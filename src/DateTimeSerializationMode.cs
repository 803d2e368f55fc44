namespace Garvilor.Dnn.JQuery {
	/// <summary>
	/// Defines how a <see cref="DateTime" /> value should be serialized.
	/// </summary>
	public enum DateTimeSerializationMode {
		/// <summary>
		/// The value is serialized as-is.
		/// </summary>
		DateTime,

		/// <summary>
		/// The value is serialized as a string in the DateOnly format.
		/// </summary>
		DateOnly
	}
}
