using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes.Morph;
using Sytato.Globalization;
using Sytato.SearchEngine.PortableFacade;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	#region Class AssumedMorphology
	/// <summary>
	/// Describes the morphology assumed <see cref="MorphQueryNode"/>s when the content source is ambiguous about
	/// the morphology of a resource.
	/// </summary>
	/// <remarks>Some contexts such as a reference list in an interlinear or a single article in a lexicon containing
	/// references across multiple languages have multiple <see cref="MorphDataType"/>s simultaneously in effect.
	/// In such contexts, a single morphology cannot be reliably identified and must be inferred from the search text.
	/// </remarks>
	public sealed class AssumedMorphology : IEquatable<AssumedMorphology>
	{
		#region Public Static Methods
		[NotNull]
		public static AssumedMorphology Create([NotNull] MorphDataType morphology)
		{
			if (morphology == null)
				throw new ArgumentNullException("morphology");

			return new AssumedMorphology(morphology);
		}

		[NotNull]
		public static AssumedMorphology Create([NotNull] IEnumerable<MorphDataType> prioritizedMorphologies)
		{
			if (prioritizedMorphologies == null)
				throw new ArgumentNullException("prioritizedMorphologies");

			// Note: The candidate nodes *must* use an immutable collection since we are basically using the
			// chosen candidates as the set of keys in a dictionary and mutation or enumeration of the colleciton can
			// happen without triggering an invalidation of the hash code.
			var readOnlyPrioritizedMorphologies = prioritizedMorphologies.ToReadOnlyCollection();

			return Create(readOnlyPrioritizedMorphologies);
		}
		#endregion

		#region Public Methods
		[CanBeNull]
		public MorphDataType GetSingleMorphologyOrDefault()
		{
			return m_singleMorphology;
		}

		[CanBeNull]
		public MorphDataType GetMorphologyForTextScript(TextScript textScript)
		{
			// A single morphology applies only to its own script or an undetermined script; "x-tl"
			// is also accepted for Arabic and Hebrew text.
			if (m_singleMorphology != null)
			{
				// Hack to handle 'tl' not having a natural script.
				TextScript m_singleMorphologyLanguageScript =
					TextScriptUtility.GetLanguageScript(m_singleMorphology.Language);
				if ((textScript != m_singleMorphologyLanguageScript) &&
					textScript != TextScript.Undetermined && 
					!(m_singleMorphology.Language.Language == "x-tl" && (textScript == TextScript.Arabic || textScript == TextScript.Hebrew)))
				{
					return null;
				}

				return m_singleMorphology;
			}

			// Returns null for a script that no candidate morphology covers.
			return m_textScriptToMorphology.GetValueOrDefault(textScript);
		}
		#endregion

		#region IEquatable Members
		public override bool Equals(object obj)
		{
			return Equals(obj as AssumedMorphology);
		}

		/// <summary>
		/// The single morphology is compared by reference, and the script maps by their keys and
		/// values in key order.
		/// </summary>
		public bool Equals(AssumedMorphology other)
		{
			if (other != null && ReferenceEquals(other.m_singleMorphology, m_singleMorphology))
			{
				if (other.m_textScriptToMorphology != null || m_textScriptToMorphology != null)
				{
					return
						other.m_textScriptToMorphology != null && m_textScriptToMorphology != null &&
							other.m_textScriptToMorphology.Count == m_textScriptToMorphology.Count &&
							other.m_textScriptToMorphology.Keys.Order().SequenceEqual(m_textScriptToMorphology.Keys.Order()) &&
							other.m_textScriptToMorphology.OrderBy(x => x.Key).Select(x => x.Value).SequenceEqual(
								m_textScriptToMorphology.OrderBy(x => x.Key).Select(x => x.Value));
				}

				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Hashes in key order so that it matches Equals whatever the dictionary's enumeration
			// order.
			IEnumerable<int> dictionaryHashcodes = m_textScriptToMorphology == null ? new int[] { 0 } :
				m_textScriptToMorphology
					.OrderBy(x => x.Key)
					.SelectMany(x =>
						new[] { x.Key.GetHashCode(), x.Value.GetHashCode() });

			return
				dictionaryHashcodes
					.Prepend(ObjectUtility.GetHashCode(m_singleMorphology))
					.ToArray()
					.CombineHashCodes();
		}

		public static bool operator ==(AssumedMorphology left, AssumedMorphology right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(AssumedMorphology left, AssumedMorphology right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
		#endregion

		#region Private Instance Constructors
		private AssumedMorphology([NotNull] MorphDataType morphology)
		{
			m_singleMorphology = morphology;
		}

		private AssumedMorphology([NotNull] ReadOnlyDictionary<TextScript, MorphDataType> textScriptToMorphology)
		{
			m_textScriptToMorphology = textScriptToMorphology;
		}
		#endregion

		#region Private Static Methods
		[NotNull]
		private static AssumedMorphology Create([NotNull] ReadOnlyCollection<MorphDataType> prioritizedMorphologies)
		{
			Debug.Assert(prioritizedMorphologies != null);

			// Optimization when dealing with the common case when there is only one morphology definition alternative.
			if (prioritizedMorphologies.Count == 1)
				return new AssumedMorphology(prioritizedMorphologies[0]);

			var textScriptToMorphology = new Dictionary<TextScript, MorphDataType>();
			// The first candidate for each script wins unless a later one is preferred.
			foreach (var candidateMorphology in prioritizedMorphologies)
			{
				// Choose the first candidate as the initial morphology for each text script and then
				// see if there are any better candidates.
				var textScript =
					TextScriptUtility.GetLanguageScript(candidateMorphology.Language);
				var currentMorphology =
					textScriptToMorphology.GetOrAddValue(textScript, () => candidateMorphology);

				if (ShouldUseCandidateMorphology(currentMorphology, candidateMorphology))
				{
					// Replace the current morphology with the better match.
					textScriptToMorphology[textScript] = candidateMorphology;
				}
			}

			return new AssumedMorphology(textScriptToMorphology.AsReadOnly());
		}

		/// <summary>
		/// An "he" candidate replaces an "arc" morphology with the same analysis name, so Aramaic
		/// falls under Hebrew.
		/// </summary>
		private static bool ShouldUseCandidateMorphology(MorphDataType currentMorphology, MorphDataType candidateMorphology)
		{
			// If both morphologies are for the same morphology type.
			if (!ReferenceEquals(currentMorphology, candidateMorphology) && (currentMorphology.AnalysisName == candidateMorphology.AnalysisName))
			{
				// Lump Aramaic in with Hebrew.
				if (currentMorphology.Language.Language == "arc" &&
					candidateMorphology.Language.Language == "he")
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region Private Fields
		private readonly MorphDataType m_singleMorphology;
		private readonly ReadOnlyDictionary<TextScript, MorphDataType> m_textScriptToMorphology;
		#endregion
	}
	#endregion
}
