/*
 * Matches a label whose class name is one of a fixed set of names, compared ordinally and ignoring
 * case.
 */
using System;
using System.Collections.Generic;

namespace Sytato.DataTypes.Specific
{
    public sealed class LabelClassNameConstraint : LabelConstraint
    {
        private readonly HashSet<string> m_classNames;

        public LabelClassNameConstraint(IEnumerable<string> classNames)
        {
            if (classNames == null)
            {
                throw new ArgumentNullException(nameof(classNames));
            }

            // Copying into a case-ignoring set collapses duplicates such as "Verse" and "verse",
            // so a class name of "VERSE" matches.
            m_classNames = new HashSet<string>(classNames, StringComparer.OrdinalIgnoreCase);
        }

        public LabelClassNameConstraint(params string[] classNames)
            : this((IEnumerable<string>)classNames)
        {
        }

        internal override bool IsMatch(LabelReference reference)
        {
            return m_classNames.Contains(reference.ClassName);
        }
    }
}
