/*
 * Class-level attribute, allowed several times on one class, that stores a type given to its
 * constructor and exposes it read-only.
 */
using System;

namespace Lorvinix.Mobile.ViewModels
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BootstrapActionAttribute : Attribute
    {
        readonly Type m_type;

        public BootstrapActionAttribute(Type type)
        {
            m_type = type;
        }

        public Type Type
        {
            get { return m_type; }
        }
    }
}
