namespace Garvilor.Dnn.JQuery {
	/// <summary>
	/// Defines how a <c>NULL</c> value should be serialized.
	/// </summary>
	public enum EmptyValueSerializationMode {
		/// <summary>
		/// Explicitly emits a <c>null</c> value.
		/// </summary>
		Emit,

		/// <summary>
		/// The value is skipped entirely, causing it to be set to its default
		/// value once the object is deserialized.
		/// </summary>
		Omit
	}
}
