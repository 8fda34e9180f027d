/*
 * Rich-text element types for study templates: a command link carrying a Tool name, and inline
 * objects for person, relationships, subject and reference placeholders. Each type clones through
 * CloneCore, which calls a private copy constructor built on the base element's copy constructor.
 * Types with their own properties also override InheritFrom and the XML attribute read/write pair,
 * and name their XML element through XmlName. Their own values are handled before or after the
 * base call as each method shows.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
	/// <summary>
	/// Adds a Tool string to a rich-text link and writes it as an XML attribute of the same name.
	/// </summary>
	public sealed class RichTextStudyCommandLink : Sytato.RichText.RichTextLink
	{
		#region Constructors/Destructors
		public RichTextStudyCommandLink () : base()
		{
		}
		#endregion

		#region Properties
		public string Tool { get; set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Returns a typed copy by casting the result of CloneCore, which always builds a
		/// RichTextStudyCommandLink.
		/// </summary>
		public RichTextStudyCommandLink Clone ()
		{
			return (RichTextStudyCommandLink) this.CloneCore();
		}

		/// <summary>
		/// Takes Tool from elem only when elem is also a command link, and only if this link has no
		/// Tool yet. The base class then inherits its own properties whatever elem's type is.
		/// </summary>
		public override void InheritFrom (Sytato.RichText.RichTextElement elem)
		{
			if (elem is RichTextStudyCommandLink)
			{
				RichTextStudyCommandLink.InheritStudyCommandLinkProperties ((RichTextStudyCommandLink) elem, this);
			}
			base.InheritFrom (elem);
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Routes cloning through the private copy constructor so the base link's state and Tool
		/// are both copied.
		/// </summary>
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyCommandLink (this);
		}
		#endregion

		#region Protected properties
		/// <summary>
		/// Element name this link is serialized under.
		/// </summary>
		protected override string XmlName
		{
			get { return "StudyCommandLink"; }
		}

		/// <summary>
		/// Base attributes are written first, then Tool.
		/// </summary>
		protected override void WriteXmlAttributes (Sytato.RichText.RichTextAttributeWriter writer, Sytato.RichText.RichTextSerializer serializer)
		{
			base.WriteXmlAttributes (writer, serializer);
			writer.WriteAttribute ("Tool", this.Tool);
		}

		protected override void ReadXmlAttributes (Sytato.RichText.RichTextAttributeReader reader, Sytato.RichText.RichTextSerializer serializer, Sytato.RichText.RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes (reader, serializer, cache);
			// Tool is replaced by whatever GetAttribute returns, with no default applied.
			this.Tool = reader.GetAttribute ("Tool");
		}
		#endregion

		#region Private methods
		/// <summary>
		/// A new instance has a null Tool, so the null-only rule in
		/// InheritStudyCommandLinkProperties always copies the source's Tool here.
		/// </summary>
		private RichTextStudyCommandLink (RichTextStudyCommandLink elem) : base ((Sytato.RichText.RichTextLink) elem)
		{
			RichTextStudyCommandLink.InheritStudyCommandLinkProperties (elem, this);
		}

		/// <summary>
		/// Fills Tool only when the target's is null, so an existing value is never overwritten; a
		/// null source Tool leaves the target unchanged.
		/// </summary>
		private static void InheritStudyCommandLinkProperties (RichTextStudyCommandLink from, RichTextStudyCommandLink to)
		{
			if (to.Tool == null) to.Tool = from.Tool;
		}
		#endregion
	}

	/// <summary>
	/// Inline placeholder with no state of its own beyond the base inline object; cloning copies
	/// only base state.
	/// </summary>
	public sealed class RichTextStudyPersonObject : Sytato.RichText.RichTextInlineObject
	{
		#region Constructors/Destructors
		public RichTextStudyPersonObject () : base()
		{
		}
		#endregion

		#region Public methods
		public RichTextStudyPersonObject Clone ()
		{
			return (RichTextStudyPersonObject) this.CloneCore();
		}
		#endregion

		#region Protected methods
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyPersonObject (this);
		}
		#endregion

		#region Protected properties
		protected override string XmlName
		{
			get { return "StudyPersonObject"; }
		}
		#endregion

		#region Private methods
		private RichTextStudyPersonObject (RichTextStudyPersonObject elem) : base ((Sytato.RichText.RichTextInlineObject) elem)
		{
		}
		#endregion
	}

	/// <summary>
	/// Inline placeholder with no extra properties; it serializes under the
	/// StudyPersonRelationships element name.
	/// </summary>
	public class RichTextStudyPersonRelationships : Sytato.RichText.RichTextInlineObject
	{
		#region Constructors/Destructors
		public RichTextStudyPersonRelationships () : base()
		{
		}
		#endregion

		#region Public methods
		public RichTextStudyPersonRelationships Clone ()
		{
			return (RichTextStudyPersonRelationships) this.CloneCore();
		}
		#endregion

		#region Protected methods
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyPersonRelationships (this);
		}
		#endregion

		#region Protected properties
		protected override string XmlName
		{
			get { return "StudyPersonRelationships"; }
		}
		#endregion

		#region Private methods
		private RichTextStudyPersonRelationships (RichTextStudyPersonRelationships elem) : base ((Sytato.RichText.RichTextInlineObject) elem)
		{
		}
		#endregion
	}

	/// <summary>
	/// Inline placeholder with no extra properties; it serializes under the StudyPersonSubject
	/// element name.
	/// </summary>
	public sealed class RichTextStudyPersonSubject : Sytato.RichText.RichTextInlineObject
	{
		#region Constructors/Destructors
		public RichTextStudyPersonSubject () : base()
		{
		}
		#endregion

		#region Public methods
		public RichTextStudyPersonSubject Clone ()
		{
			return (RichTextStudyPersonSubject) this.CloneCore();
		}
		#endregion

		#region Protected methods
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyPersonSubject (this);
		}
		#endregion

		#region Protected properties
		protected override string XmlName
		{
			get { return "StudyPersonSubject"; }
		}
		#endregion

		#region Private methods
		private RichTextStudyPersonSubject (RichTextStudyPersonSubject elem) : base ((Sytato.RichText.RichTextInlineObject) elem)
		{
		}
		#endregion
	}

	/// <summary>
	/// Inline reference placeholder with two flags, IsLink and UseFullBook, which are serialized as
	/// attributes.
	/// </summary>
	public sealed class RichTextStudyReference : Sytato.RichText.RichTextInlineObject
	{
		#region Constructors/Destructors
		public RichTextStudyReference () : base()
		{
		}
		#endregion

		#region Properties
		public bool IsLink { get; set; }
		public bool UseFullBook { get; set; }
		#endregion

		#region Public methods
		public RichTextStudyReference Clone ()
		{
			return (RichTextStudyReference) this.CloneCore();
		}

		/// <summary>
		/// Unlike the command link, this copies both flags unconditionally when elem is a
		/// RichTextStudyReference, overwriting current values, then lets the base inherit.
		/// </summary>
		public override void InheritFrom (Sytato.RichText.RichTextElement elem)
		{
			if (elem is RichTextStudyReference)
			{
				RichTextStudyReference.InheritStudyReferenceProperties ((RichTextStudyReference) elem, this);
			}
			base.InheritFrom (elem);
		}
		#endregion

		#region Protected methods
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyReference (this);
		}
		#endregion

		#region Protected properties
		protected override string XmlName
		{
			get { return "StudyReference"; }
		}

		protected override void WriteXmlAttributes (Sytato.RichText.RichTextAttributeWriter writer, Sytato.RichText.RichTextSerializer serializer)
		{
			base.WriteXmlAttributes (writer, serializer);
			// Flags go through RichTextSerializer.ToString so ReadXmlAttributes can parse them
			// back with ToBoolean.
			writer.WriteAttribute ("IsLink",        Sytato.RichText.RichTextSerializer.ToString (this.IsLink));
			writer.WriteAttribute ("UseFullBook",   Sytato.RichText.RichTextSerializer.ToString (this.UseFullBook));
		}

		protected override void ReadXmlAttributes (Sytato.RichText.RichTextAttributeReader reader, Sytato.RichText.RichTextSerializer serializer, Sytato.RichText.RichTextSerializationCache cache)
		{
			base.ReadXmlAttributes (reader, serializer, cache);
			// A missing or unparsable IsLink reads as true, while UseFullBook defaults to false. A
			// newly constructed instance starts with IsLink false, so the default differs between
			// construction and reading XML.
			this.IsLink             = Sytato.RichText.RichTextSerializer.ToBoolean (reader.GetAttribute ("IsLink"))           ?? true;
			this.UseFullBook        = Sytato.RichText.RichTextSerializer.ToBoolean (reader.GetAttribute ("UseFullBook"))      ?? false;
		}
		#endregion

		#region Private methods
		private RichTextStudyReference (RichTextStudyReference elem) : base ((Sytato.RichText.RichTextInlineObject) elem)
		{
			RichTextStudyReference.InheritStudyReferenceProperties (elem, this);
		}

		/// <summary>
		/// Copies both flags outright; there is no null state for a bool to test, so the target's
		/// values are always replaced.
		/// </summary>
		private static void InheritStudyReferenceProperties (RichTextStudyReference from, RichTextStudyReference to)
		{
			to.IsLink               = from.IsLink;
			to.UseFullBook          = from.UseFullBook;
		}
		#endregion
	}
}
