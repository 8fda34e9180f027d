using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
	/// <summary>
	/// The preaching themes: found by reference or by Bible passage (key verses, pericopes), with their concepts,
	/// passages and related resources. Every call into the core runs inside a KeepAliveScope.
	/// </summary>
	public sealed class PreachingThemesResource : StandardResource
	{
		/// <summary>
		/// The theme with the reference in the current culture's best language, or null.
		/// </summary>
		public PreachingTheme GetThemeByReference(BibleKnowledgebaseReference reference)
		{
			return GetThemeByReference(reference, Culture.Current);
		}

		public PreachingTheme GetThemeByReference(BibleKnowledgebaseReference reference, Culture culture)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");

			using (new KeepAliveScope(this))
				return m_core.GetThemeByReference(reference, GetLanguageForCulture(culture));
		}

		/// <summary>
		/// The themes whose key verses intersect the passage.
		/// </summary>
		public ReadOnlyCollection<PreachingTheme> GetThemesByKeyVerses(BibleReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");

			using (new KeepAliveScope(this))
				return m_core.GetThemesByPassage("KeyVerses", reference, GetLanguageForCulture(Culture.Current));
		}

		/// <summary>
		/// The themes whose pericopes intersect the passage.
		/// </summary>
		public ReadOnlyCollection<PreachingTheme> GetThemesByIntersectingPericope(BibleReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");

			using (new KeepAliveScope(this))
				return m_core.GetThemesByPassage("Pericopes", reference, GetLanguageForCulture(Culture.Current));
		}

		/// <summary>
		/// The themes that list the concept among their concepts, in the current culture's best language.
		/// </summary>
		public ReadOnlyCollection<PreachingTheme> GetThemesWithConcept(BibleKnowledgebaseReference concept)
		{
			if (concept == null)
				throw new ArgumentNullException("concept");

			using (new KeepAliveScope(this))
				return m_core.GetThemesWithConcept(concept, GetLanguageForCulture(Culture.Current));
		}

		public ReadOnlyCollection<BibleReference> GetKeyVersesForTheme(PreachingTheme theme)
		{
			using (new KeepAliveScope(this))
				return m_core.GetPassagesForTheme("KeyVerses", VerifyTheme(theme));
		}

		public ReadOnlyCollection<BibleReference> GetPericopesForTheme(PreachingTheme theme)
		{
			using (new KeepAliveScope(this))
				return m_core.GetPassagesForTheme("Pericopes", VerifyTheme(theme));
		}

		public ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsForTheme(PreachingTheme theme)
		{
			using (new KeepAliveScope(this))
				return m_core.GetConceptsForTheme(VerifyTheme(theme));
		}

		/// <summary>
		/// The articles of other resources related to the theme, most relevant first.
		/// </summary>
		public ReadOnlyCollection<RelatedResource> GetResourcesForTheme(PreachingTheme theme)
		{
			using (new KeepAliveScope(this))
				return m_core.GetResourcesForTheme(VerifyTheme(theme));
		}

		/// <summary>
		/// The resource's language that best matches the culture.
		/// </summary>
		public LanguageName GetLanguageForCulture(Culture culture)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			using (new KeepAliveScope(this))
				return culture.FindBestMatch(m_core.GetLanguages());
		}

		public override string ResourceId
		{
			get { using (new KeepAliveScope(this)) return m_core.ResourceId; }
		}

		public override string Version
		{
			get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; }
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
				return m_core.GetResourceMetadata();
		}

		protected override byte[] GetCoverImage()
		{
			using (new KeepAliveScope(this))
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
		}

		internal PreachingThemesResource(PreachingThemesResourceCore core)
		{
			m_core = core;
		}

		private static PreachingTheme VerifyTheme(PreachingTheme theme)
		{
			if (theme == null)
				throw new ArgumentNullException("theme");
			return theme;
		}

		readonly PreachingThemesResourceCore m_core;
	}
}
