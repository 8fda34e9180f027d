using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
  /// <summary>
  /// Occurrence of a lemma of a biblical entity.
  /// </summary>
  public sealed class BiblicalEntityLemmaOccurrence : IEquatable<BiblicalEntityLemmaOccurrence>
  {
    /// <summary>
    /// Reference to the lemma occurrence.
    /// </summary>
    [NotNull]
    public BibleReference Reference
    {
      get { return m_reference; }
    }

    /// <summary>
    /// Count of the occurrences.
    /// </summary>
    public int Count
    {
      get { return m_count; }
    }

    /// <inheritdoc/>
    public bool Equals(BiblicalEntityLemmaOccurrence other)
    {
      // Equality needs both the reference and the count to match. The same reference with a
      // different count is a different occurrence.
      return other != null && m_reference == other.m_reference && m_count == other.m_count;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      return Equals(obj as BiblicalEntityLemmaOccurrence);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      // Hashes the same two fields that Equals compares, so equal instances hash alike.
      return HashCodeUtility.CombineHashCodes(m_reference.GetHashCode(), m_count);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return StringUtility.FormatInvariant("BiblicalEntityLemmaOccurrence{{Reference={0}, Count={1}}}", m_reference.SaveToString(), m_count);
    }

    /// <summary>
    /// Creates a new <see cref="BiblicalEntityLemmaOccurrence"/> object.
    /// </summary>
    /// <param name="reference">Reference.</param>
    /// <param name="count">Occurrence count.</param>
    internal BiblicalEntityLemmaOccurrence([NotNull] BibleReference reference, int count)
    {
      if (reference == null)
        throw new ArgumentNullException("reference");
      // Zero and negative counts are rejected, so every instance records at least one occurrence
      // at its reference.
      if (count <= 0)
        throw new ArgumentException(StringUtility.FormatInvariant("count must be > 0 but was {0}", count), "count");

      m_reference = reference;
      m_count = count;
    }

    private readonly BibleReference m_reference;
    private readonly int m_count;
  }
}
