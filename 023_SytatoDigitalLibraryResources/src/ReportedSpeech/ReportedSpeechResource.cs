/*
 * Public face of a reported-speech resource. Each query checks its arguments, then forwards to the
 * shared ReportedSpeechResourceCore inside a KeepAliveScope, so the resource stays alive for the
 * length of the call. The core creates this object through CreateShim, and the metadata, version,
 * baggage and cover-image members all read from that same core.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReportedSpeech
{
	public sealed class ReportedSpeechResource : StandardResource
	{
		private readonly ReportedSpeechResourceCore m_core;

		public ReadOnlyCollection<ReportedSpeechInfo> GetReportedSpeechByWordNumbers(IEnumerable<DataTypeReference> wordNumbers, IWorkState state)
		{
			if (wordNumbers == null)
				throw new ArgumentNullException("wordNumbers");

			// The scope covers only the core call; the core returns a collection that is already
			// fully built, so nothing needs the resource after the call returns.
			using (new KeepAliveScope(this))
				return Core.GetReportedSpeechByWordNumbers(wordNumbers, state);
		}

		public ReadOnlyCollection<ReportedSpeechInfo> GetReportedSpeechByBibleReference(BibleReference reference, IWorkState state)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");
			// Only references of the plain Bible data type are accepted, because the core compares
			// this reference's sort keys against stored Bible reference ranges.
			if (reference.DataType != CommonDataTypes.Bible)
				throw new ArgumentException("Bible reference must be of CommonDataTypes.Bible type", "reference");

			using (new KeepAliveScope(this))
				return Core.GetReportedSpeechByBibleReference(reference, state);
		}

		public override string ResourceId
		{
			get
			{
				using (new KeepAliveScope(this))
					return m_core.ResourceId;
			}
		}

		public override string Version
		{
			get
			{
				using (new KeepAliveScope(this))
					return m_core.ResourceVersion;
			}
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			// Keep the resource alive while the Stream exists.
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
				return m_core.GetResourceMetadata();
		}

		protected override Byte[] GetCoverImage()
		{
			using (new KeepAliveScope(this))
				return Ldls3XmlMetadataResource.GetCoverImage(new Func<XmlReader>(m_core.GetResourceDocumentXml), m_core.GetBaggageStream);
		}

		internal ReportedSpeechResource(ReportedSpeechResourceCore core)
		{
			m_core = core;
		}

		private ReportedSpeechResourceCore Core { get { return m_core; } }
	}
}
