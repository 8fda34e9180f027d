/*
 * A language-tagged text that also records whether the term is preferred and whether it is hidden,
 * both fixed at construction.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class Term : LanguageText
	{
		private readonly bool m_bIsPreferred;
		private readonly bool m_bIsHidden;

		internal Term( String strLanguage, String strText, bool bIsPreferred, bool bIsHidden )
			: base( strLanguage, strText )
		{
			m_bIsPreferred = bIsPreferred;
			m_bIsHidden = bIsHidden;
		}

		public bool IsPreferred { get { return m_bIsPreferred; } }

		public bool IsHidden { get { return m_bIsHidden; } }
	}
}
