/*
 * Caches ResourceTextRange values under their saved string form, so each distinct saved string is
 * turned into a range at most once. TryAdd seeds an entry without overwriting. GetOrAddValue
 * builds a missing entry through a caller-supplied factory and stores whatever it returns. TryLoad
 * feeds that path with ResourceUtility.TryLoadTextRange. The dictionary has no locking, so calls
 * must not run concurrently from several threads.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary
{
    public sealed class ResourceTextRangeCache
    {
        /// <summary>
        /// Each value pairs the key string with its range, so GetOrAddValue can return the string
        /// instance first stored for that text through its out parameter.
        /// </summary>
        private readonly Dictionary<string, Utility.TupleStruct<string, ResourceTextRange>> m_cache;
        public ResourceTextRangeCache()
        {
            m_cache = new Dictionary<string, Utility.TupleStruct<string, ResourceTextRange>>();
        }

        public bool TryAdd(string savedTextRange, ResourceTextRange textRange)
        {
            if (savedTextRange == null)
                throw new ArgumentNullException("savedTextRange");

            if (textRange == null)
                throw new ArgumentNullException("textRange");

            // An existing key wins: a second TryAdd with equal text returns false and keeps the
            // first range.
            if (m_cache.ContainsKey(savedTextRange))
                return false;

            m_cache.Add(savedTextRange, Utility.TupleStruct.Create(savedTextRange, textRange));
            return true;
        }

        /// <summary>
        /// Loads the saved text range of the resource once (null when it cannot be loaded), then returns the cached range.
        /// </summary>
        public ResourceTextRange TryLoad(Resource resource, string savedTextRange, Sytato.Utility.Threading.IWorkState state)
        {
            string cachedSavedTextRange;
            return GetOrAddValue(savedTextRange, out cachedSavedTextRange, x => ResourceUtility.TryLoadTextRange(resource, x));
        }

        public ResourceTextRange GetOrAddValue(string savedTextRange, out string cachedSavedTextRange, Func<string, ResourceTextRange> createTextRange)
        {   
            Utility.TupleStruct<string, ResourceTextRange> value;
            // A null savedTextRange makes TryGetValue throw ArgumentNullException before the
            // factory runs.
            if (!m_cache.TryGetValue(savedTextRange, out value))
            {
                // A null result from the factory is cached as well, so a failed load is not
                // retried for the same string.
                value = Utility.TupleStruct.Create(savedTextRange, createTextRange(savedTextRange));
                m_cache.Add(savedTextRange, value);
            }

            cachedSavedTextRange = value.First;
            return value.Second;
        }
    }
}
