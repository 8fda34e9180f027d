using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary>
	/// The mark a line-and-separator shape draws on its baseline (subject/predicate, object and so on).
	/// </summary>
	internal abstract class LineSeparator
	{
		protected LineSeparator(double fWidth)
		{
			Width = fWidth;
		}

		protected LineSeparator(LineSeparatorSnapshot snapshot)
		{
			Width = snapshot.Width;
		}

		/// <summary>
		/// The room the separator takes along the baseline.
		/// </summary>
		public double Width { get; }

		/// <summary>
		/// The parts of the separator drawn at the given point of the baseline.
		/// </summary>
		public abstract IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft);

		public LineSeparatorSnapshot CreateSnapshot()
		{
			LineSeparatorSnapshot snapshot = CreateSnapshotCore();
			snapshot.Width = Width;
			return snapshot;
		}

		protected abstract LineSeparatorSnapshot CreateSnapshotCore();
	}

	/// <summary>
	/// The saved state of a <see cref="LineSeparator"/>: its kind (the XML name) and width.
	/// </summary>
	internal abstract class LineSeparatorSnapshot
	{
		protected LineSeparatorSnapshot(string strXmlName)
		{
			XmlName = strXmlName;
		}

		public string XmlName { get; }

		public double Width { get; set; }

		public LineSeparator CreateLineSeparator()
		{
			return CreateLineSeparatorCore();
		}

		protected abstract LineSeparator CreateLineSeparatorCore();

		public void Save(XmlWriter writer)
		{
			using (writer.WriteScopedElement(XmlName))
				DiagramShapeSerializerUtility.WriteAttribute(writer, "Width", Width);
		}

		public void Load(XmlReader reader)
		{
			Width = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "Width");
		}
	}

	/// <summary>
	/// Writes and reads the separator snapshots by their XML names.
	/// </summary>
	internal static class LineSeparatorSnapshotSerializer
	{
		static readonly Dictionary<string, Func<LineSeparatorSnapshot>> s_dictSeparators = new Dictionary<string, Func<LineSeparatorSnapshot>>
		{
			{ SubjectPredicateSeparatorSnapshot.SnapshotName, () => new SubjectPredicateSeparatorSnapshot() },
			{ PredicateNominativeSeparatorSnapshot.SnapshotName, () => new PredicateNominativeSeparatorSnapshot() },
			{ PredicateAdjectiveSeparatorSnapshot.SnapshotName, () => new PredicateAdjectiveSeparatorSnapshot() },
			{ InfinitiveSeparatorSnapshot.SnapshotName, () => new InfinitiveSeparatorSnapshot() },
			{ IndirectObjectSeparatorSnapshot.SnapshotName, () => new IndirectObjectSeparatorSnapshot() },
			{ DirectObjectSeparatorSnapshot.SnapshotName, () => new DirectObjectSeparatorSnapshot() },
		};

		public static bool IsXmlName(string strName)
		{
			return s_dictSeparators.ContainsKey(strName);
		}

		public static void WriteToXml(LineSeparatorSnapshot snapshot, XmlWriter writer)
		{
			if (snapshot != null)
				snapshot.Save(writer);
		}

		public static LineSeparatorSnapshot ReadFromXml(XmlReader reader)
		{
			LineSeparatorSnapshot snapshot = s_dictSeparators[reader.LocalName]();
			snapshot.Load(reader);
			return snapshot;
		}
	}
}
