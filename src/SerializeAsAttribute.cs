/*
 * Marks a field with one arbitrary object value, fixed at construction; only one such attribute is
 * allowed per field.
 */
using System;

namespace Garvilor.Dnn.JQuery
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class SerializeAsAttribute : Attribute
    {
        public object Value { get; private set; }

        public SerializeAsAttribute(object value)
        {
            Value = value;
        }
    }
}
