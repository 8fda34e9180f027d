/*
 * Picks the word number, lemma and morphology out of a word's data type references and keeps them
 * with the word's tag.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.RichText
{
    [ObjectiveCVisible]
	public sealed class RichTextContentWordData
	{

        public RichTextContentWordData(string strTag, IEnumerable<DataTypeReference> seqReferences)
		{
			m_strTag = strTag;
			DataType typeWordNumber = CommonDataTypes.WordNumber;
			// Null entries are skipped and references of other kinds are ignored. When several
			// references of one kind appear, the last one wins, and a property stays null when its
			// kind is absent.
			foreach (DataTypeReference reference in seqReferences.WhereNotNull())
			{
				// The word number is matched by data type before the type tests. If its reference
				// is not a StringReference, the cast stores null.
				if (reference.DataType == typeWordNumber)
					m_dtrWordNumber = reference as StringReference;
				else if (reference is LemmaReference)
					m_dtrLemma = reference as LemmaReference;
				else if (reference is MorphReference)
					m_dtrMorph = reference as MorphReference;
			}
		}

        public string Tag
		{
			get { return m_strTag; }
		}
		public StringReference WordNumber
		{
			get { return m_dtrWordNumber; }
		}
		public LemmaReference Lemma
		{
			get { return m_dtrLemma; }
		}
		public MorphReference Morphology
		{
			get { return m_dtrMorph; }
		}

		readonly string m_strTag;
		readonly StringReference m_dtrWordNumber;
		readonly LemmaReference m_dtrLemma;
		readonly MorphReference m_dtrMorph;
	}
}
