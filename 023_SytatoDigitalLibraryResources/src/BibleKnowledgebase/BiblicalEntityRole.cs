using JetBrains.Annotations;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
  /// <summary>
  /// A role from a biblical entity.
  /// </summary>
  public sealed class BiblicalEntityRole : IEquatable<BiblicalEntityRole>
  {
    /// <summary>
    /// Title of the role.
    /// </summary>
    [NotNull]
    public string Title
    {
      get { return m_title; }
    }

    /// <summary>
    /// Description of the role.
    /// </summary>
    [NotNull]
    public string Description
    {
      get { return m_description; }
    }

    /// <summary>
    /// Reference to the concept of this role.
    /// </summary>
    [NotNull]
    public BibleKnowledgebaseReference ConceptReference
    {
      get { return m_conceptReference; }
    }

    /// <summary>
    /// Id of the role.
    /// </summary>
    public int RoleId
    {
      get { return m_roleId; }
    }

    /// <summary>
    /// Supporting references for the role.
    /// </summary>
    public ReadOnlyCollection<BibleReference> SupportingReferences
    {
      get { return m_supportingReferences; }
    }

    /// <inheritdoc/>
    public bool Equals(BiblicalEntityRole other)
    {
      // Title and description use string ==, an ordinal, case-sensitive comparison. SequenceEqual
      // is order-sensitive and counts duplicates, so lists of different length never match.
      return other != null
        && m_title == other.m_title
        && m_description == other.m_description
        && m_conceptReference == other.m_conceptReference
        && m_roleId == other.m_roleId
        && m_supportingReferences.SequenceEqual(other.m_supportingReferences);
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      return Equals(obj as BiblicalEntityRole);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      var hashCodes = new int[]
      {
        ObjectUtility.GetHashCode(m_title),
        ObjectUtility.GetHashCode(m_description),
        ObjectUtility.GetHashCode(m_conceptReference),
        ObjectUtility.GetHashCode(m_roleId),
      };

      // The supporting reference hashes follow the four field hashes in stored order. With no
      // references, only the four field hashes are combined.
      return HashCodeUtility.CombineHashCodes(hashCodes.Concat(m_supportingReferences.Select(x => x.GetHashCode())).ToArray());
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      // Supporting references are left out of the text, so two roles that print the same can still
      // be unequal.
      return StringUtility.FormatInvariant("BiblicalEntityRole{{Title=\"{0}\", Description=\"{1}\", ConceptReference=\"{2}\", RoleId=\"{3}\"}}",
                                           m_title, m_description, m_conceptReference, m_roleId);
    }

    /// <summary>
    /// Creates a new <see cref="BiblicalEntityRole"/> object.
    /// </summary>
    /// <param name="roleId">Role ID that matches ID from <see cref="IBiblicalEntityRoleLink"/>.</param>
    /// <param name="title">Role title.</param>
    /// <param name="description">Role description.</param>
    /// <param name="conceptReference">Reference to role concept.</param>
    /// <param name="supportingReferences">Supporting scripture references for this role.</param>
    internal BiblicalEntityRole(
      int roleId,
      [NotNull] string title,
      [NotNull] string description,
      [NotNull] BibleKnowledgebaseReference conceptReference,
      [NotNull] IEnumerable<BibleReference> supportingReferences)
    {
      // The role ID is not range-checked, so any int, including zero or a negative, is stored as
      // given.
      if (title == null)
        throw new ArgumentNullException("title");

      if (description == null)
        throw new ArgumentNullException("description");

      if (conceptReference == null)
        throw new ArgumentNullException("conceptReference");

      if (supportingReferences == null)
        throw new ArgumentNullException("supportingReferences");

      m_title = title;
      m_description = description;
      m_conceptReference = conceptReference;
      m_roleId = roleId;
      // Equals and GetHashCode walk the supporting references in stored order, so the order kept
      // here decides whether two roles compare equal. An empty sequence is accepted, and only null
      // is rejected.
      m_supportingReferences = supportingReferences.Order().ToReadOnlyCollection();
    }

    private readonly string m_title;
    private readonly string m_description;
    private readonly BibleKnowledgebaseReference m_conceptReference;
    private readonly int m_roleId;
    private readonly ReadOnlyCollection<BibleReference> m_supportingReferences;
  }
}
