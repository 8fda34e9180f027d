using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.RichText
{
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public static class RichTextConcreteElements
	{
		public static void AddElementsToSerializer(RichTextSerializer serializer)
		{
			serializer.AddElement(new RichTextDocumentSearchHitLink());
			serializer.AddElement(new RichTextDynamicTextRun());
			serializer.AddElement(new RichTextExternalUriLink());
			serializer.AddElement(new RichTextGuideLink());
			serializer.AddElement(new RichTextInputRun());
			serializer.AddElement(new RichTextMoreLink());
			serializer.AddElement(new RichTextPopupLink());
			serializer.AddElement(new RichTextReferenceFromResource());
			serializer.AddElement(new RichTextResourceAnchor());
			serializer.AddElement(new RichTextResourceBaggageLink());
			serializer.AddElement(new RichTextResourceExpandSection());
			serializer.AddElement(new RichTextResourceExpandToggle());
			serializer.AddElement(new RichTextResourceHeadwordLink());
			serializer.AddElement(new RichTextResourceHotspotMedia());
			serializer.AddElement(new RichTextResourceLink());
			serializer.AddElement(new RichTextResourceLinkFromResource());
			serializer.AddElement(new RichTextResourceMedia());
			serializer.AddElement(new RichTextResourceMediaLink());
			serializer.AddElement(new RichTextResourcePopupLink());
			serializer.AddElement(new RichTextResourcePositionLink());
			serializer.AddElement(new RichTextResourceReferenceLink());
			serializer.AddElement(new RichTextResourceSearchHitLink());
			serializer.AddElement(new RichTextResourceSmartBullet());
			serializer.AddElement(new RichTextResourceTodayLink());
			serializer.AddElement(new RichTextReverseInterlinearPlaceholder());
			serializer.AddElement(new RichTextReverseInterlinearReferenceLink());
			serializer.AddElement(new RichTextSelfTestLink());
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextDocumentSearchHitLink : RichTextLink
	{
		public RichTextDocumentSearchHitLink() : base()
		{
		}

		public string DocumentId { get; set; }
		public string Article { get; set; }
		public int? Offset { get; set; }
		public int? TermId { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextDocumentSearchHitLink is RichTextDocumentSearchHitLink subElem)
			{
				InheritDocumentSearchHitLinkProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextDocumentSearchHitLink(RichTextDocumentSearchHitLink elem) : base(elem)
		{
			InheritDocumentSearchHitLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextDocumentSearchHitLink(this);
		}

		protected override string XmlName
		{
			get { return "DocumentSearchHitLink"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.DocumentId, DocumentId);
			writer.WriteAttribute(RichTextAttributeName.Article, Article);
			writer.WriteAttribute(RichTextAttributeName.Offset, RichTextSerializer.ToString(Offset));
			writer.WriteAttribute(RichTextAttributeName.TermId, RichTextSerializer.ToString(TermId));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			DocumentId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.DocumentId));
			Article = reader.GetAttribute(RichTextAttributeName.Article);
			Offset = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.Offset));
			TermId = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.TermId));
		}

		private static void InheritDocumentSearchHitLinkProperties(RichTextDocumentSearchHitLink from, RichTextDocumentSearchHitLink to)
		{
			if (to.DocumentId == null)
				to.DocumentId = from.DocumentId;
			if (to.Article == null)
				to.Article = from.Article;
			if (to.Offset == null)
				to.Offset = from.Offset;
			if (to.TermId == null)
				to.TermId = from.TermId;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextDynamicTextRun : RichTextInlineObject
	{
		public RichTextDynamicTextRun() : base()
		{
		}

		public DataTypeReference Reference { get; set; }
		public string ResourceId { get; set; }
		public string Filter { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextDynamicTextRun is RichTextDynamicTextRun subElem)
			{
				InheritDynamicTextRunProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextDynamicTextRun(RichTextDynamicTextRun elem) : base(elem)
		{
			InheritDynamicTextRunProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextDynamicTextRun(this);
		}

		protected override string XmlName
		{
			get { return "DynamicTextRun"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			if (Reference != null)
				writer.WriteAttribute(RichTextAttributeName.Reference, Reference.SaveToString());
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.Filter, Filter);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Reference = RichTextReferenceUtility.LoadReference(serializer, reader.GetAttribute(RichTextAttributeName.Reference));
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			Filter = reader.GetAttribute(RichTextAttributeName.Filter);
		}

		private static void InheritDynamicTextRunProperties(RichTextDynamicTextRun from, RichTextDynamicTextRun to)
		{
			if (to.Reference == null)
				to.Reference = from.Reference;
			if (to.ResourceId == null)
				to.ResourceId = from.ResourceId;
			if (to.Filter == null)
				to.Filter = from.Filter;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextExternalUriLink : RichTextUriLink
	{
		public RichTextExternalUriLink() : base()
		{
		}

		public string Text { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextExternalUriLink is RichTextExternalUriLink subElem)
			{
				InheritExternalUriLinkProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextExternalUriLink(RichTextExternalUriLink elem) : base(elem)
		{
			InheritExternalUriLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextExternalUriLink(this);
		}

		protected override string XmlName
		{
			get { return "ExternalUriLink"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Text, Text);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Text = reader.GetAttribute(RichTextAttributeName.Text);
		}

		private static void InheritExternalUriLinkProperties(RichTextExternalUriLink from, RichTextExternalUriLink to)
		{
			if (to.Text == null)
				to.Text = from.Text;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextGuideLink : RichTextLink
	{
		public RichTextGuideLink() : base()
		{
		}

		public string TemplateTitle { get; set; }
		public BibleReference BibleReference { get; set; }
		public LemmaReference Lemma { get; set; }
		public DataTypeReference WordNumber { get; set; }
		public string Headword { get; set; }
		public LanguageName? HeadwordLanguage { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextGuideLink is RichTextGuideLink subElem)
			{
				InheritGuideLinkProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextGuideLink(RichTextGuideLink elem) : base(elem)
		{
			InheritGuideLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextGuideLink(this);
		}

		protected override string XmlName
		{
			get { return "GuideLink"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.TemplateTitle, TemplateTitle);
			if (BibleReference != null)
				writer.WriteAttribute(RichTextAttributeName.BibleReference, BibleReference.SaveToString());
			if (Lemma != null)
				writer.WriteAttribute(RichTextAttributeName.Lemma, Lemma.SaveToString());
			if (WordNumber != null)
				writer.WriteAttribute(RichTextAttributeName.WordNumber, WordNumber.SaveToString());
			writer.WriteAttribute(RichTextAttributeName.Headword, Headword);
			writer.WriteAttribute(RichTextAttributeName.HeadwordLanguage, RichTextSerializer.ToString(HeadwordLanguage));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			TemplateTitle = reader.GetAttribute(RichTextAttributeName.TemplateTitle);
			BibleReference = RichTextReferenceUtility.LoadReference<BibleReference>(serializer, reader.GetAttribute(RichTextAttributeName.BibleReference));
			Lemma = RichTextReferenceUtility.LoadReference<LemmaReference>(serializer, reader.GetAttribute(RichTextAttributeName.Lemma));
			WordNumber = RichTextReferenceUtility.LoadReference(serializer, reader.GetAttribute(RichTextAttributeName.WordNumber));
			Headword = reader.GetAttribute(RichTextAttributeName.Headword);
			HeadwordLanguage = RichTextSerializer.ToLanguage(reader.GetAttribute(RichTextAttributeName.HeadwordLanguage));
		}

		private static void InheritGuideLinkProperties(RichTextGuideLink from, RichTextGuideLink to)
		{
			if (to.TemplateTitle == null)
				to.TemplateTitle = from.TemplateTitle;
			if (to.BibleReference == null)
				to.BibleReference = from.BibleReference;
			if (to.Lemma == null)
				to.Lemma = from.Lemma;
			if (to.WordNumber == null)
				to.WordNumber = from.WordNumber;
			if (to.Headword == null)
				to.Headword = from.Headword;
			if (to.HeadwordLanguage == null)
				to.HeadwordLanguage = from.HeadwordLanguage;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextInputRun : RichTextInlineObject
	{
		public RichTextInputRun() : base()
		{
		}

		public string Id { get; set; }
		public string Prompt { get; set; }
		public int? Width { get; set; }
		public int? Lines { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextInputRun is RichTextInputRun subElem)
			{
				InheritInputRunProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextInputRun(RichTextInputRun elem) : base(elem)
		{
			InheritInputRunProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextInputRun(this);
		}

		protected override string XmlName
		{
			get { return "InputRun"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Id, Id);
			writer.WriteAttribute(RichTextAttributeName.Prompt, Prompt);
			writer.WriteAttribute(RichTextAttributeName.Width, RichTextSerializer.ToString(Width));
			writer.WriteAttribute(RichTextAttributeName.Lines, RichTextSerializer.ToString(Lines));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Id = reader.GetAttribute(RichTextAttributeName.Id);
			Prompt = reader.GetAttribute(RichTextAttributeName.Prompt);
			Width = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.Width));
			Lines = RichTextSerializer.ToInt32(reader.GetAttribute(RichTextAttributeName.Lines));
		}

		private static void InheritInputRunProperties(RichTextInputRun from, RichTextInputRun to)
		{
			if (to.Id == null)
				to.Id = from.Id;
			if (to.Prompt == null)
				to.Prompt = from.Prompt;
			if (to.Width == null)
				to.Width = from.Width;
			if (to.Lines == null)
				to.Lines = from.Lines;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public class RichTextMoreLink : RichTextParallel
	{
		public RichTextMoreLink() : base()
		{
		}

		public override bool IsLinkByDefault
		{
			get { return true; }
		}

		protected RichTextMoreLink(RichTextMoreLink elem) : base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextMoreLink(this);
		}

		protected override string XmlName
		{
			get { return "MoreLink"; }
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextPopupLink : RichTextParallel
	{
		public RichTextPopupLink() : base()
		{
		}

		public override bool IsLinkByDefault
		{
			get { return true; }
		}

		protected RichTextPopupLink(RichTextPopupLink elem) : base(elem)
		{
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextPopupLink(this);
		}

		protected override string XmlName
		{
			get { return "PopupLink"; }
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextReferenceFromResource : RichTextReference
	{
		public RichTextReferenceFromResource() : base()
		{
		}

		public string SourceResourceId { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextReferenceFromResource is RichTextReferenceFromResource subElem)
			{
				InheritReferenceFromResourceProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextReferenceFromResource(RichTextReferenceFromResource elem) : base(elem)
		{
			InheritReferenceFromResourceProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextReferenceFromResource(this);
		}

		protected override string XmlName
		{
			get { return "ReferenceFromResource"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.SourceResourceId, SourceResourceId);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			SourceResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.SourceResourceId));
		}

		private static void InheritReferenceFromResourceProperties(RichTextReferenceFromResource from, RichTextReferenceFromResource to)
		{
			if (to.SourceResourceId == null)
				to.SourceResourceId = from.SourceResourceId;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceAnchor : RichTextInlineObject
	{
		public RichTextResourceAnchor() : base()
		{
		}

		public string Name { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextResourceAnchor is RichTextResourceAnchor subElem)
			{
				InheritResourceAnchorProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextResourceAnchor(RichTextResourceAnchor elem) : base(elem)
		{
			InheritResourceAnchorProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextResourceAnchor(this);
		}

		protected override string XmlName
		{
			get { return "ResourceAnchor"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.Name, Name);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			Name = reader.GetAttribute(RichTextAttributeName.Name);
		}

		private static void InheritResourceAnchorProperties(RichTextResourceAnchor from, RichTextResourceAnchor to)
		{
			if (to.Name == null)
				to.Name = from.Name;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceBaggageLink : RichTextLink
	{
		public RichTextResourceBaggageLink() : base()
		{
		}

		public string ResourceId { get; set; }
		public string BaggagePath { get; set; }
		public ResourceBaggageLinkAction? Action { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextResourceBaggageLink is RichTextResourceBaggageLink subElem)
			{
				InheritResourceBaggageLinkProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextResourceBaggageLink(RichTextResourceBaggageLink elem) : base(elem)
		{
			InheritResourceBaggageLinkProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextResourceBaggageLink(this);
		}

		protected override string XmlName
		{
			get { return "ResourceBaggageLink"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			writer.WriteAttribute(RichTextAttributeName.ResourceId, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.BaggagePath, BaggagePath);
			writer.WriteAttribute(RichTextAttributeName.Action, DigitalLibraryRichText.ToString(Action));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceId));
			BaggagePath = reader.GetAttribute(RichTextAttributeName.BaggagePath);
			Action = DigitalLibraryRichText.ToResourceBaggageLinkAction(reader.GetAttribute(RichTextAttributeName.Action));
		}

		private static void InheritResourceBaggageLinkProperties(RichTextResourceBaggageLink from, RichTextResourceBaggageLink to)
		{
			if (to.ResourceId == null)
				to.ResourceId = from.ResourceId;
			if (to.BaggagePath == null)
				to.BaggagePath = from.BaggagePath;
			if (to.Action == null)
				to.Action = from.Action;
		}
	}

	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceExpandSection : RichTextSection
	{
		public RichTextResourceExpandSection() : base()
		{
		}

		public ReadOnlyCollection<string> ToggleIds { get; set; }

		public override void InheritFrom(RichTextElement elem)
		{
			if (elem as RichTextResourceExpandSection is RichTextResourceExpandSection subElem)
			{
				InheritResourceExpandSectionProperties(subElem, this);
			}
			base.InheritFrom(elem);
		}

		protected RichTextResourceExpandSection(RichTextResourceExpandSection elem) : base(elem)
		{
			InheritResourceExpandSectionProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextResourceExpandSection(this);
		}

		protected override string XmlName
		{
			get { return "ResourceExpandSection"; }
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			if ((ToggleIds != null) && (ToggleIds.Count != 0))
				writer.WriteAttribute(RichTextAttributeName.ToggleIds, StringUtility.Join(ToggleIds, ";"));
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
			string toggleIds = reader.GetAttribute(RichTextAttributeName.ToggleIds);
			if (toggleIds != null)
				ToggleIds = toggleIds.Split(';').AsReadOnly();
		}

		private static void InheritResourceExpandSectionProperties(RichTextResourceExpandSection from, RichTextResourceExpandSection to)
		{
			if (to.ToggleIds == null)
				to.ToggleIds = from.ToggleIds;
		}
	}
}
