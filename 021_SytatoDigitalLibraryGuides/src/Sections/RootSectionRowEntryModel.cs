using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Represents a reference that can be seen in root word family section
	/// Also gathers additional data that is parsed from it
	/// </summary>
	[ObjectiveCVisible]
	public class RootSectionRowEntryModel
	{
		/// <summary>
		/// The reference is kept as the common base type; it is always either a LemmaReference or a
		/// RootReference, because only the two public constructors can set it.
		/// </summary>
		private readonly DataTypeReference m_reference;
		private readonly Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation m_pronunciation;
		private readonly ReadOnlyCollection<RichTextElement> m_transliteration;
		private readonly ResourceManager m_resourceManager;

		//Glosses can be an empty string
		private readonly string m_glosses;

		//Word density graphs show pictorial data about how many hits for this word are in different types of literature
		private readonly DensityGraphModel m_wordDensityGraph;
		private readonly WordUsage m_wordUsage;

		/// <summary>
		/// Builds a row for a single lemma in the root's word family, normally one of the
		/// derivatives.
		/// </summary>
		public RootSectionRowEntryModel( [NotNull] LemmaReference reference,
		                                 [CanBeNull] Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation pronunciation,
		                                 [CanBeNull] ReadOnlyCollection<RichTextElement> transliteration,
		                                 [NotNull] string glosses,
		                                 [NotNull] DensityGraphModel wordDensityGraph,
		                                 WordUsage wordUsage,
		                                 ResourceManager resourceManager )
			: this( (DataTypeReference) reference, pronunciation, transliteration, glosses, wordDensityGraph, wordUsage, resourceManager )
		{
		}

		/// <summary>
		/// Builds a row for the root itself, which the table places first.
		/// </summary>
		public RootSectionRowEntryModel( [NotNull] RootReference reference,
		                                 [CanBeNull] Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation pronunciation,
		                                 [CanBeNull] ReadOnlyCollection<RichTextElement> transliteration,
		                                 [NotNull] string glosses,
		                                 [NotNull] DensityGraphModel wordDensityGraph,
		                                 WordUsage wordUsage,
		                                 ResourceManager resourceManager )
			: this( (DataTypeReference) reference, pronunciation, transliteration, glosses, wordDensityGraph, wordUsage, resourceManager )
		{
		}

		/// <summary>
		/// The shared constructor behind both public overloads. Because it is private, the
		/// reference can only be a lemma or a root, and the Language property relies on that.
		/// </summary>
		private RootSectionRowEntryModel( DataTypeReference reference,
		                                  Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation pronunciation,
		                                  ReadOnlyCollection<RichTextElement> transliteration,
		                                  string glosses,
		                                  DensityGraphModel wordDensityGraph,
		                                  WordUsage wordUsage,
		                                  ResourceManager resourceManager )
		{
			m_reference = reference;
			m_pronunciation = pronunciation;
			m_transliteration = transliteration;
			m_resourceManager = resourceManager;
			// Glosses are stored as an empty string rather than null, so bindings never see null
			// here.
			m_glosses = glosses ?? "";
			m_wordDensityGraph = wordDensityGraph;
			m_wordUsage = wordUsage;
		}

		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		public string ReferenceText
		{
			get { return DataTypeUtility.RenderCurrentCulture( m_reference, DataTypeRenderStyle.AbbreviatedPunctuatedSuffixedWithoutBookName ); }
		}

		/// <summary>
		/// Lemma and root references each carry their own Language, so the getter casts to
		/// whichever of the two types the reference actually is.
		/// </summary>
		public LanguageName Language
		{
			get
			{
				return m_reference is LemmaReference
					       ? m_reference.AssumeCast<LemmaReference>().Language
					       : m_reference.AssumeCast<RootReference>().Language;
			}
		}

		public string Glosses
		{
			get { return m_glosses; }
		}

		public Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation Pronunciation
		{
			get { return m_pronunciation; }
		}

		/// <summary>
		/// This shows a transliteration of the root
		/// </summary>
		public ReadOnlyCollection<RichTextElement> Transliteration
		{
			get { return m_transliteration; }
		}

		/// <summary>
		/// This is the total number of times this word has been used in the whole Bible
		/// This property is used to feed the density graph
		/// </summary>
		public int TotalHitCount
		{
			// This comes from the density graph, so a graph must be supplied even when the word
			// has no hits.
			get { return m_wordDensityGraph.TotalHitCount; }
		}

		/// <summary>
		/// When guide panel is searching for derivatives, there can by a significant wait before it finds some.
		/// When we reveal a derivative, this allows us to display it somehow, right away
		/// </summary>
		public WordUsage WordUsage
		{
			get { return m_wordUsage; }
		}

		public DensityGraphModel WordDensityGraph
		{
			get { return m_wordDensityGraph; }
		}

		#region Public Methods

		public void PlayPronunciation()
		{
			// Pronunciation is optional, so the call does nothing when the word has no
			// pronunciation.
			if( m_pronunciation != null )
				PronunciationUtility.PlayPronunciation( m_pronunciation, m_resourceManager );
		}

		#endregion
	}
}
