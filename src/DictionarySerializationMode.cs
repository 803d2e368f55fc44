namespace Garvilor.Dnn.JQuery {
	/// <summary>
	/// Defines how a <see cref="IDictionary" /> should be serialized.
	/// </summary>
	public enum DictionarySerializationMode {
		/// <summary>
		/// Both the key and the value are serialized as objects.
		/// </summary>
		Normal,

		/// <summary>
		/// Only the dictionary keys are serialized. The values are ignored.
		/// </summary>
		KeysOnly,

		/// <summary>
		/// Only the dictionary values are serialized. The keys are ignored.
		/// </summary>
		ValuesOnly
	}
}
