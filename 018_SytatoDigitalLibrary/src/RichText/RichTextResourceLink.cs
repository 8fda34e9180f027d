namespace Sytato.DigitalLibrary.RichText
{
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Sytato.DataTypes;
	using Sytato.DataTypes.RichText;
	using Sytato.RichText;
	using Sytato.Utility;
	
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextResourceLink : RichTextLink
	{
		public RichTextResourceLink() { }
		public string ResourceId { get; set; }
		public string Article { get; set; }
		public string Position { get; set; }
		public string EndPosition { get; set; }
		public DataTypeReference Reference { get; set; }
		public string Headword { get; set; }
		public LanguageName? HeadwordLanguage { get; set; }
		public DataTypeReference OverrideReference { get; set; }
		public int? Offset { get; set; }
		public string PopupPosition { get; set; }
		
		public override void InheritFrom(RichTextElement elem)
		{
			var typed_elem = elem as RichTextResourceLink;
			if (typed_elem != null)
			{
				InheritResourceLinkProperties(typed_elem, this);
			}
			base.InheritFrom(elem);
		}
		
		
		protected RichTextResourceLink(RichTextResourceLink elem)
			: base(elem)
		{
			InheritResourceLinkProperties (elem, this);
		}
		/// <summary>
		/// Returns a copy of this element.
		/// </summary>
		public new RichTextResourceLink Clone() { return (RichTextResourceLink) CloneCore(); }
		protected override RichTextElement CloneCore() { return new RichTextResourceLink(this); }
		protected override string XmlName { get { return "ResourceLink"; } }
		
		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.Article, Article);
			writer.WriteAttribute(RichTextAttributeName.Position, Position);
			writer.WriteAttribute(RichTextAttributeName.EndPosition, EndPosition);
			if (Reference != null)
				writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
			writer.WriteAttribute(RichTextAttributeName.Headword, Headword);
			writer.WriteAttribute(RichTextAttributeName.HeadwordLanguage, RichTextSerializer.ToString(HeadwordLanguage));
			if (OverrideReference != null)
				writer.WriteAttribute(RichTextAttributeName.OverrideReference, OverrideReference.SaveToString());
			writer.WriteAttribute(RichTextAttributeName.Offset, RichTextSerializer.ToString(Offset));
			writer.WriteAttribute(RichTextAttributeName.PopupPosition, PopupPosition);
		}
		
		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			Article = reader.GetAttribute(RichTextAttributeName.Article);
			Position = reader.GetAttribute(RichTextAttributeName.Position);
			EndPosition = reader.GetAttribute(RichTextAttributeName.EndPosition);
			Reference = RichTextReferenceUtility.LoadReference(serializer, reader.GetAttribute(RichTextAttributeName.Reference));
			Headword = reader.GetAttribute(RichTextAttributeName.Headword);
			HeadwordLanguage = RichTextSerializer.ToLanguage(reader.GetAttribute(RichTextAttributeName.HeadwordLanguage));
			OverrideReference = RichTextReferenceUtility.LoadReference(serializer, reader.GetAttribute(RichTextAttributeName.OverrideReference));
			Offset = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.Offset));
			PopupPosition = reader.GetAttribute(RichTextAttributeName.PopupPosition);
		}
		
		
		static void InheritResourceLinkProperties(RichTextResourceLink from, RichTextResourceLink to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}
			
			if (to.Article == null)
			{
				to.Article = from.Article;
			}
			
			if (to.Position == null)
			{
				to.Position = from.Position;
			}
			
			if (to.EndPosition == null)
			{
				to.EndPosition = from.EndPosition;
			}
			
			if (to.Reference == null)
			{
				to.Reference = from.Reference;
			}
			
			if (to.Headword == null)
			{
				to.Headword = from.Headword;
			}
			
			if (to.HeadwordLanguage == null)
			{
				to.HeadwordLanguage = from.HeadwordLanguage;
			}
			
			if (to.OverrideReference == null)
			{
				to.OverrideReference = from.OverrideReference;
			}
			
			if (to.Offset == null)
			{
				to.Offset = from.Offset;
			}
			
			if (to.PopupPosition == null)
			{
				to.PopupPosition = from.PopupPosition;
			}
		}
	}
}
