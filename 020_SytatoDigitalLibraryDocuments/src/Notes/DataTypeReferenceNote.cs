/*
 * A note attached to a data type reference. Its title is the reference rendered in abbreviated
 * form for the current culture, and the reference serves as both the public Reference and the
 * effective reference. Copies keep the same reference object. For search, the reference is indexed
 * under the "references" field, and for storage it is saved as the data type name plus the
 * reference's saved string.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed class DataTypeReferenceNote : Note
	{
		private readonly DataTypeReference m_reference;

		public override ReadOnlyCollection<RichTextElement> Title
		{
			get
			{
				return m_reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.Abbreviated).ToList().AsReadOnly();
			}
		}

		public DataTypeReference Reference
		{
			get
			{
				return m_reference;
			}
		}

		public override DataTypeReference GetEffectiveReference()
		{
			return m_reference;
		}

		protected override Note CopyCore(long? nId, NoteProperties noteProperties)
		{
			return new DataTypeReferenceNote(nId, noteProperties, m_reference);
		}

		/// <summary>
		/// Skipped entirely when no reference is held, so both offsets come back unchanged.
		/// </summary>
		protected override void IndexCore(Sytato.SearchEngine.IDocumentIndexer docIndex, ref int nCharacterOffset, ref int nWordOffset)
		{
			if (Reference != null)
			{
				Sytato.SearchEngine.DocumentIndexerUtility.IndexReference(docIndex, Reference, "references", ref nCharacterOffset, ref nWordOffset);
			}
		}

		internal DataTypeReferenceNote(long? nId, NoteProperties noteProperties, DataTypeReference reference)
			: base(NoteKind.Reference, nId, noteProperties)
		{
			m_reference = reference;
		}

		internal override NoteData GetDataValue()
		{
			return new NoteData
			{
				DataTypeName = m_reference.DataType.Name,
				DataTypeReference = m_reference.SaveToString()
			};
		}
	}
}
