/*
 * Holds references of one data type and answers which of them intersect a query reference.
 * AddReference and Intersections both accept a reference of another type when it can be converted,
 * and throw ArgumentOutOfRangeException otherwise; ReferenceMapFactory fills lists and then calls
 * Finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources
{
    internal class ReferenceList
    {
        private readonly List<DataTypeReference> m_listReferences;
        private readonly DataType m_dataType;

        public IEnumerable<DataTypeReference> Intersections(DataTypeReference referenceToIntersect)
        {
            if (m_dataType == referenceToIntersect.DataType)
                return InternalIntersections(referenceToIntersect);

            // A conversion can yield several references, and the results are flattened, so one
            // stored reference that intersects two converted parts is returned twice.
            if (referenceToIntersect.CanConvertTo(m_dataType))
                return referenceToIntersect.ConvertTo(m_dataType).SelectMany(InternalIntersections);

            throw new ArgumentOutOfRangeException("referenceToIntersect",
                string.Format("unable to convert reference to type {0}", m_dataType));
        }

        /// <summary>
        /// Being an iterator, the type check and the scan run only when the result is enumerated,
        /// not at the call.
        /// </summary>
        internal IEnumerable<DataTypeReference> InternalIntersections(DataTypeReference referenceToIntersect)
        {
            if (m_dataType != referenceToIntersect.DataType)
                throw new ArgumentOutOfRangeException("referenceToIntersect");

            foreach (var reference in m_listReferences)
                if (referenceToIntersect.Intersects(reference))
                    yield return reference;
        }

        internal ReferenceList(DataType dataType)
        {
            m_listReferences = new List<DataTypeReference>();
            m_dataType = dataType;
        }

        internal void AddReference(DataTypeReference reference)
        {
            // Stored references always have m_dataType, which is what lets InternalIntersections
            // compare them directly.
            if (reference.DataType == m_dataType)
            {
                m_listReferences.Add(reference);
            }
            else if (reference.CanConvertTo(m_dataType))
            {
                foreach (var convertedReference in reference.ConvertTo(m_dataType))
                    m_listReferences.Add(convertedReference);
            }
            else
            {
                throw new ArgumentOutOfRangeException("reference", string.Format("unable to convert reference to type {0}", m_dataType));
            }
        }

        internal void Finish()
        {
        }
    }
}
