/*
 * Builds a guide section for a topic key: it looks the key up in a controlled vocabulary opened
 * from the resource lists, then keeps the concept's search queries and its broader, narrower and
 * related concepts as topic keys. OnStartWork runs the DoWork iterator. DoWork reads Key on the
 * calling context, moves to the thread pool for the lookup and query building, and returns to the
 * sync context before assigning properties, whose getters call VerifyAccess. ExportToRichTextCore
 * later turns those properties into a stepped list of paragraphs. A small immutable holder pairing
 * a Bible reference with its preview rich text follows.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ ObjectiveCVisible ]
	public sealed class RelatedTopicsSection : GuideSection
	{
		/// <summary>
		/// A null resource list is rejected here because every render and lookup in this section
		/// goes through it.
		/// </summary>
		public RelatedTopicsSection( ResourceLists resourceLists )
		{
			if( resourceLists == null )
				throw new ArgumentNullException( nameof( resourceLists ) );

			m_resourceLists = resourceLists;
		}

		public override string Name
		{
			get { return "RelatedTopics"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelRelatedTopicsTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelRelatedTopicsDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelRelatedTopicsTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public string SearchTerms
		{
			get
			{
				VerifyAccess();
				return m_searchTerms;
			}

			// Each setter stores through SetPropertyField under the matching static name declared
			// at the end of the class.
			set { SetPropertyField( SearchTermsProperty, value, ref m_searchTerms ); }
		}

		public string DisplaySearchTerms
		{
			get
			{
				VerifyAccess();
				return m_displaySearchTerms;
			}

			set { SetPropertyField( DisplaySearchTermsProperty, value, ref m_displaySearchTerms ); }
		}

		public ReadOnlyCollection<TopicGuideKey> ParentConcepts
		{
			get
			{
				VerifyAccess();
				return m_parentConcepts;
			}

			set { SetPropertyField( ParentConceptsProperty, value, ref m_parentConcepts ); }
		}

		public ReadOnlyCollection<TopicGuideKey> ChildConcepts
		{
			get
			{
				VerifyAccess();
				return m_childConcepts;
			}

			set { SetPropertyField( ChildConceptsProperty, value, ref m_childConcepts ); }
		}

		public ReadOnlyCollection<TopicGuideKey> RelatedConcepts
		{
			get
			{
				VerifyAccess();
				return m_relatedConcepts;
			}

			set { SetPropertyField( RelatedConceptsProperty, value, ref m_relatedConcepts ); }
		}

		/// <summary>
		/// Produces a copy through the private copy constructor, which carries over the resource
		/// lists and the current results.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new RelatedTopicsSection( this );
		}

		protected override void Clear()
		{
		}

		/// <summary>
		/// Only topic keys get this section.
		/// </summary>
		protected override bool OnSupportsKind( GuideKeyKind kind )
		{
			return kind == GuideKeyKind.Topic;
		}

		/// <summary>
		/// The fallback is chosen only when both parents and children are null or empty, so related
		/// concepts alone do not produce the custom layout.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore( IWorkState workState )
		{
			// If there is nothing interesting to show, just show the default section.
			if( ParentConcepts.IsNullOrEmpty() && ChildConcepts.IsNullOrEmpty() )
				return base.ExportToRichTextCore( workState );

			var elements = new List<RichTextElement>( GuideSectionExportUtility.CreateSectionHeading( Title, Subtitle ) );
			// One separator run instance is placed between every pair of names in each list.
			var separatorRun = new RichTextRun { Text = ", " };

			// The first margin value steps 0, 16, 32 across parents, the current key and children,
			// so the key sits between the two levels.
			using( RichTextUtility.AddScopedElement( elements, new RichTextParagraph { Margin = new RichTextFrameThickness( 0, 0, 4, 4 ) } ) )
				elements.AddRange( ParentConcepts.Select( x => new RichTextRun { Text = x.Render( m_resourceLists ) } ).Intersperse( separatorRun ) );

			using( RichTextUtility.AddScopedElement( elements, new RichTextParagraph { Margin = new RichTextFrameThickness( 16, 0, 4, 4 ) } ) )
				elements.Add( new RichTextRun { Text = Key.Render( m_resourceLists ) } );

			using( RichTextUtility.AddScopedElement( elements, new RichTextParagraph { Margin = new RichTextFrameThickness( 32, 0, 4, 4 ) } ) )
				elements.AddRange( ChildConcepts.Select( x => new RichTextRun { Text = x.Render( m_resourceLists ) } ).Intersperse( separatorRun ) );

			// The "see also" heading and its list are emitted only when there is at least one
			// related concept.
			if( RelatedConcepts.Count != 0 )
			{
				using( RichTextUtility.AddScopedElement( elements, new RichTextParagraph { Margin = new RichTextFrameThickness( 0, 8, 4, 4 ) } ) )
					elements.Add( new RichTextRun { Text = OurResources.GuidePanelRelatedTopicsSeeAlso } );

				using( RichTextUtility.AddScopedElement( elements, new RichTextParagraph { Margin = new RichTextFrameThickness( 16, 0, 4, 4 ) } ) )
					elements.AddRange( RelatedConcepts.Select( x => new RichTextRun { Text = x.Render( m_resourceLists ) } ).Intersperse( separatorRun ) );
			}

			return elements;
		}

		/// <summary>
		/// Runs as a sequence of async actions. Each yielded switch moves the rest of the body to
		/// another thread, so the order of reads, lookups and writes below matters.
		/// </summary>
		private IEnumerable<AsyncAction> DoWork( RelatedTopicsSection section )
		{
			using( StartWorking() )
			{
				// The resource lists and key are captured before switching to the thread pool, so
				// Key is read on the original context.
				var resourceLists = m_resourceLists;
				// The cast throws if the key's reference is not a knowledgebase reference.
				var bibleKey = (BibleKnowledgebaseReference) Key.Reference;

				yield return AsyncActions.SwitchToThreadPool;

				// If no vocabulary opens, the null-conditional call leaves concept null and the
				// section is cleared below.
				var controlledVocabulary = resourceLists.OpenControlledVocabulary();
				var concept = controlledVocabulary?.GetConcept( bibleKey.Value );
				// With no concept, every result property is reset to null and HasContent is set to
				// false, after switching back so the setters run on the sync context.
				if( concept == null )
				{
					yield return AsyncActions.SwitchToSyncContext;

					section.HasContent = false;
					section.SearchTerms = null;
					section.DisplaySearchTerms = null;
					section.ParentConcepts = null;
					section.ChildConcepts = null;
					section.RelatedConcepts = null;
					yield break;
				}

				// The same expanded terms feed both a search query and its display form.
				var searchTerms = concept.GetExpandedQueryTerms();
				var orQuery = QueryUtility.CreateOrQueryFromTerms( searchTerms );
				var orDisplayQuery = QueryUtility.CreateDisplayOrQueryFromTerms( searchTerms, false );
				var bibleKnowledgebaseDataType = CommonDataTypes.BibleKnowledgebase;
				// Broader, narrower and related ids each become topic keys through knowledgebase
				// references. They are materialized here, on the pool thread, so no lazy query is
				// handed to the UI side.
				var parentConcepts = concept.BroaderConceptIds.Select ( x => TopicGuideKey.Create ( bibleKnowledgebaseDataType.CreateReference ( x ) ) ).ToReadOnlyCollection ();
				var childConcepts = concept.NarrowerConceptIds.Select ( x => TopicGuideKey.Create ( bibleKnowledgebaseDataType.CreateReference ( x ) ) ).ToReadOnlyCollection ();
				var relatedConcepts = concept.RelatedConcepts.Select ( x => TopicGuideKey.Create ( bibleKnowledgebaseDataType.CreateReference ( x ) ) ).ToReadOnlyCollection ();

				yield return AsyncActions.SwitchToSyncContext;

				section.SearchTerms = orQuery;
				section.DisplaySearchTerms = orDisplayQuery;
				section.ParentConcepts = parentConcepts;
				section.ChildConcepts = childConcepts;
				section.RelatedConcepts = relatedConcepts;
				// HasContent is set only after all five result properties hold the new values.
				section.HasContent = true;
			}
		}

		/// <summary>
		/// This constructor skips the null check because the source section already passed it. The
		/// collections are shared by reference, which is harmless since they are read-only.
		/// </summary>
		private RelatedTopicsSection( RelatedTopicsSection section )
		{
			m_resourceLists = section.m_resourceLists;
			m_searchTerms = section.m_searchTerms;
			m_displaySearchTerms = section.m_displaySearchTerms;
			m_parentConcepts = section.m_parentConcepts;
			m_childConcepts = section.m_childConcepts;
			m_relatedConcepts = section.m_relatedConcepts;
		}

		/// <summary>
		/// Passes this section as the target that DoWork fills.
		/// </summary>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork( this );
		}

		private readonly ResourceLists m_resourceLists;
		private string m_searchTerms;
		private string m_displaySearchTerms;
		private ReadOnlyCollection<TopicGuideKey> m_parentConcepts;
		private ReadOnlyCollection<TopicGuideKey> m_childConcepts;
		private ReadOnlyCollection<TopicGuideKey> m_relatedConcepts;

		/// <summary>
		/// Property names are taken from lambdas so each stays in step with its property when
		/// renamed.
		/// </summary>
		public static string SearchTermsProperty = ExpressionUtility.GetPropertyName( ( RelatedTopicsSection x ) => x.SearchTerms );
		public static string DisplaySearchTermsProperty = ExpressionUtility.GetPropertyName( ( RelatedTopicsSection x ) => x.DisplaySearchTerms );
		public static string ParentConceptsProperty = ExpressionUtility.GetPropertyName( ( RelatedTopicsSection x ) => x.ParentConcepts );
		public static string ChildConceptsProperty = ExpressionUtility.GetPropertyName( ( RelatedTopicsSection x ) => x.ChildConcepts );
		public static string RelatedConceptsProperty = ExpressionUtility.GetPropertyName( ( RelatedTopicsSection x ) => x.RelatedConcepts );
	}

	/// <summary>
	/// Immutable pair of a Bible reference and the rich text previewing that verse.
	/// </summary>
	[ ObjectiveCVisible ]
	public sealed class RelatedVersesKeyVerse
	{
		public RelatedVersesKeyVerse( BibleReference reference, IEnumerable<RichTextElement> versePreviewRichText )
		{
			m_reference = reference;
			// The preview sequence is turned into a read-only collection once, at construction.
			m_versePreviewRichText = versePreviewRichText.ToReadOnlyCollection();
		}

		public BibleReference Reference
		{
			get { return m_reference; }
		}

		public ReadOnlyCollection<RichTextElement> VersePreviewRichText
		{
			get { return m_versePreviewRichText; }
		}

		private readonly BibleReference m_reference;
		private readonly ReadOnlyCollection<RichTextElement> m_versePreviewRichText;
	}
}
