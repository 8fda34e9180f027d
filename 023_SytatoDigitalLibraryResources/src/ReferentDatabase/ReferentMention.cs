/*
 * Holds referent mentions in two forms. MentionData is a plain value bundle that keeps display
 * text and language as raw strings. ReferentMention is an immutable view with rich-text display
 * text, a nullable parsed language and the word numbers the mention covers.
 */
#region Using Directives

using System.Collections.ObjectModel;

using JetBrains.Annotations;

using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
	/// <summary>
	/// Fields are readonly and set only by the constructor, so default(MentionData) leaves every
	/// reference and string null.
	/// </summary>
	public struct MentionData
	{
		public readonly ReferentMentionKind Kind;
		public readonly BibleReference Reference;
		public readonly BibleKnowledgebaseReference Entity;
		public readonly string DisplayText;
		public readonly string Language;

		public MentionData(
			ReferentMentionKind kind, 
			BibleReference reference, 
			BibleKnowledgebaseReference entity, 
			string displayText, 
			string language)
		{
			Kind = kind;
			Reference = reference;
			Entity = entity;
			DisplayText = displayText;
			Language = language;
		}
	}

	public sealed class ReferentMention
	{
		public ReferentMentionKind Kind { get; private set; }

		[NotNull]
		public BibleReference Reference { get; private set; }

		[NotNull]
		public BibleKnowledgebaseReference Entity { get; private set; }

		[NotNull]
		public ReadOnlyCollection<WordNumberReference> WordNumbers { get; private set; }

		[CanBeNull]
		public ReadOnlyCollection<RichTextElement> DisplayText { get; private set; }

		public LanguageName? Language { get; private set; }

		/// <summary>
		/// Arguments are stored as given with no null checks, so callers inside the assembly must
		/// supply the NotNull values themselves; displayText and language may be null.
		/// </summary>
		internal ReferentMention(
			ReferentMentionKind kind,
			BibleReference reference, 
			BibleKnowledgebaseReference entity, 
			ReadOnlyCollection<WordNumberReference> wordNumbers,
			ReadOnlyCollection<RichTextElement> displayText, 
			LanguageName? language)
		{
			Kind = kind;
			Reference = reference;
			Entity = entity;
			WordNumbers = wordNumbers;
			DisplayText = displayText;
			Language = language;
		}
	}
}
