/*
 * Indexes references by string id, one ReferenceList per id, and answers intersection queries per
 * id. ReferenceMapFactory builds the map: for each item it gets one reference, files it under
 * every non-null id the id getters return, then calls Finish on every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources
{
    public class ReferenceMap
    {
        private readonly Dictionary<string, ReferenceList> m_dictReferenceLists;

        public IEnumerable<DataTypeReference> Intersections(string strId, DataTypeReference reference)
        {
            ReferenceList list;
            // An id with no list gives an empty sequence rather than an error.
            return m_dictReferenceLists.TryGetValue(strId, out list)
                    ? list.Intersections(reference)
                    : Enumerable.Empty<DataTypeReference>();
        }

        internal ReferenceMap()
        {
            m_dictReferenceLists = new Dictionary<string, ReferenceList>();
        }

        internal IEnumerable<ReferenceList> Lists { get { return m_dictReferenceLists.Values; } }

        /// <summary>
        /// The data type counts only when the list is created; the first item filed under an id
        /// fixes the type, and later references are converted to it by AddReference or make it
        /// throw.
        /// </summary>
        internal ReferenceList FindOrCreateReferenceList(string strId, DataType dataType)
        {
            ReferenceList list;
            if (!m_dictReferenceLists.TryGetValue(strId, out list))
            {
                list = new ReferenceList(dataType);
                m_dictReferenceLists.Add(strId, list);
            }
            return list;
        }

    }

    public static class ReferenceMapFactory<T>
    {
        public static ReferenceMap Create(IEnumerable<Func<T, string>> fnsGetId, Func<T, DataTypeReference> fnGetReference, IEnumerable<T> items)
        {
            ReferenceMap map = new ReferenceMap();
            foreach (var item in items)
            {
                // Fetched once per item and shared by all of that item's ids.
                DataTypeReference reference = fnGetReference(item);

                foreach (var idGetter in fnsGetId)
                {
                    string strId = idGetter(item);
                    if (strId == null)
                        continue;

                    var list = map.FindOrCreateReferenceList(strId, reference.DataType);
                    list.AddReference(reference);
                }
            }

            foreach (var list in map.Lists)
                list.Finish();

            return map;
        }
    }
}
