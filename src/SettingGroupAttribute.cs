using System;

namespace Garvilor.Dnn.JQuery
{
    /// <summary>
    /// Marks a field or property whose value SettingSerializer walks for further settings, which
    /// land in the same map as its owner's.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class SettingGroupAttribute : Attribute
    {
    }
}
