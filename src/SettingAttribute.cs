using System;

namespace Garvilor.Dnn.JQuery
{
    /// <summary>
    /// Marks a field or property, once each, as a setting that SettingSerializer copies into the
    /// settings map, under SettingName or, when that is empty, the member name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SettingAttribute : Attribute
    {
        public string SettingName { get; private set; }
        public EmptyValueSerializationMode EmptyValueSerializationMode { get; set; }
        public DictionarySerializationMode DictionarySerializationMode { get; set; }
        public StringValueOptions StringValueOptions { get; set; }
        public DateTimeSerializationMode DateTimeSerializationMode { get; set; }

        public SettingAttribute(string settingName)
        {
            SettingName = settingName;
        }
    }
}
