using Sytato.RichText;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Torbevex.RichTextCodeGen", "")]
	public class RichTextResourceSmartBullet : RichTextInlineObject
	{
		public RichTextResourceSmartBullet()
			: base()
		{
		}

		public string ResourceId
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string LockCriteria
		{
			get;
			set;
		}

		public override void InheritFrom(RichTextElement elem)
		{
			var inheritFrom = elem as RichTextResourceSmartBullet;
			if (inheritFrom != null)
			{
				InheritResourceSmartBulletProperties(inheritFrom, this);

			}

			base.InheritFrom(elem);
		}

		protected RichTextResourceSmartBullet(RichTextResourceSmartBullet elem)
			: base(elem)
		{
			InheritResourceSmartBulletProperties(elem, this);
		}

		protected override RichTextElement CloneCore()
		{
			return new RichTextResourceSmartBullet(this);
		}

		protected override string XmlName
		{
			get
			{
				return "ResourceSmartBullet";
			}
		}

		protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
		{
			base.WriteXmlAttributes(writer, serializer);
			
#pragma warning disable 618
			writer.WriteAttribute(RichTextAttributeName.ResourceIndex, ResourceId);
			writer.WriteAttribute(RichTextAttributeName.Name, Name);
			writer.WriteAttribute(RichTextAttributeName.LockCriteria, LockCriteria);
		}

		protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes(reader, serializer, cache);
#pragma warning restore 618

			ResourceId = cache.CacheString(reader.GetAttribute(RichTextAttributeName.ResourceIndex));
			Name = reader.GetAttribute(RichTextAttributeName.Name);
			LockCriteria = reader.GetAttribute(RichTextAttributeName.LockCriteria);
		}

		private static void InheritResourceSmartBulletProperties(RichTextResourceSmartBullet from, RichTextResourceSmartBullet to)
		{
			if (to.ResourceId == null)
			{
				to.ResourceId = from.ResourceId;
			}

			if (to.Name == null)
			{
				to.Name = from.Name;
			}

			if (to.LockCriteria == null)
			{
				to.LockCriteria = from.LockCriteria;
			}
		}
	}
}
