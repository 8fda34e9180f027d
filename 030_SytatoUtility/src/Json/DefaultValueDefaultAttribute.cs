using System;
using System.ComponentModel;

namespace Sytato.Utility.Json
{
    /// <summary>
    /// Makes the default value of the given type the property's default value, so that
    /// DefaultValueHandling.Ignore leaves out a property such as an empty Optional&lt;T&gt;.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DefaultValueDefaultAttribute : DefaultValueAttribute
    {
        public DefaultValueDefaultAttribute(Type type)
            : base(type.IsValueType ? Activator.CreateInstance(type) : null)
        {
        }
    }
}
