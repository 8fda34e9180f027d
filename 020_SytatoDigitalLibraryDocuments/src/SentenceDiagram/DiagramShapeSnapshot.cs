using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// The saved state of a <see cref="DiagramShape"/>, written to and read from XML as one element named by the
	/// shape kind's snapshot name: the base state as attributes (id, creation options, supported styles, text
	/// display mode) and elements (attached location, style, markup, children), then each kind's own.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class DiagramShapeSnapshot
	{
		protected DiagramShapeSnapshot(string strName)
		{
			Name = strName;
			Children = new ReadOnlyCollection<DiagramShapeSnapshot>(new DiagramShapeSnapshot[0]);
		}

		/// <summary>
		/// The XML element name of the snapshot (its kind).
		/// </summary>
		public string Name { get; }

		public Guid Id { get; set; }

		public DiagramShapeCreationOptions CreationOptions { get; set; }

		public SupportedShapeStyles SupportedStyles { get; set; }

		/// <summary>
		/// The shape's style (null: the default style).
		/// </summary>
		public DiagramShapeStyleData Style { get; set; }

		public TextDisplayMode TextDisplayMode { get; set; }

		public Point AttachedLocation { get; set; }

		public string MarkupXml { get; set; }

		public ReadOnlyCollection<DiagramShapeSnapshot> Children { get; set; }

		public DiagramShape CreateShape()
		{
			return CreateShapeCore();
		}

		public void Save(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException(nameof(writer));

			using (writer.WriteScopedElement(Name))
			{
				SaveAttributesCore(writer);
				SaveElementsCore(writer);
			}
		}

		public void Load(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException(nameof(reader));

			LoadAttributesCore(reader);
			foreach (XmlReader readerChild in reader.ReadChildNodes())
			{
				if (readerChild.NodeType == XmlNodeType.Element)
					LoadElementCore(readerChild);
			}
		}

		protected abstract DiagramShape CreateShapeCore();

		protected virtual void SaveAttributesCore(XmlWriter writer)
		{
			DiagramShapeSerializerUtility.WriteAttribute(writer, "Id", Id);
			DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "CreationOptions", CreationOptions);
			DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "SupportedStyles", SupportedStyles);
			DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "TextDisplayMode", TextDisplayMode);
		}

		protected virtual void SaveElementsCore(XmlWriter writer)
		{
			DiagramShapeSerializerUtility.WriteElement(writer, "AttachedLocation", AttachedLocation);
			if (Style != null)
				SaveStyle(writer);
			if (MarkupXml != null)
			{
				using (writer.WriteScopedElement("Markup"))
					writer.WriteString(MarkupXml);
			}
			if (Children.Count != 0)
			{
				using (writer.WriteScopedElement("Children"))
					DiagramShapeSnapshotSerializer.WriteToXml(Children, writer);
			}
		}

		// The style is read in its own method: DiagramShapeStyleData holds a WPF type, so a snapshot without a style
		// is loaded without WPF.
		void SaveStyle(XmlWriter writer)
		{
			Style.Save(writer);
		}

		void LoadStyle(XmlReader reader)
		{
			Style = DiagramShapeStyleData.Load(reader);
		}

		protected virtual void LoadAttributesCore(XmlReader reader)
		{
			Id = DiagramShapeSerializerUtility.ReadAttributeGuid(reader, "Id");
			CreationOptions = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<DiagramShapeCreationOptions>(reader, "CreationOptions") ?? DiagramShapeCreationOptions.None;
			SupportedStyles = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<SupportedShapeStyles>(reader, "SupportedStyles") ?? SupportedShapeStyles.None;
			TextDisplayMode = DiagramShapeSerializerUtility.ReadOptionalAttributeEnum<TextDisplayMode>(reader, "TextDisplayMode") ?? TextDisplayMode.PrimaryOnly;
		}

		/// <summary>
		/// Reads one child element of the snapshot's element; the kinds read their own after the base.
		/// </summary>
		protected virtual void LoadElementCore(XmlReader reader)
		{
			if (reader.LocalName == "AttachedLocation")
				AttachedLocation = DiagramShapeSerializerUtility.ReadElementPoint(reader);
			else if (reader.LocalName == "DiagramShapeStyleData")
				LoadStyle(reader);
			else if (reader.LocalName == "Markup")
				MarkupXml = reader.ReadElementContentAsString();
			else if (reader.LocalName == "Children")
				Children = DiagramShapeSnapshotSerializer.ReadFromXml(reader).ToList().AsReadOnly();
		}
	}
}
