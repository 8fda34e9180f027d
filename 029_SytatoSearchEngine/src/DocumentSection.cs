/*
 * Records a section's start offset and packs its open or closed state and posting count into one
 * unsigned word. The top bit holds the state and the low 31 bits the count, so equality and
 * hashing compare the start offset and that packed word.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "This is very explicitly set up, if only C# had discriminated unions...")]
  [StructLayout(LayoutKind.Auto)]
  readonly struct DocumentSection : IEquatable<DocumentSection>
  {
    public DocumentSection(int startOffset, DocumentSectionState state) : this(startOffset, state, 0)
    {
    }

    public DocumentSection(int startOffset, DocumentSectionState state, int postings)
    {
      SearchInvariant.Assert(startOffset >= 0, "Invalid start offset.");
      SearchInvariant.Assert(state == DocumentSectionState.Closed || state == DocumentSectionState.Open, "Invalid document section state.");
      SearchInvariant.Assert(postings >= 0, "Invalid postings count.");

      StartOffset = startOffset;
      // The count is asserted non-negative, so it fits in the low 31 bits; 5 postings in an open
      // section pack to 0x80000005, which Postings reads back as 5 and State as Open.
      m_postingsState = (uint)postings | (state == DocumentSectionState.Open ? s_stateMask : 0);
    }

    public int StartOffset { get; }

    public DocumentSectionState State
    {
      get
      {
        return (m_postingsState & s_stateMask) != 0 ? DocumentSectionState.Open : DocumentSectionState.Closed;
      }
    }

    public int Postings
    {
      get
      {
        return (int)(m_postingsState & s_postingsMask);
      }
    }

    public static bool operator ==(DocumentSection first, DocumentSection second)
    {
      return first.Equals(second);
    }

    public static bool operator !=(DocumentSection first, DocumentSection second)
    {
      return !first.Equals(second);
    }

    public bool Equals(DocumentSection other)
    {
      // Comparing the packed word matches state and posting count in one test.
      return StartOffset == other.StartOffset && m_postingsState == other.m_postingsState;
    }

    public override bool Equals(object obj)
    {
      return obj is DocumentSection && Equals((DocumentSection)obj);
    }

    public override int GetHashCode()
    {
      return HashCodeUtility.CombineHashCodes(StartOffset, m_postingsState.GetHashCode());
    }

    #region Constants

    /// <summary>
    /// Clears the state bit, leaving the 31-bit posting count.
    /// </summary>
    private const uint s_postingsMask = unchecked((uint)~0x80000000);
    
    private const uint s_stateMask = 0x80000000;

    #endregion Constants

    #region Data members

    private readonly uint m_postingsState;

    #endregion Data members
  }
}
