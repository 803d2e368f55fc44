namespace Garvilor.Dnn.JQuery {
	using System;

	/// <summary>
	/// An interface, implementable by any type for advanced serialization support.
	/// </summary>
	public interface ISettingSerializable {

		/// <summary>
		/// Whether the setting should be excluded entirely.
		/// </summary>
		/// <value><c>true</c> if the setting is to be included, otherwise <c>false</c>.</value>
		bool IncludeSetting {
			// Lets a value leave itself out of the serialized settings entirely instead of being
			// written as null or a default.
			get;
		}

		/// <summary>
		/// Serializes the value to its JSON representation.
		/// </summary>
		/// <returns>A <see cref="String" /> containing the serialized version of the
		/// value.</returns>
		string ToJson();
	}
}
