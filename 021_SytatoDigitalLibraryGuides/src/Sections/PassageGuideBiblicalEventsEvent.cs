/*
 * Holds the values for one biblical event in a passage guide: its knowledgebase reference, its
 * title and the rich-text verses that show it.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Guides.Sections
{
  [ObjectiveCVisible]
  public sealed class PassageGuideBiblicalEventsEvent
  {
    /// <summary>
    /// The fields are readonly and set only in the constructor, so an instance's values are fixed
    /// once it is created; arguments are stored as given, with no null checks.
    /// </summary>
    private readonly BibleKnowledgebaseReference m_reference;
    private readonly string m_title;
    private readonly ReadOnlyCollection<RichTextElement> m_verses;

    public PassageGuideBiblicalEventsEvent(BibleKnowledgebaseReference reference, string title, ReadOnlyCollection<RichTextElement> verses)
    {
      m_reference = reference;
      m_title = title;
      m_verses = verses;
    }
    public BibleKnowledgebaseReference Reference { get { return m_reference; } }
    public string Title { get { return m_title; } }
    public ReadOnlyCollection<RichTextElement> Verses { get { return m_verses; } }
  }
}
