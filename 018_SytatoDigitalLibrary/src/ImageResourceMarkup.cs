/*
 * Turns an image markup into an XML element and back: the attributes hold position, offset and
 * opacity, and the element's text holds the image bytes in base64. Load reads the same attribute
 * names and text that SaveCore writes. Every setter calls VerifyNotReadOnly before changing its
 * field.
 */
using System;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Shows an image with the marked text: <c>&lt;ImageResourceMarkup position="Before" offset="None" opacity="1"&gt;base64&lt;/…&gt;</c>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ImageResourceMarkup : ResourceMarkup
	{
		public ImageResourceMarkup()
		{
			// Opacity starts fully opaque, while position and offset start at their first members,
			// None.
			m_fOpacity = 1;
		}

		public ImagePosition Position { get { return m_position; } set { VerifyNotReadOnly(); m_position = value; } }

		public ImageOffset Offset { get { return m_offset; } set { VerifyNotReadOnly(); m_offset = value; } }

		/// <summary>
		/// From 0 (transparent) to 1 (opaque).
		/// </summary>
		public double Opacity { get { return m_fOpacity; } set { VerifyNotReadOnly(); m_fOpacity = value; } }

		public byte[] ImageBytes { get { return m_abyImage; } set { VerifyNotReadOnly(); m_abyImage = value; } }

		protected internal override XElement SaveCore()
		{
			// A null image is written as empty text, which Load reads back as null rather than as
			// an empty array.
			return new XElement("ImageResourceMarkup",
				new XAttribute(c_strPosition, m_position),
				new XAttribute(c_strOffset, m_offset),
				new XAttribute(c_strOpacity, m_fOpacity),
				m_abyImage == null ? "" : Convert.ToBase64String(m_abyImage));
		}

		protected override void Load(XElement xElement)
		{
			m_position = EnumUtility.Parse<ImagePosition>((string) xElement.Attribute(c_strPosition));
			m_offset = EnumUtility.Parse<ImageOffset>((string) xElement.Attribute(c_strOffset));
			// An element without an opacity attribute gets 1, the same value the constructor sets.
			m_fOpacity = (double?) xElement.Attribute(c_strOpacity) ?? 1;
			m_abyImage = xElement.Value.Length == 0 ? null : Convert.FromBase64String(xElement.Value);
		}

		protected override ResourceMarkup CloneCore()
		{
			// The clone refers to the same image byte array as this markup.
			return new ImageResourceMarkup { m_position = m_position, m_offset = m_offset, m_fOpacity = m_fOpacity, m_abyImage = m_abyImage };
		}

		const string c_strPosition = "position";
		const string c_strOffset = "offset";
		const string c_strOpacity = "opacity";

		ImagePosition m_position;
		ImageOffset m_offset;
		double m_fOpacity;
		byte[] m_abyImage;
	}

	/// <summary>
	/// Where an image markup's image goes relative to the marked text.
	/// </summary>
	public enum ImagePosition
	{
		None,
		Before,
		After,
		Start,
		Center,
		End,
		MarginStart,
		MarginEnd,
	}

	/// <summary>
	/// How an image markup's image is raised or lowered.
	/// </summary>
	public enum ImageOffset
	{
		None,
		Above,
		Below,
		Superscript,
		Subscript,
	}
}
