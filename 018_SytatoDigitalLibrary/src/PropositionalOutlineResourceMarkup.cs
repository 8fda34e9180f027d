/*
 * Holds one outline markup's attributes (locale, category, indentation, labels, targets and a
 * clause-boundary flag) and round-trips them through an XML element. Each setter calls
 * VerifyNotReadOnly before writing. Clone casts the base Clone result, and CloneCore supplies the
 * copy through the private copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public class PropositionalOutlineResourceMarkup : ResourceMarkup
	{
		public PropositionalOutlineResourceMarkup()
		{
		}

		/// <summary>
		/// Null strings become empty strings, so a markup built here writes those string attributes
		/// on save even when they are empty.
		/// </summary>
		public PropositionalOutlineResourceMarkup(int localeId, string category, int indentation, string verseLabel, string idLabel, string targets, bool isClauseBoundary)
		{
			m_localeId = localeId;
			m_category = category ?? "";
			m_indentation = indentation;
			m_verseLabel = verseLabel ?? "";
			m_idLabel = idLabel ?? "";
			m_targets = targets ?? "";
			m_isClauseBoundary = isClauseBoundary;
		}

		public int LocaleId
		{
			get
			{
				return m_localeId;
			}
			set
			{
				VerifyNotReadOnly();
				m_localeId = value;
			}
		}

		public string Category
		{
			get
			{
				return m_category;
			}
			set
			{
				VerifyNotReadOnly();
				m_category = value;
			}
		}

		public int Indentation
		{
			get
			{
				return m_indentation;
			}
			set
			{
				VerifyNotReadOnly();
				m_indentation = value;
			}
		}

		public string VerseLabel
		{
			get
			{
				return m_verseLabel;
			}
			set
			{
				VerifyNotReadOnly();
				m_verseLabel = value;
			}
		}

		public string IdLabel
		{
			get
			{
				return m_idLabel;
			}
			set
			{
				VerifyNotReadOnly();
				m_idLabel = value;
			}
		}

		public string Targets
		{
			get
			{
				return m_targets;
			}
			set
			{
				VerifyNotReadOnly();
				m_targets = value;
			}
		}

		public bool IsClauseBoundary
		{
			get
			{
				return m_isClauseBoundary;
			}
			set
			{
				VerifyNotReadOnly();
				m_isClauseBoundary = value;
			}
		}

		public PropositionalOutlineResourceMarkup Clone()
		{
			return (PropositionalOutlineResourceMarkup)base.Clone();
		}

		/// <summary>
		/// locale-id is written only when nonzero and indentation only when positive, and Load
		/// reads a missing one back as 0. String attributes are left out only when null, which
		/// happens after loading an element that lacked them. is-clause-boundary is always written.
		/// </summary>
		protected internal override XElement SaveCore()
		{
			var xAttributeList = new List<XAttribute>();
			if (m_localeId != 0)
				xAttributeList.Add(new XAttribute(c_localeIdName, m_localeId));
			if (m_category != null)
				xAttributeList.Add(new XAttribute(c_categoryName, m_category));
			if (m_indentation > 0)
				xAttributeList.Add(new XAttribute(c_indentationName, m_indentation));
			if (m_verseLabel != null)
				xAttributeList.Add(new XAttribute(c_verseLabelName, m_verseLabel));
			if (m_idLabel != null)
				xAttributeList.Add(new XAttribute(c_idLabelName, m_idLabel));
			if (m_targets != null)
				xAttributeList.Add(new XAttribute(c_targetsName, m_targets));
			xAttributeList.Add(new XAttribute(c_isClauseBoundaryName, m_isClauseBoundary));

			return new XElement("PropositionalOutlineResourceMarkup", xAttributeList);
		}

		/// <summary>
		/// Missing int attributes become 0, and missing strings stay null rather than the
		/// constructor's empty strings. The explicit bool conversion throws on a missing
		/// is-clause-boundary attribute, and the int conversions throw on non-numeric text.
		/// </summary>
		protected override void Load(XElement xElement)
		{
			m_localeId = (int?)xElement.Attribute(c_localeIdName) ?? 0;
			m_category = (string)xElement.Attribute(c_categoryName);
			m_indentation = (int?)xElement.Attribute(c_indentationName) ?? 0;
			m_verseLabel = (string)xElement.Attribute(c_verseLabelName);
			m_idLabel = (string)xElement.Attribute(c_idLabelName);
			m_targets = (string)xElement.Attribute(c_targetsName);
			m_isClauseBoundary = (bool)xElement.Attribute(c_isClauseBoundaryName);
		}

		protected override ResourceMarkup CloneCore()
		{
			return new PropositionalOutlineResourceMarkup(this);
		}

		/// <summary>
		/// Copies by going through the public setters, so each assignment also passes the read-only
		/// check.
		/// </summary>
		private PropositionalOutlineResourceMarkup(PropositionalOutlineResourceMarkup other)
		{
			LocaleId = other.LocaleId;
			Category = other.Category;
			Indentation = other.Indentation;
			VerseLabel = other.VerseLabel;
			IdLabel = other.IdLabel;
			Targets = other.Targets;
			IsClauseBoundary = other.IsClauseBoundary;
		}

		/// <summary>
		/// SaveCore and Load share these attribute names, so renaming one changes the XML format in
		/// both directions.
		/// </summary>
		private const string c_localeIdName = "locale-id";
		private const string c_categoryName = "category";
		private const string c_indentationName = "indentation";
		private const string c_verseLabelName = "verse-label";
		private const string c_idLabelName = "id-label";
		private const string c_targetsName = "targets";
		private const string c_isClauseBoundaryName = "is-clause-boundary";

		private int m_localeId;
		private string m_category;
		private int m_indentation;
		private string m_verseLabel;
		private string m_idLabel;
		private string m_targets;
		private bool m_isClauseBoundary;
	}
}
