// Part of the stand-in host for the maker's web services: the feedback (usage statistics) service (not available
// here), as 018's StatisticsManager posts to it (FeedbackServiceUri).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// POST (at the prefix itself) takes a gzip-compressed XML report whose root is client-feedback (attributes time,
	/// and at the full feedback level lorvinix-id and installation-id; one child element per statistics item) and
	/// keeps it in <see cref="Reports"/> (200); a body that is not such a report answers 400.
	/// </summary>
	public sealed class FeedbackHandler : ServiceHandler
	{
		/// <summary>
		/// The reports received, oldest first.
		/// </summary>
		public IReadOnlyList<XElement> Reports
		{
			get
			{
				lock (m_reports)
					return m_reports.ToArray();
			}
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			if (request.Method != "POST" || request.Path.Length != 0)
				return null;

			XElement report;
			try
			{
				using (var gzip = new GZipStream(new MemoryStream(request.Content), CompressionMode.Decompress))
					report = XElement.Load(gzip);
			}
			catch (Exception e) when (e is InvalidDataException || e is XmlException)
			{
				return ServiceReply.Error(400, "The report is not compressed XML: " + e.Message);
			}
			if (report.Name.LocalName != "client-feedback" || report.Attribute("time") == null)
				return ServiceReply.Error(400, "The report is not client feedback.");

			lock (m_reports)
				m_reports.Add(report);
			return new ServiceReply(200);
		}

		readonly List<XElement> m_reports = new List<XElement>();
	}
}
