/*
 * Decides whether a field code passes a query term's field restrictions. Create turns one
 * QueryTermFields, or a sequence of them, into a matcher: missing restrictions give null, a single
 * entry gives SimpleFieldMatcher, and several give MultiFieldMatcher. Both subclasses resolve
 * field names to sets of field codes through FieldManager once, at construction, so each later
 * IsMatch call is only set lookups. Callers go through the static IsMatch, where a null matcher
 * accepts every code.
 */
namespace Sytato.SearchEngine {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Sytato.Utility;

    internal abstract class FieldMatcher {
        /// <summary>
        /// A null fields yields a null matcher, meaning no restriction. A QueryTermFields with no
        /// field names is different: the SimpleFieldMatcher constructor throws ArgumentException
        /// for it.
        /// </summary>
        public static FieldMatcher Create(FieldManager fieldManager, QueryTermFields fields) {
            if(fieldManager == null) {
                throw new ArgumentNullException("fieldManager");
            }

            return (fields == null) ? null : new SimpleFieldMatcher(fieldManager, fields);
        }

        public static FieldMatcher Create(FieldManager fieldManager, IEnumerable<QueryTermFields> seqFields) {
            if(fieldManager == null) {
                throw new ArgumentNullException("fieldManager");
            }

            if(seqFields == null) {
                return null;
            }

            // Materialized once so that Count and First don't enumerate the caller's sequence
            // again.
            var listFields = seqFields.ToReadOnlyCollection();
            if(listFields.Count == 0) {
                return null;
            }

            // A single entry needs no combining, so the simpler matcher is used; unlike
            // MultiFieldMatcher, it throws if that entry names no fields.
            if(listFields.Count == 1) {
                return new SimpleFieldMatcher(fieldManager, listFields.First());
            }

            return new MultiFieldMatcher(fieldManager, listFields);
        }

        /// <summary>
        /// Entry point for callers: a null matcher matches every field code, so code without field
        /// restrictions can simply pass null.
        /// </summary>
        public static bool IsMatch(FieldMatcher fieldMatcher, int nFieldCode) {
            return (fieldMatcher == null) || fieldMatcher.IsMatch(nFieldCode);
        }

        protected abstract bool IsMatch(int nFieldCode);

        /// <summary>
        /// Resolves each field name to its codes and folds them into one set: RequireAll and
        /// DenyAll intersect, while RequireAny and DenyAny union. For example, names mapping to
        /// {1,2} and {2,3} give {2} under RequireAll and {1,2,3} under RequireAny. Returns null
        /// when FieldNames is empty, which the constructors treat as no fields given.
        /// </summary>
        protected static HashSet<int> DetermineFieldCodes(FieldManager fieldManager, QueryTermFields fields) {
            HashSet<int> setFieldCodes = null;
            foreach(string strFieldName in fields.FieldNames) {
                int[] anFieldCodes = fieldManager.GetFieldCodesForField(strFieldName);
                var setCurrentFieldCodes = new HashSet<int>(anFieldCodes);

                // The first name's set seeds the result; intersecting with an empty starting set
                // would always leave it empty.
                if(setFieldCodes == null) {
                    setFieldCodes = setCurrentFieldCodes;
                    continue;
                }

                if(fields.Match == QueryTermFieldMatch.RequireAll || fields.Match == QueryTermFieldMatch.DenyAll) {
                    setFieldCodes.IntersectWith(setCurrentFieldCodes);
                }
                else if(fields.Match == QueryTermFieldMatch.RequireAny || fields.Match == QueryTermFieldMatch.DenyAny) {
                    setFieldCodes.UnionWith(setCurrentFieldCodes);
                }
            }

            return setFieldCodes;
        }
    }

    internal sealed class SimpleFieldMatcher : FieldMatcher {
        private readonly HashSet<int> m_setFieldCodes;
        private readonly QueryTermFieldMatch m_match;

        public SimpleFieldMatcher(FieldManager fieldManager, QueryTermFields fields) {
            HashSet<int> setFieldCodes = DetermineFieldCodes(fieldManager, fields);
            if(setFieldCodes == null) {
                throw new ArgumentException("No fields were specified.", "fields");
            }

            m_setFieldCodes = setFieldCodes;
            m_match = fields.Match;
        }

