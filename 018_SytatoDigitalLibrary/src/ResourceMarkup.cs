using System;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a general markup language. This can be used to describe formatting (via FontPropertiesResourceMarkup) or embedded content (via TextInsertResourceMarkup).
	/// </summary>
	[ObjectiveCVisible]
	public abstract class ResourceMarkup
	{
		/// <summary>
		/// Returns a new instance that is a copy of this instance.
		/// </summary>
		/// <returns>A new instance that is a copy of this instance.</returns>
		public ResourceMarkup Clone()
		{
			return CloneCore();
		}

		/// <summary>
		/// Gets or sets whether object is read-only.
		/// </summary>
		/// <value>
		/// <see langword="true"/> to mark the object as read-only; otherwise <see langword="false"/>.
		/// It cannot be set back to <see langword="false"/> once set to <see langword="true"/>.
		/// </value>
		/// <remarks>The client must clone read-only objects in order to make modifications.</remarks>
		public bool IsReadOnly
		{
			get => m_bIsReadOnly;
		    // Once true it cannot be set back to false, as ReadOnlyUtility enforces.
		    set => ReadOnlyUtility.Set(ref m_bIsReadOnly, value);
		}

		/// <summary>
		/// Returns a read-only version of this object without copying if this object is already
		/// read-only. Otherwise clones this object and returns a read-only clone that can be
		/// safely shared.
		/// </summary>
		/// <returns>A read-only version of this object.</returns>
		public ResourceMarkup AsReadOnly()
		{
			// Already read-only instances are returned as is, so sharing them needs no copy.
			if (IsReadOnly)
				return this;
			// The flag is set on the clone, never on this instance, so the caller's object stays
			// editable.
			var result = Clone();
			result.IsReadOnly = true;
			return result;
		}

		/// <summary>
		/// Creates a new ResourceMarkup of the proper type from an XML element.
		/// </summary>
		/// <param name="xElement">The XML element whose name gives the markup type.</param>
		/// <returns>The newly created ResourceMarkup object.</returns>
		public static ResourceMarkup Create(XElement xElement)
		{
			ResourceMarkup result;

			// The element name selects the subclass, and matching is exact and case-sensitive.
			string strType = xElement.Name.ToString();
			switch (strType)
			{
				case "ResourceMarkupGroup":
					result = new ResourceMarkupGroup();
					break;
				case "BorderResourceMarkup":
					result = new BorderResourceMarkup();
					break;
				case "FontPropertiesResourceMarkup":
					result = new FontPropertiesResourceMarkup();
					break;
				case "ImageResourceMarkup":
					result = new ImageResourceMarkup();
					break;
				case "TextEffectResourceMarkup":
					result = new TextEffectResourceMarkup();
					break;
				case "TextInsertResourceMarkup":
					result = new TextInsertResourceMarkup();
					break;
				default:
					// Unknown element names fail here instead of returning null, so callers never
					// get a partly loaded markup.
					throw new NotSupportedException(StringUtility.FormatInvariant("Resource markup of type {0} is not supported.", strType));
			}
			// Load runs only after the concrete type is chosen, so each subclass reads its own XML
			// shape.
			result.Load(xElement);
			return result;
		}

		/// <summary>
		/// Returns this object in XML format.
		/// </summary>
		/// <returns>The object in XML format.</returns>
		public string SaveToXmlString()
		{
			return SaveCore().ToString();
		}

		/// <summary>
		/// Loads this instance from an XML element.
		/// </summary>
		/// <param name="xElement">The XML element.</param>
		protected abstract void Load(XElement xElement);

		/// <summary>
		/// Saves this object as an XML element.
		/// </summary>
		/// <returns>The XML element that represents this object.</returns>
		protected internal abstract XElement SaveCore();

		/// <summary>
		/// Returns a new instance that is a copy of this instance.
		/// </summary>
		/// <returns>A new instance that is a copy of this instance.</returns>
		protected abstract ResourceMarkup CloneCore();

		protected ResourceMarkup()
		{
		}

		/// <summary>
		/// Verifies that <see cref="IsReadOnly"/> is <see langword="false"/>.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// The specified object is read-only.
		/// -or-
		/// The specified object is part of a read-only object.
		/// </exception>
		protected void VerifyNotReadOnly()
		{
			// Subclass setters call this before changing state so read-only shared instances stay
			// unchanged.
			ReadOnlyUtility.VerifyNotReadOnly(m_bIsReadOnly);
		}

		private bool m_bIsReadOnly;
	}
}
