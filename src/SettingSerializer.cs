/*
 * Turns a control's annotated members into a script object literal for client-side options.
 * FetchSettings walks the object's fields and then its properties by reflection. It copies each
 * member marked with SettingAttribute into a name-to-value dictionary unless the value equals the
 * member's declared default, and it recurses into members marked with SettingGroupAttribute so
 * that their settings merge into the same dictionary. Serialize then writes that dictionary,
 * dispatching on each value's runtime type and recursing into nested dictionaries and collections.
 * Text is written through a StringWriter using the invariant culture, so the output of numbers
 * does not depend on the server's locale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web.UI;

namespace Garvilor.Dnn.JQuery
{
    /// <remarks>
    /// Reflection based JSON settings serializer.
    /// </remarks>
    public static class SettingSerializer
    {
        /// <summary>
        /// Visits public and nonpublic instance fields before properties. A later member that maps
        /// to the same setting name overwrites the earlier entry. A null object adds nothing, which
        /// also ends the recursion for a group member whose value is null.
        /// </summary>
        private static void FetchSettings(object obj, IDictionary<string, object> settings)
        {
            if (null == obj)
                return;

            Type objType = obj.GetType();

            foreach (MemberInfo member in objType.GetFields(BindingFlags.NonPublic | BindingFlags.Public |
                                                            BindingFlags.Instance | BindingFlags.GetField)
                                                 .Cast<MemberInfo>()
                                                 .Concat(objType.GetProperties(BindingFlags.NonPublic |
                                                                               BindingFlags.Public | BindingFlags.Instance |
                                                                               BindingFlags.GetProperty)
                                                                .Cast<MemberInfo>()))
            {
                // SingleOrDefault throws InvalidOperationException if a member carries more than
                // one SettingAttribute.
                var attrib = member.GetCustomAttributes(typeof(SettingAttribute), true)
                                   .SingleOrDefault() as SettingAttribute;

                if (null != attrib)
                {
                    string settingName = member.Name;

                    // A non-empty SettingName replaces the member name as the dictionary key.
                    if (!string.IsNullOrEmpty(attrib.SettingName))
                    {
                        settingName = attrib.SettingName;
                    }


                    object val;
                    var field = member as FieldInfo;

                    if (null != field)
                    {
                        val = field.GetValue(obj);
                    }
                    else
                    {
                        var prop = (PropertyInfo)member;
                        // Passing null as the index arguments reads an ordinary, non-indexed
                        // property.
                        val = prop.GetValue(obj, null);
                    }

                    // See if there is a default value associated with it,
                    // and if there is don't put it in the script.

                    object defaultValue = null;
                    // The comparison below uses the boxed default's Equals, so the types must
                    // match. A [DefaultValue(10)] on an int that holds 10 is omitted, but on a
                    // long that holds 10 the int default does not equal the long, and the value is
                    // written.
                    var defaultAttrib = member.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true).SingleOrDefault() as System.ComponentModel.DefaultValueAttribute;

                    if (null != defaultAttrib)
                    {
                        defaultValue = defaultAttrib.Value;
                    }

                    // Pay special attention to ClientEventHandler. It can contain javascript that
                    // is represented in a string and should be used as is.
                    if ((defaultValue == null && val == null) || (defaultValue != null && defaultValue.Equals(val)))
                    {
                        // Don't store the default value. This reduces the script size.
                    }
                    else
                    {
                        // Store null explicitly because the browser handles a null different than undefined.
                        if (null == val)
                        {
                            // This is reached only when the declared default is non-null, because
                            // a null value with no default was skipped above.
                            settings[settingName] = null;
                        }
                        else
                        {
                            if (val is ClientEventHandler)
                            {
                                var handler = (ClientEventHandler)val;
                                // A handler is compared by its FunctionBody text, not by the
                                // handler object itself. The continue skips to the next member
                                // without storing anything.
                                if ((defaultValue == null && string.IsNullOrEmpty(handler.FunctionBody)) ||
                                                          (defaultValue != null && defaultValue.Equals(handler.FunctionBody)))
                                {
                                    // The handler is empty or unchanged, so leave it out.
                                    continue;
                                }
                            }

                            var valType = val.GetType();

                            // Enums are written by member name unless that member has a
                            // SerializeAsAttribute. A flags combination with no single name is
                            // written as its member names joined by ", ".
                            if (valType.IsEnum)
                            {
                                // Enum.GetName returns null when the value matches no single
                                // member. ToString then supplies the text, GetField finds no field
                                // by that name, and the SerializeAs lookup is skipped. A member
                                // whose SerializeAsAttribute.Value is "fast" is stored as the
                                // string "fast".
                                string enumName = System.Enum.GetName(valType, val) ?? val.ToString();
                                FieldInfo enumField = valType.GetField(enumName);
                                var serializeAttrib = (null == enumField) ? null : enumField.GetCustomAttributes(typeof(SerializeAsAttribute), false).Cast<SerializeAsAttribute>().SingleOrDefault();
                                settings[settingName] = (serializeAttrib == null) ? enumName : serializeAttrib.Value;
                            }
                            else if (null != valType.GetInterface(typeof(ISettingSerializable).FullName))
                            {
                                // The interface is matched by its full name through GetInterface.
                                // A value whose IncludeSetting is false is left out. An included
                                // value is stored as the object itself and is later written
                                // through its own ToJson.
                                if (((ISettingSerializable)val).IncludeSetting)
                                {
                                    settings[settingName] = val;
                                }
                            }
                            else if (null != valType.GetInterface(typeof(IDictionary).FullName))
                            {
                                var dict = (IDictionary)val;

                                // Empty dictionaries are dropped only in Omit mode. In any other
                                // mode an empty one is still stored and is later written as an
                                // empty object or an empty array.
                                if (attrib.EmptyValueSerializationMode == EmptyValueSerializationMode.Omit && dict.Count <= 0)
                                {
                                    continue;
                                }

                                // KeysOnly and ValuesOnly store the key or value collection, which
                                // Serialize writes as an array. A mode outside these three stores
                                // nothing.
                                switch (attrib.DictionarySerializationMode)
                                {
                                    case DictionarySerializationMode.Normal:
                                        settings[settingName] = dict;
                                        break;
                                    case DictionarySerializationMode.KeysOnly:
                                        settings[settingName] = dict.Keys;
                                        break;
                                    case DictionarySerializationMode.ValuesOnly:
                                        settings[settingName] = dict.Values;
                                        break;

                                }
                            }
                            else if (null != valType.GetInterface(typeof(IList).FullName))
                            {
                                // This check comes after IDictionary, so a type that implements
                                // both is treated as a dictionary. Arrays implement IList and are
                                // handled here.
                                var list = (IList)val;

                                if (attrib.EmptyValueSerializationMode == EmptyValueSerializationMode.Omit && list.Count <= 0)
                                {
                                    continue;
                                }

                                settings[settingName] = list;
                            }
                            else if (val is string)
                            {
                                var strVal = (string)val;

                                // With CanContainBools, "true" and "false" in any case become
                                // booleans.
                                if ((attrib.StringValueOptions & StringValueOptions.CanContainBools) != 0)
                                {
                                    // For example, "TRUE" or "False" becomes a boolean, while
                                    // "yes" stays a string.
                                    if (strVal.Equals(Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        settings[settingName] = true;
                                        continue;
                                    }
                                    else if (strVal.Equals(Boolean.FalseString, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        settings[settingName] = false;
                                        continue;
                                    }
                                }
                                settings[settingName] = val;
                            }
                            else if (val is DateTime)
                            {
                                var time = (DateTime)val;

                                // DateOnly stores the date at midnight, which Serialize then
                                // writes in the three-argument new Date form.
                                if (attrib.DateTimeSerializationMode == DateTimeSerializationMode.DateOnly)
                                {

                                    settings[settingName] = time.Date;
                                }
                                else
                                    settings[settingName] = time;
                            }
                            else
                                settings[settingName] = val;

                        }
                    }
                }
                else
                {
                    // Group members are considered only when the member has no SettingAttribute.
                    // Their value is read in the same way as above, and its settings are merged
                    // into this dictionary under their own names, with no prefix.
                    var groupAttrib = member.GetCustomAttributes(typeof(SettingGroupAttribute), true).SingleOrDefault() as SettingGroupAttribute;
                    if (null != groupAttrib)
                    {
                        object val;

                        var field = member as FieldInfo;

                        if (null != field)
                        {
                            val = field.GetValue(obj);
                        }
                        else
                        {
                            var prop = (PropertyInfo)member;
                            val = prop.GetValue(obj, null);
                        }

                        FetchSettings(val, settings);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh dictionary for the control. Pass the result to Serialize to get the
        /// script text.
        /// </summary>
        public static Dictionary<string, object> FetchSettings(Control control)
        {
            if (null == control)
                throw new ArgumentNullException("control");

            Dictionary<string, object> settings = new Dictionary<string, object>();
            FetchSettings(control, settings);
            return settings;
        }

        /// <summary>
        /// Writes a script literal rather than strict JSON. Strings are single-quoted and encoded
        /// for a script string literal. Handler text is written raw as code.
        /// </summary>
        private static void Serialize(TextWriter writer, object value)
        {
            if (null == value)
            {
                writer.Write("null");
                return;
            }

            // The order of these checks matters. Custom serializers and handlers are tested first,
            // and IDictionary is tested before ICollection because a dictionary is also a
            // collection and would otherwise be written as an array. A type not listed here, such
            // as char or Guid, throws ArgumentException.
            if (value is ISettingSerializable)
            {
                writer.Write(((ISettingSerializable)value).ToJson());
            }
            else if (value is ClientEventHandler)
            {
                writer.Write(value.ToString());
            }
            else if (value is IDictionary)
            {
                writer.Write('{');
                Serialize(writer, (IDictionary)value);
                writer.Write('}');
            }
            else if (value is ICollection)
            {
                writer.Write('[');
                Serialize(writer, (ICollection)value);
                writer.Write(']');
            }
            else if (value is Boolean)
            {
                writer.Write((Boolean)value ? "true" : "false");
            }
            else if (value is Byte || value is SByte || value is Int16 || value is UInt16 || value is Int32 || value is UInt32 || value is Int64 || value is UInt64 || value is Double || value is Single || value is Decimal)
            {
                // TextWriter.Write(object) formats with the writer's FormatProvider. The public
                // entry points set that to the invariant culture, so 1.5 is written as 1.5 rather
                // than 1,5.
                writer.Write(value);
            }
            else if (value is String)
            {
                writer.Write('\'');
                // JavaScriptStringEncode escapes quotes, backslashes and control characters. The
                // single quotes around the result are added here.
                writer.Write(System.Web.HttpUtility.JavaScriptStringEncode((String)value));
                writer.Write('\'');
            }
            else if (value is DateTime)
            {
                DateTime timeVal = (DateTime)value;

                // JavaScript Date months are zero-based, hence Month - 1: a value in March at
                // 14:30:00 writes month 2 followed by 14, 30, 0. Milliseconds alone select the
                // six-argument form, but they are not themselves written.
                if (timeVal.Hour > 0 || timeVal.Minute > 0 || timeVal.Second > 0 || timeVal.Millisecond > 0)
                    writer.Write("new Date({0}, {1}, {2}, {3}, {4}, {5})", timeVal.Year, timeVal.Month - 1, timeVal.Day, timeVal.Hour, timeVal.Minute, timeVal.Second);
                else
                    writer.Write("new Date({0}, {1}, {2})", timeVal.Year, timeVal.Month - 1, timeVal.Day);

            }
            else
                throw new ArgumentException("value's type is not supported.", "value");
        }

        /// <summary>
        /// Writes the items with commas between them and no trailing comma. An empty collection
        /// writes nothing, so the caller's brackets give [].
        /// </summary>
        private static void Serialize(TextWriter writer, ICollection collection)
        {
            bool firstIter = true;

            foreach (object item in collection)
            {
                if (!firstIter)
                    writer.Write(",");

                firstIter = false;
                Serialize(writer, item);
            }
        }

        private static void Serialize(TextWriter writer, IDictionary settings)
        {
            bool firstIter = true;

            foreach (DictionaryEntry entry in settings)
            {
                if (!firstIter)
                    writer.Write(',');

                firstIter = false;

                // Keys must be strings and are written unquoted as they stand, so the key
                // "autoOpen" produces autoOpen:. A non-string key throws after the earlier entries
                // have already been written to the writer.
                var keyStr = entry.Key as string;
                if (null == keyStr)
                    throw new ArgumentException("Dictionary keys must be strings for json serialization.", "settings");

                writer.Write(entry.Key);
                writer.Write(':');

                Serialize(writer, entry.Value);
            }
        }

        /// <summary>
        /// An empty dictionary yields an empty string rather than {}. Because Dictionary is also an
        /// IDictionary, overload resolution picks the entry-writing overload, which writes no
        /// braces of its own.
        /// </summary>
        public static string Serialize(Dictionary<string, object> settings)
        {
            StringBuilder builder = new StringBuilder();

            if (settings.Count > 0)
            {
                builder.Append('{');
                // StringWriter writes straight into the builder without buffering, so the closing
                // brace appended next lands after all the entries.
                Serialize(new StringWriter(builder, CultureInfo.InvariantCulture), settings);

                builder.Append('}');
            }

            return builder.ToString();
        }

        /// <summary>
        /// Serializes any supported value on its own. Unlike Serialize(Dictionary), a dictionary
        /// passed here is wrapped in braces even when it is empty, giving {}, and null gives null.
        /// </summary>
        public static string SerializeValue(object value)
        {
            StringBuilder builder = new StringBuilder();

            using (StringWriter writer = new StringWriter(builder, CultureInfo.InvariantCulture))
            {
                Serialize(writer, value);
            }

            return builder.ToString();
        }
    }

}
