/*
 * Finds the preaching themes for a Bible reference or sermon theme key and exports them as rich
 * text. DoWork is an iterator of async actions. It reads the key on the sync context, then queries
 * the preaching-themes resource on the thread pool. It then switches back to assign KeyThemes,
 * SecondaryThemes, RelatedTopics and HasContent. ExportToRichTextCore builds its paragraphs from
 * the properties that DoWork filled. ThemeSectionTheme is an immutable holder for each result's
 * title, description and reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class ThemeSection : GuideSection
	{
		/// <summary>
		/// Rejects a null ResourceLists. The private copy constructor shares the same instance.
		/// </summary>
		public ThemeSection(ResourceLists resourceLists)
		{
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");
			m_resourceLists = resourceLists;
		}

		public override String Name
		{
			get { return "Theme"; }
		}

		public override String Title
		{
			get { return OurResources.GuidePanelThemeSectionTitle; }
		}

		public override String SortTitle
		{
			get { return OurResources.GuidePanelThemeSectionTitle; }
		}

		public override String Description
		{
			get { return OurResources.GuidePanelThemeSectionDescription; }
		}

		public override Int32 Version
		{
			get { return 1; }
		}

		protected override Boolean OnSupportsKind(GuideKeyKind kind)
		{
			// DoWork handles a BibleReference key directly and treats every other key as a
			// BibleKnowledgebaseReference.
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override GuideSection OnCopy()
		{
			// Only the resource lists carry over, so the copy starts with no themes.
			return new ThemeSection(this);
		}

		/// <summary>
		/// Nothing is reset here, so the theme properties keep their last values.
		/// </summary>
		protected override void Clear()
		{
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			// After the heading, each key theme becomes one paragraph with 4 above and below: a
			// bold title, " — ", then the description.
			List<RichTextElement> results = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
			foreach (var theme in AsyncEnumerableUtility.UntilCanceled(KeyThemes, workState))
			{
				using (RichTextUtility.AddScopedElement(results, new RichTextParagraph() { Margin = new RichTextFrameThickness(0, 4, 0, 4) }))
				{
					results.Add(new RichTextRun { Text = theme.Title, FontBold = true });
					results.Add(new RichTextRun { Text = " — " });
					results.Add(new RichTextRun { Text = theme.Description });
				}
			}

			if (!EnumerableUtility.IsNullOrEmpty(SecondaryThemes))
			{
				using (RichTextUtility.AddScopedElement(results, new RichTextParagraph() { Margin = new RichTextFrameThickness(0, 4, 0, 4) }))
				results.AddRange(AsyncEnumerableUtility.UntilCanceled(EnumerableUtility.Intersperse(SecondaryThemes.Select(x => new RichTextRun { Text = x.Title }), new RichTextRun { Text = ", " }), workState));
			}

			if (!EnumerableUtility.IsNullOrEmpty(RelatedTopics))
			{
				using (RichTextUtility.AddScopedElement(results, new RichTextParagraph() { Margin = new RichTextFrameThickness(0, 8, 0, 0) }))
				results.Add(new RichTextRun { Text = OurResources.GuidePanelThemeSectionRelatedTopics });

				// Topics are rendered through TopicGuideKey with the section's resource lists and
				// indented 8 under the label paragraph.
				using (RichTextUtility.AddScopedElement(results, new RichTextParagraph() { Margin = new RichTextFrameThickness(8, 4, 0, 4) }))
				results.AddRange(AsyncEnumerableUtility.UntilCanceled(EnumerableUtility.Intersperse(RelatedTopics.Select(x => new RichTextRun { Text = TopicGuideKey.Create(x).Render(m_resourceLists) }), new RichTextRun { Text = ", " }), workState));
			}

			return results;
		}

		private static IEnumerable<AsyncAction> DoWork(ThemeSection section)
		{
			using (section.StartWorking())
			{
				// The key and resource lists are captured before the switch to the thread pool, so
				// the section is not touched off its own context.
				var resourceLists = section.m_resourceLists;
				var keyReference = section.Key.Reference;
				yield return AsyncActions.SwitchToThreadPool;
				var keyThemes = new List<ThemeSectionTheme>();
				var secondaryThemes = new List<ThemeSectionTheme>();
				ReadOnlyCollection<BibleKnowledgebaseReference> relatedTopics = null;
				// If this returns null, every list stays empty and HasContent ends up false.
				var preachingThemes = resourceLists.OpenPreachingThemes();
				if (preachingThemes != null)
				{
					if (keyReference is BibleReference)
					{
						// The reference is converted to the CommonDataTypes.Bible type when needed
						// before it is looked up.
						var reference = DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, new[] { (BibleReference) keyReference }).ToReadOnlyCollection();
						keyThemes.AddRange((from x in reference.SelectMany(x => preachingThemes.GetThemesByKeyVerses(x)) select new ThemeSectionTheme(x.Title, x.Description, x.Reference)).UntilCanceled());
						// A theme whose pericope intersects the reference is dropped if its
						// Reference equals that of any key theme. A theme found by both queries
						// therefore appears only once, as a key theme.
						secondaryThemes.AddRange((from x in reference.SelectMany(x => preachingThemes.GetThemesByIntersectingPericope(x)).Where(x => keyThemes.All(y => x.Reference != y.Reference)) select new ThemeSectionTheme(x.Title, x.Description, x.Reference)).UntilCanceled());
					}
					else
					{
						// Any key that is not a BibleReference is cast here, so a key of another
						// reference type throws. OnSupportsKind limits the kinds to BibleReference
						// and SermonTheme.
						var theme = preachingThemes.GetThemeByReference((BibleKnowledgebaseReference) keyReference);
						// The theme found becomes the only key theme, with a null reference, and
						// its concepts become RelatedTopics. Secondary themes stay empty for this
						// kind of key.
						if (theme != null)
						{
							keyThemes.Add(new ThemeSectionTheme(theme.Title, theme.Description, null));
							relatedTopics = preachingThemes.GetConceptsForTheme(theme);
						}
					}
				}
				// The properties are assigned back on the sync context because their getters call
				// VerifyAccess.
				yield return AsyncActions.SwitchToSyncContext;
				section.KeyThemes = keyThemes.ToReadOnlyCollection();
				section.SecondaryThemes = secondaryThemes.ToReadOnlyCollection();
				section.RelatedTopics = relatedTopics;
				// Related topics do not count here. For a sermon theme key they only exist when a
				// key theme was also added, so the result is the same.
				section.HasContent = keyThemes.Count != 0 || secondaryThemes.Count != 0;
			}
		}

		public ReadOnlyCollection<ThemeSectionTheme> KeyThemes
		{
			// Each setter is private and goes through SetPropertyField, so only DoWork changes
			// these values.
			get { VerifyAccess(); return m_keyThemes; }
			private set { SetPropertyField(KeyThemesProperty, value, ref m_keyThemes); }
		}

		public ReadOnlyCollection<ThemeSectionTheme> SecondaryThemes
		{
			get { VerifyAccess(); return m_secondaryThemes; }
			private set { SetPropertyField(SecondaryThemesProperty, value, ref m_secondaryThemes); }
		}

		public ReadOnlyCollection<BibleKnowledgebaseReference> RelatedTopics
		{
			get { VerifyAccess(); return m_relatedTopics; }
			private set { SetPropertyField(RelatedTopicsProperty, value, ref m_relatedTopics); }
		}

		/// <summary>
		/// These names are read from the property expressions and passed to SetPropertyField by the
		/// setters.
		/// </summary>
		public static String KeyThemesProperty = ExpressionUtility.GetPropertyName((ThemeSection x) => x.KeyThemes);
		public static String SecondaryThemesProperty = ExpressionUtility.GetPropertyName((ThemeSection x) => x.SecondaryThemes);
		public static String RelatedTopicsProperty = ExpressionUtility.GetPropertyName((ThemeSection x) => x.RelatedTopics);

		private static readonly Logger Log = LogManager.GetLogger("ThemeSection");

		#region Private Data

		private readonly ResourceLists m_resourceLists;
		private ThemeSection(ThemeSection section)
		{
			m_resourceLists = section.m_resourceLists;
		}

		private ReadOnlyCollection<ThemeSectionTheme> m_keyThemes;
		private ReadOnlyCollection<ThemeSectionTheme> m_secondaryThemes;
		private ReadOnlyCollection<BibleKnowledgebaseReference> m_relatedTopics;

		#endregion
	}

	[ObjectiveCVisible]
	public sealed class ThemeSectionTheme
	{
		/// <summary>
		/// The reference is null for a theme found from a sermon theme key.
		/// </summary>
		public ThemeSectionTheme(String title, String description, BibleKnowledgebaseReference reference)
		{
			m_title = title;
			m_description = description;
			m_reference = reference;
		}

		public String Title { get { return m_title; } }
		public String Description { get { return m_description; } }
		public BibleKnowledgebaseReference Reference { get { return m_reference; } }

		private readonly String m_title;
		private readonly String m_description;
		private readonly BibleKnowledgebaseReference m_reference;
	}
}