        /// <summary>
        /// Require modes accept codes inside the set and Deny modes accept codes outside it, so
        /// DenyAll with {2} rejects code 2 and accepts code 1. Any other match value rejects every
        /// code.
        /// </summary>
        protected override bool IsMatch(int nFieldCode) {
            if((m_match == QueryTermFieldMatch.RequireAll) || (m_match == QueryTermFieldMatch.RequireAny)) {
                return m_setFieldCodes.Contains(nFieldCode);
            }

            if((m_match == QueryTermFieldMatch.DenyAll) || (m_match == QueryTermFieldMatch.DenyAny)) {
                return !m_setFieldCodes.Contains(nFieldCode);
            }

            return false;
        }
    }

    /// <summary>
    /// Combines several restrictions: a code passes only if it is in every required set and in no
    /// denied set. RequireAll and DenyAny entries are merged into one set each, while RequireAny
    /// and DenyAll entries are kept as separate sets that are checked one by one.
    /// </summary>
    internal sealed class MultiFieldMatcher : FieldMatcher {
        private readonly HashSet<int> m_setRequiredFieldCodes;
        private readonly List<HashSet<int>> m_listRequiredAnyFieldCodeSets;
        private readonly HashSet<int> m_setDeniedFieldCodes;
        private readonly List<HashSet<int>> m_listDeniedAllFieldCodeSets;

        public MultiFieldMatcher(FieldManager fieldManager, IEnumerable<QueryTermFields> collFields) {
            foreach(QueryTermFields fields in collFields) {
                HashSet<int> setCurrentFieldCodes = DetermineFieldCodes(fieldManager, fields);
                // Entries with no field names are skipped rather than rejected; only input in
                // which every entry is empty throws below.
                if(setCurrentFieldCodes == null) {
                    continue;
                }
                switch(fields.Match) {
                    case QueryTermFieldMatch.RequireAll:
                        if(m_setRequiredFieldCodes == null) {
                            m_setRequiredFieldCodes = setCurrentFieldCodes;
                        }
                        else {
                            // IntersectWith changes the set taken from the first RequireAll entry
                            // in place; that set is a fresh one made by DetermineFieldCodes.
                            m_setRequiredFieldCodes.IntersectWith(setCurrentFieldCodes);
                        }
                        break;
                    case QueryTermFieldMatch.RequireAny:
                        if(m_listRequiredAnyFieldCodeSets == null) {
                            m_listRequiredAnyFieldCodeSets = new List<HashSet<int>>();
                        }
                        m_listRequiredAnyFieldCodeSets.Add(setCurrentFieldCodes);
                        break;
                    case QueryTermFieldMatch.DenyAll:
                        if(m_listDeniedAllFieldCodeSets == null) {
                            m_listDeniedAllFieldCodeSets = new List<HashSet<int>>();
                        }
                        m_listDeniedAllFieldCodeSets.Add(setCurrentFieldCodes);
                        break;
                    case QueryTermFieldMatch.DenyAny:
                        if(m_setDeniedFieldCodes == null) {
                            m_setDeniedFieldCodes = setCurrentFieldCodes;
                        }
                        else {
                            m_setDeniedFieldCodes.UnionWith(setCurrentFieldCodes);
                        }
                        break;
                    default:
                        throw new ArgumentException();
                }
            }

            // All four collections still null means every entry was skipped for having no field
            // names.
            if(m_setRequiredFieldCodes == null && m_listRequiredAnyFieldCodeSets == null
                && m_setDeniedFieldCodes == null && m_listDeniedAllFieldCodeSets == null) {
                throw new ArgumentException("No fields were specified.", "collFields");
            }
        }

        /// <summary>
        /// Checks run from required to denied and return false at the first failure. Each of the
        /// four collections may be null independently, and a null one imposes no condition.
        /// </summary>
        protected override bool IsMatch(int nFieldCode) {
            if(m_setRequiredFieldCodes != null && !m_setRequiredFieldCodes.Contains(nFieldCode)) {
                return false;
            }

            if(m_listRequiredAnyFieldCodeSets != null) {
                foreach(var setRequiredAnyFieldCodes in m_listRequiredAnyFieldCodeSets) {
                    if(!setRequiredAnyFieldCodes.Contains(nFieldCode)) {
                        return false;
                    }
                }
            }

            if(m_setDeniedFieldCodes != null && m_setDeniedFieldCodes.Contains(nFieldCode)) {
                return false;
            }

            if(m_listDeniedAllFieldCodeSets != null) {
                foreach(var setDeniedAllFieldCodes in m_listDeniedAllFieldCodeSets) {
                    if(setDeniedAllFieldCodes.Contains(nFieldCode)) {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
