/*
 * An entry in a word list that keeps a lemma, given either as free text or as a LemmaReference,
 * along with card-front text, a gloss, a section and an occurrence count. Each setter goes through
 * SetPropertyField with its static property-name string, so changes raise notifications.
 * LemmaDisplay shows the reference's rendering when there is one and the raw text otherwise. The
 * static comparer matches entries on that display text, ignoring case in the current culture, and
 * Merge folds a second entry's count, glosses and card fronts into this one.
 */
namespace Sytato.DigitalLibrary.Documents.WordList
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Sytato.DataTypes;
  using Sytato.DataTypes.Specific;
  using Sytato.Utility;

  [ObjectiveCVisible]
  public sealed class WordListEntry : NotifyPropertyChangedBase
  {
    public WordListEntry()
      : this(Guid.Empty)
    {
    }

    /// <summary>
    /// The id can't change after construction: m_entryId is readonly and EntryId has no setter. The
    /// parameterless constructor gives Guid.Empty.
    /// </summary>
    public WordListEntry(Guid entryId)
    {
      this.m_entryId = entryId;
    }

    public Guid EntryId
    {
      get
      {
        return this.m_entryId;
      }
    }

    public static readonly string DocumentProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.Document); public WordListDocument Document { get { return this.m_document; } set { this.SetPropertyField(DocumentProperty, value, ref this.m_document); } }
    public static readonly string LemmaTextProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.LemmaText); public string LemmaText { get { return this.m_lemmaText; } set { this.SetPropertyField(LemmaTextProperty, value, ref this.m_lemmaText); } }
    public static readonly string LemmaReferenceProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.LemmaReference);
    public LemmaReference LemmaReference
    {
      get
      {
        return this.m_lemmaReference;
      }

      set
      {
        // Language follows the reference only when SetPropertyField returns true. Assigning null
        // leaves the previous Language in place.
        if (this.SetPropertyField(LemmaReferenceProperty, value, ref this.m_lemmaReference))
        {
          if (value != null)
          {
            this.Language = value.Language;
          }
        }
      }
    }

    public static readonly string LanguageProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.Language);
    public LanguageName Language
    {
      get
      {
        return this.m_language;
      }

      // The setter is private, so Language changes only through the LemmaReference setter.
      private set
      {
        this.SetPropertyField(LanguageProperty, value, ref this.m_language);
      }
    }

    public static readonly string LemmaDisplayProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.LemmaDisplay);
    /// <summary>
    /// This value is computed on every read and has no backing field. A non-null reference wins
    /// even when LemmaText is also set.
    /// </summary>
    public string LemmaDisplay
    {
      get
      {
        if (this.LemmaReference != null)
        {
          return this.LemmaReference.RenderCurrentCulture(DataTypeRenderStyle.Lexeme);
        }

        return this.LemmaText;
      }
    }

    public static readonly string CardFrontProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.CardFront); public string CardFront { get { return this.m_cardFront; } set { this.SetPropertyField(CardFrontProperty, value, ref this.m_cardFront); } }
    public static readonly string GlossProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.Gloss); public string Gloss { get { return this.m_gloss; } set { this.SetPropertyField(GlossProperty, value, ref this.m_gloss); } }
    public static readonly string SectionProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.Section); public string Section { get { return this.m_section; } set { this.SetPropertyField(SectionProperty, value, ref this.m_section); } }
    public static readonly string CountProperty = ExpressionUtility.GetPropertyName((WordListEntry x) => x.Count);
    /// <summary>
    /// A new entry counts as one occurrence. Merging it with an entry whose Count is 2 gives 3.
    /// </summary>
    private int m_count = 1;
    public int Count
    {
      get
      {
        return this.m_count;
      }

      set
      {
        this.SetPropertyField(CountProperty, value, ref this.m_count);
      }
    }

    public DateTimeOffset CreatedDate { get; set; }

    public DateTimeOffset ModifiedDate { get; set; }

    /// <summary>
    /// Only Count, Gloss and CardFront change; LemmaText, Section and the dates stay as they are.
    /// Glosses are split on semicolons and rejoined with "; ", and card fronts on commas with ", ".
    /// A null argument throws NullReferenceException.
    /// </summary>
    public void Merge(WordListEntry duplicateEntry)
    {
      this.Count += duplicateEntry.Count;
      this.Gloss = this.MergeDelimitedStrings(this.Gloss, duplicateEntry.Gloss, "; ", ';');
      this.CardFront = this.MergeDelimitedStrings(this.CardFront, duplicateEntry.CardFront, ", ", ','); 
    }

    public static IEqualityComparer<WordListEntry> WordListLemmaDisplayEqualityComparer = new WordListLemmaDisplayEqualityComparerImpl();

    public override string ToString()
    {
      return this.LemmaDisplay;
    }

    private sealed class WordListLemmaDisplayEqualityComparerImpl : IEqualityComparer<WordListEntry>
    {
      public bool Equals(WordListEntry x, WordListEntry y)
      {
        if (object.ReferenceEquals(x, y))
        {
          return true;
        }

        if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
        {
          return false;
        }

        // When either display is null or empty, the card front must match too. Two entries with
        // empty display and card fronts "Haus" and "haus" are equal, but "Haus" and "Baum" are
        // not. Null and empty display text never match each other.
        if (string.IsNullOrEmpty(x.LemmaDisplay) || string.IsNullOrEmpty(y.LemmaDisplay))
        {
          return string.Equals(x.LemmaDisplay, y.LemmaDisplay, StringComparison.CurrentCultureIgnoreCase)
            && string.Equals(x.CardFront, y.CardFront, StringComparison.CurrentCultureIgnoreCase);
        }

        return string.Equals(x.LemmaDisplay, y.LemmaDisplay, StringComparison.CurrentCultureIgnoreCase);
      }

      public int GetHashCode(WordListEntry obj)
      {
        if (obj == null)
        {
          throw new ArgumentNullException("obj");
        }

        // This follows the same split as Equals. A non-empty display is hashed on its own, so
        // entries that Equals accepts get the same hash.
        if (!string.IsNullOrEmpty(obj.LemmaDisplay))
        {
          return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.LemmaDisplay);
        }

        // A null card front adds 0 to the combined hash, mirroring the card-front check that
        // Equals makes when the display is empty.
        return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(obj.LemmaDisplay), obj.CardFront == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.CardFront));
      }
    }

    private string MergeDelimitedStrings(string target, string source, string outputSeparator, params char[] inputSeparators)
    {
      // Splits on the input separators, lower-cases and trims each part. A null target or source
      // gives the other back unchanged, and when values are appended the whole result comes back
      // lower-cased and trimmed, e.g. "Dog; cat" merged with "bird" gives "dog; cat; bird".
      if (target == null || source == null)
      {
        return target ?? source;
      }

      var targetValues = target.Split(inputSeparators).Select(o => o.ToLower().Trim()).ToList();
      var sourceValues = source.Split(inputSeparators).Select(o => o.ToLower().Trim()).ToList();
      
      // Except returns distinct values, so a part repeated in the source is appended once, while
      // repeats already in the target are kept.
      var valuesToAppend = sourceValues.Except(targetValues).ToList();

      if (valuesToAppend.Any())
      {
        var results = targetValues.Concat(valuesToAppend).ToArray();
        return string.Join(outputSeparator, results);
      }

      // When nothing new is found, the target comes back untouched, keeping its case and spacing.
      // "Dog; cat" merged with "DOG" stays "Dog; cat".
      return target;
    }

    private readonly Guid m_entryId;

    private string m_cardFront;

    private WordListDocument m_document;

    private string m_gloss;

    private LanguageName m_language;

    private LemmaReference m_lemmaReference;

    private string m_lemmaText;

    private string m_section;
  }
}
