/*
 * A named registry that holds either ready instances or types. A type is turned into an instance
 * on its first lookup, and that instance is cached. Find checks cached instances first, so a name
 * that already has an instance ignores any type registered later under it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platform.Platform;

namespace Lorvinix.Mobile.ViewModels
{
    /// <summary>
    /// Lazily activates instances that implement IMvxNamedInstanceRegistry.
    /// </summary>
    public abstract class LazyNamedInstanceRegistry<T> : IMvxNamedInstanceRegistry<T>
        where T : class
    {
        readonly Dictionary<string, T> m_instances;
        readonly Dictionary<string, Type> m_types;

        protected LazyNamedInstanceRegistry()
        {
            m_instances = new Dictionary<string, T>();
            m_types = new Dictionary<string, Type>();
        }

        public T Find(string name)
        {
            // Null or empty names return null before any dictionary lookup. A null key would make
            // Dictionary throw.
            if (String.IsNullOrEmpty(name))
                return null;

            T instance;
            if (!m_instances.TryGetValue(name, out instance))
            {
                Type type;
                if (m_types.TryGetValue(name, out type))
                {
                    // The type needs a public parameterless constructor. The instance is cached,
                    // so later calls with this name share it.
                    instance = (T) Activator.CreateInstance(type);
                    m_instances[name] = instance;
                }
            }

            return instance;
        }

        public void AddOrOverwrite(string name, T instance)
        {
            m_instances[name] = instance;
        }

        public void AddOrOverwriteFrom(Assembly assembly)
        {
            // Registering types by scanning an assembly is not supported. Names must be added one
            // at a time.
            throw new NotSupportedException();
        }

        public void AddOrOverwriteType(string name, Type type)
        {
            m_types[name] = type;
        }
    }
}
