using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Represents a single Word and its associated data.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class RichTextContentWordData
    {
        #region Private Fields

        private readonly string m_strTag;
        private readonly StringReference m_dtrWordNumber;
        private readonly LemmaReference m_dtrLemma;
        private readonly MorphReference m_dtrMorph;

        #endregion

        #region Construction

        /// <summary>
        /// Null references are skipped. If several references match one slot, the last one wins,
        /// unlike the first-match properties on RichTextContentUnitPart.
        /// </summary>
        public RichTextContentWordData(string strTag, IEnumerable<DataTypeReference> seqReferences)
        {
            m_strTag = strTag;

            DataType dt = CommonDataTypes.WordNumber;

            foreach (var dtr in seqReferences.WhereNotNull())
            {
                // The word number check comes first, so a reference with that data type is never
                // taken as a lemma or morph, whatever its class.
                if (dtr.DataType == dt)
                    m_dtrWordNumber = (dtr as StringReference);
                else if (dtr is LemmaReference)
                    m_dtrLemma = (dtr as LemmaReference);
                else if (dtr is MorphReference)
                    m_dtrMorph = (dtr as MorphReference);
            }
        }
        #endregion

        #region Public Properties

        public string Tag
        {
            get { return m_strTag; }
        }

        /// <summary>
        /// Gets the Word Number, or null if it doesn't exist.
        /// </summary>
        public StringReference WordNumber
        {
            get { return m_dtrWordNumber; }
        }

        /// <summary>
        /// Gets the Lemma, or null if it doesn't exist.
        /// </summary>
        public LemmaReference Lemma
        {
            get { return m_dtrLemma;}
        }

        /// <summary>
        /// Gets the Morphology, or null if it doesn't exist.
        /// </summary>
        public MorphReference Morphology
        {
            get { return m_dtrMorph; }
        }

        #endregion
    }
}
