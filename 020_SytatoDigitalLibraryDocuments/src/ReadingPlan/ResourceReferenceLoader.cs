/*
 * Keeps an ordered list of functions that each try to turn a saved session reading and its
 * resource into a ResourceReference. LoadFromSessionReading asks them in registration order and
 * returns the first non-null result. It returns null when none match or none are registered.
 */
using System;
using System.Collections.Generic;
using Lorvinix.Documents.Contracts.ReadingPlans;

namespace Sytato.DigitalLibrary.Documents.ReadingPlan
{
    internal sealed class ResourceReferenceLoader
    {
        private readonly List<Loader> m_listLoaders;

        public ResourceReferenceLoader()
        {
            this.m_listLoaders = new List<Loader>();
        }

        public void Register(Func<ReadingPlanSessionReading, Resource, ResourceReference> funcLoadFromSessionReading)
        {
            this.m_listLoaders.Add(new Loader { LoadFromSessionReadingFunc = funcLoadFromSessionReading });
        }

        public ResourceReference LoadFromSessionReading(ReadingPlanSessionReading sessionReading, Resource resource)
        {
            foreach (Loader l in this.m_listLoaders)
            {
                // An earlier registration wins whenever it returns a result, and the later
                // functions are then not called.
                ResourceReference res = l.LoadFromSessionReadingFunc(sessionReading, resource);
                if (res != null)
                    return res;
            }

            return null;
        }

        private class Loader
        {
            internal Func<ReadingPlanSessionReading, Resource, ResourceReference> LoadFromSessionReadingFunc { get; set; }
        }
    }
}
