/*
 * Resource markup holding a text effect, an optional color and a corner radius, saved as one XML
 * element with one attribute for each. Setters call VerifyNotReadOnly before changing a field.
 * CloneCore uses the protected copy constructor, which copies the three fields. Load reads back
 * what SaveCore writes.
 */
using System;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public class TextEffectResourceMarkup : ResourceMarkup
	{
		private const string c_strTextEffectName = "text-effect";
		private const string c_strColorName = "color";
		private const string c_strCornerRadius = "corner-radius";

		private TextEffect m_effect;
		private Color32? m_color;
		private double m_fCornerRadius;

		public TextEffectResourceMarkup()
		{
		}

		public TextEffect TextEffect
		{
			get { return m_effect; }
			set
			{
				VerifyNotReadOnly();
				m_effect = value;
			}
		}

		public Color32? Color
		{
			get { return m_color; }
			set
			{
				VerifyNotReadOnly();
				m_color = value;
			}
		}

		public double CornerRadius
		{
			get { return m_fCornerRadius; }
			set
			{
				VerifyNotReadOnly();
				m_fCornerRadius = value;
			}
		}

		/// <summary>
		/// Hides the base Clone so callers get the derived type. The cast relies on CloneCore
		/// returning a TextEffectResourceMarkup.
		/// </summary>
		public new TextEffectResourceMarkup Clone()
		{
			return (TextEffectResourceMarkup) base.Clone();
		}

		/// <summary>
		/// A null in place of the color attribute makes XElement leave it out, so a color appears
		/// only when set, as its ARGB integer. The effect is written with its enum text, which Load
		/// parses back through EnumUtility.Parse.
		/// </summary>
		protected internal override XElement SaveCore()
		{
			// <TextEffectResourceMarkup text-effect="FlippedCard" color="xxx"/>

			return new XElement("TextEffectResourceMarkup",
				new XAttribute(c_strTextEffectName, m_effect),
				m_color.HasValue ? new XAttribute(c_strColorName, m_color.Value.ToArgb()) : null,
				new XAttribute(c_strCornerRadius, m_fCornerRadius));
		}

		protected TextEffectResourceMarkup(TextEffectResourceMarkup markup)
		{
			m_effect = markup.m_effect;
			m_color = markup.m_color;
			m_fCornerRadius = markup.m_fCornerRadius;
		}

		protected override ResourceMarkup CloneCore()
		{
			return new TextEffectResourceMarkup(this);
		}

		protected override void Load(XElement xElement)
		{
			// <TextEffectResourceMarkup text-effect="FlippedCard" color="xxx"/>

			string s = (string) xElement.Attribute(c_strTextEffectName);
			m_effect = EnumUtility.Parse<TextEffect>(s);

			// A missing color attribute loads as null, and a null color is saved without the attribute,
			// so after a round trip a null Color stays null.
			int? nArgb = (int?) xElement.Attribute(c_strColorName);
			m_color = nArgb.HasValue ? Color32.FromArgb(nArgb.Value) : (Color32?) null;

			// A missing corner-radius attribute loads as 0, which is also the value a new instance
			// starts with.
			m_fCornerRadius = (double?) xElement.Attribute(c_strCornerRadius) ?? 0;
		}
	}
}
