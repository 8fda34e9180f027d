using System;

namespace Sytato.Utility.Json
{
    /// <summary>
    /// Names what a property of a web service response stands for, such as the numeric status "201",
    /// where the property name does not say it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class JsonMapAttribute : Attribute
    {
        public JsonMapAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
