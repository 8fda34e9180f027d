/*
 * Holds one excerpt from an excerpt resource: the constructor parses the title, content and
 * citation from XML into rich-text elements and keeps positions and milestones as the given
 * strings. References are not fetched at construction; a lazy object asks the resource core for
 * them only when References is read. That read runs inside a keep-alive scope on the owning
 * ExcerptResource.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary;

namespace Sytato.DigitalLibrary.Resources.Excerpts
{
	public sealed class Excerpt
	{
		private readonly ExcerptResource m_resource;
		private readonly LazyObject<ReadOnlyCollection<DataTypeReference>> m_lazyReferences;

		internal Excerpt(
			ExcerptResourceCore core,
			long nId,
			string strTitle, 
			string strResourceId, 
			string strContent, 
			string strCitation, 
			string strStartPosition, 
			string strEndPosition,
			string strStartMilestone,
			string strEndMilestone)
		{
			this.Id = nId; 
			this.Title = DigitalLibraryRichText.Serializer.ReadRichTextFromXml( strTitle );
			this.ResourceId = strResourceId;
			this.Content = DigitalLibraryRichText.Serializer.ReadRichTextFromXml( strContent );
			this.Citation = DigitalLibraryRichText.Serializer.ReadRichTextFromXml( strCitation );
			this.StartPosition = strStartPosition;
			this.EndPosition = strEndPosition;
			this.StartMilestone = strStartMilestone;
			this.EndMilestone = strEndMilestone;

			// A core whose shim is not an ExcerptResource makes this cast throw
			// InvalidCastException.
			m_resource = (ExcerptResource)core.Shim;
            m_lazyReferences = new LazyObject<ReadOnlyCollection<DataTypeReference>>(() => core.GetReferences(this));
		}

		public Int64 Id
		{
			get;
			private set;
		}

		public IEnumerable<RichTextElement> Citation
		{
			get;
			private set;
		}

		public IEnumerable<RichTextElement> Content
		{
			get;
			private set;
		}

		public string ResourceId
		{
			get;
			private set;
		}

		public string StartPosition
		{
			get;
			private set;
		}

		public string EndPosition
		{
			get;
			private set;
		}

		public string StartMilestone
		{
			get;
			private set;
		}

		public string EndMilestone
		{
			get;
			private set;
		}

		public IEnumerable<RichTextElement> Title
		{
			get;
			private set;
		}

		public ReadOnlyCollection<DataTypeReference> References
        {
            get
            {
				// The lazy load may call into the core long after construction, so the owning
				// resource is kept alive for the duration of that call.
				using (new KeepAliveScope(m_resource))
				{
					return m_lazyReferences.Value;
				}
            }
        }
	}
}
