namespace Garvilor.Dnn.JQuery {
	using System;
	using System.Globalization;
	using CultureInfo = System.Globalization.CultureInfo;

	/// <summary>
	/// Defines the way that String values (using the <c>SettingSerializer</c>) are to
	/// be serialized.
	/// </summary>
	[Flags]
	public enum StringValueOptions {
		/// <summary>
		/// No special handling. All values will be serialized as <c>String</c>s.
		/// </summary>
		Normal = 0x00,

		/// <summary>
		/// Boolean values passed as <c>String</c>s will be serialized as Booleans
		/// rather than <c>String</c>s if they match (case-agnostically). This does not
		/// apply where the <see cref="String" /> is set explicitly.
		/// </summary>
		/// <seealso cref="CultureInfo.InvariantCulture" />
		/// <seealso cref="Boolean.FalseString" />
		/// <seealso cref="Boolean.TrueString" />
		CanContainBools = 0x01
	}
}
