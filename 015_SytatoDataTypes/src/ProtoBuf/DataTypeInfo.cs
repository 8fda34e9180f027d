/*
 * Defines protobuf-net message contracts: a root DataTypeInfo made of flags, an optional
 * CultureCollection, aliases, a nested tree of Value items, Bible book entries and other lists,
 * plus a standalone StringTable of strings. Each optional scalar has a nullable backing field, so
 * its getter returns false, 0 or the empty string when unset. A paired ...Specified property,
 * ShouldSerialize... method and Reset... method report or clear whether a value was set, and
 * protobuf-net writes the field only when it was. Repeated fields are read-only lists that the
 * serializer fills in place. Each class keeps an extension object so undeclared fields survive a
 * read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace Sytato.DataTypes.ProtoBuf {
	/// <summary>
	/// A single repeated string field under tag 1; on deserialization protobuf-net appends each
	/// incoming string to the existing list rather than replacing it.
	/// </summary>
	[System.Serializable()]
	[ProtoContract(Name = "StringTable")]
	public class StringTable : IExtensible {
		/// <summary>
		/// The number in each ProtoMember is the wire tag; changing or reusing a tag makes
		/// previously serialized data decode into the wrong member or be dropped.
		/// </summary>
		[ProtoMember(1, Name = "values", DataFormat = DataFormat.Default)]
		public List<global::System.String> Values {
			get { return _values; }
		}
		/// <summary>
		/// Created once and never reassigned, so the getter never returns null and callers add to
		/// or clear this same instance.
		/// </summary>
		private readonly List<System.String> _values = new List<System.String>();

		/// <summary>
		/// Holds fields whose tags this contract does not declare; stays null until something asks
		/// for it with createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Delegates to Extensible, which allocates the extension object on demand when
		/// createIfMissing is true, letting unknown fields be kept and written out again.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Root message with twelve declared tags: three flags, a regex string, an int, a type string,
	/// one nested CultureCollection and five repeated lists.
	/// </summary>
	[System.Serializable()]
	[ProtoContract(Name = "DataTypeInfo")]
	public class DataTypeInfo : IExtensible {
		[ProtoMember(1, IsRequired = false, Name = "generic", DataFormat = DataFormat.Default)]
		public global::System.Boolean Generic {
			// Unset reads as false, exactly like an explicit false; only GenericSpecified tells
			// the two apart.
			get { return _generic.GetValueOrDefault(); }
			set { _generic = value; }
		}
		/// <summary>
		/// Null means never set or reset, and then the field is left off the wire.
		/// </summary>
		private bool? _generic;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean GenericSpecified {
			get { return this._generic.HasValue; }
			// Setting true while unset stores the current getter value, turning the field into an
			// explicit false that will be serialized; setting false discards any value; requesting
			// the state it already has does nothing.
			set { if (value == _generic.HasValue) return; this._generic = value ? this.Generic : (global::System.Boolean?)null; }
		}
		/// <summary>
		/// Found by name through reflection by protobuf-net and by component-model tooling; returns
		/// false exactly when the backing field is null.
		/// </summary>
		private bool ShouldSerializeGeneric() { return GenericSpecified; }
		/// <summary>
		/// Returns the member to the unset state through GenericSpecified.
		/// </summary>
		private void ResetGeneric() { GenericSpecified = false; }

		[ProtoMember(2, IsRequired = false, Name = "hidden", DataFormat = DataFormat.Default)]
		public global::System.Boolean Hidden {
			get { return _hidden.GetValueOrDefault(); }
			set { _hidden = value; }
		}
		/// <summary>
		/// Same presence pattern as Generic: Hidden = false makes HiddenSpecified true, whereas a
		/// fresh instance reads false with HiddenSpecified false.
		/// </summary>
		private bool? _hidden;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean HiddenSpecified {
			get { return this._hidden.HasValue; }
			set { if (value == _hidden.HasValue) return; this._hidden = value ? this.Hidden : (global::System.Boolean?)null; }
		}
		private bool ShouldSerializeHidden() { return HiddenSpecified; }
		private void ResetHidden() { HiddenSpecified = false; }

		[ProtoMember(3, IsRequired = false, Name = "versified", DataFormat = DataFormat.Default)]
		public global::System.Boolean Versified {
			get { return _versified.GetValueOrDefault(); }
			set { _versified = value; }
		}
		/// <summary>
		/// Null until assigned; same read-as-false and presence rules as Generic.
		/// </summary>
		private bool? _versified;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean VersifiedSpecified {
			get { return this._versified.HasValue; }
			set { if (value == _versified.HasValue) return; this._versified = value ? this.Versified : (global::System.Boolean?)null; }
		}
		private bool ShouldSerializeVersified() { return VersifiedSpecified; }
		private void ResetVersified() { VersifiedSpecified = false; }

		[ProtoMember(4, IsRequired = false, Name = "cultures", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public global::Sytato.DataTypes.ProtoBuf.CultureCollection Cultures {
			get { return _cultures; }
			set { _cultures = value; }
		}
		private global::Sytato.DataTypes.ProtoBuf.CultureCollection _cultures;

		[ProtoMember(5, Name = "aliases", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.Alias> Aliases {
			get { return _aliases; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.Alias> _aliases = new List<Sytato.DataTypes.ProtoBuf.Alias>();

		[ProtoMember(6, Name = "values", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.Value> Values {
			get { return _values; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.Value> _values = new List<Sytato.DataTypes.ProtoBuf.Value>();

		[ProtoMember(7, IsRequired = false, Name = "value_regex", DataFormat = DataFormat.Default)]
		public global::System.String ValueRegex {
			// Unset reads as the empty string, so the getter cannot distinguish null from "";
			// ValueRegexSpecified is the only way.
			get { return _valueRegex ?? ""; }
			set { _valueRegex = value; }
		}
		private string _valueRegex;
		[XmlIgnore]
		[Browsable(false)]
		public bool ValueRegexSpecified {
			get { return _valueRegex != null; }
			// Acts only when the requested state differs from the current one: true on a null
			// field stores ValueRegex, which is "", giving an explicit empty string that will be
			// serialized; false on a set field stores null; a matching request changes nothing.
			set { if (value == (_valueRegex == null)) _valueRegex = value ? ValueRegex : null; }
		}
		private bool ShouldSerializeValueRegex() { return ValueRegexSpecified; }
		private void ResetValueRegex() { ValueRegexSpecified = false; }

		/// <summary>
		/// TwosComplement writes a plain varint: small non-negative numbers take one or two bytes,
		/// while any negative value takes ten.
		/// </summary>
		[ProtoMember(8, IsRequired = false, Name = "psalms_book", DataFormat = DataFormat.TwosComplement)]
		public global::System.Int32 PsalmsBook {
			// Unset reads as 0, so an absent value and an explicit 0 look the same unless
			// PsalmsBookSpecified is checked.
			get { return _psalmsBook.GetValueOrDefault(); }
			set { _psalmsBook = value; }
		}
		private int? _psalmsBook;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean PsalmsBookSpecified {
			get { return this._psalmsBook.HasValue; }
			set { if (value == _psalmsBook.HasValue) return; this._psalmsBook = value ? this.PsalmsBook : (global::System.Int32?)null; }
		}
		private bool ShouldSerializePsalmsBook() { return PsalmsBookSpecified; }
		private void ResetPsalmsBook() { PsalmsBookSpecified = false; }

		[ProtoMember(9, Name = "bible_books", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.BibleBook> BibleBooks {
			get { return _bibleBooks; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.BibleBook> _bibleBooks = new List<Sytato.DataTypes.ProtoBuf.BibleBook>();

		[ProtoMember(10, Name = "reference_ranges", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.ReferenceRange> ReferenceRanges {
			get { return _referenceRanges; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.ReferenceRange> _referenceRanges = new List<Sytato.DataTypes.ProtoBuf.ReferenceRange>();

		[ProtoMember(11, Name = "verse_map_titles", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.VerseMapTitle> VerseMapTitles {
			get { return _verseMapTitles; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.VerseMapTitle> _verseMapTitles = new List<Sytato.DataTypes.ProtoBuf.VerseMapTitle>();

		[ProtoMember(12, IsRequired = false, Name = "bible_data_type", DataFormat = DataFormat.Default)]
		public global::System.String BibleDataType {
			// Same null-versus-empty rules as ValueRegex: unset reads as "".
			get { return _bibleDataType ?? ""; }
			set { _bibleDataType = value; }
		}
		private string _bibleDataType;
		[XmlIgnore]
		[Browsable(false)]
		public bool BibleDataTypeSpecified {
			get { return _bibleDataType != null; }
			// Same state-change rule as ValueRegexSpecified: true on an unset field yields "",
			// false yields null.
			set { if (value == (_bibleDataType == null)) _bibleDataType = value ? BibleDataType : null; }
		}
		private bool ShouldSerializeBibleDataType() { return BibleDataTypeSpecified; }
		private void ResetBibleDataType() { BibleDataTypeSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[System.Serializable()]
	[ProtoContract(Name = "CultureCollection")]
	public class CultureCollection : IExtensible {
		[ProtoMember(1, IsRequired = false, Name = "parse", DataFormat = DataFormat.Default)]
		public global::System.Boolean Parse {
			get { return _parse.GetValueOrDefault(); }
			set { _parse = value; }
		}
		private bool? _parse;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean ParseSpecified {
			get { return this._parse.HasValue; }
			// True while unset stores an explicit false; false clears; a repeated request is
			// ignored.
			set { if (value == _parse.HasValue) return; this._parse = value ? this.Parse : (global::System.Boolean?)null; }
		}
		private bool ShouldSerializeParse() { return ParseSpecified; }
		private void ResetParse() { ParseSpecified = false; }

		[ProtoMember(2, IsRequired = false, Name = "detect", DataFormat = DataFormat.Default)]
		public global::System.Boolean Detect {
			get { return _detect.GetValueOrDefault(); }
			set { _detect = value; }
		}
		private bool? _detect;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean DetectSpecified {
			get { return this._detect.HasValue; }
			// Same presence rules as ParseSpecified.
			set { if (value == _detect.HasValue) return; this._detect = value ? this.Detect : (global::System.Boolean?)null; }
		}
		private bool ShouldSerializeDetect() { return DetectSpecified; }
		private void ResetDetect() { DetectSpecified = false; }

		[ProtoMember(3, Name = "cultures", DataFormat = DataFormat.Default)]
		public List<global::System.String> Cultures {
			get { return _cultures; }
		}
		private readonly List<System.String> _cultures = new List<System.String>();

		private global::ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[System.Serializable()]
	[ProtoContract(Name = "Alias")]
	public class Alias : IExtensible {
		[ProtoMember(1, Name = "cultures", DataFormat = DataFormat.Default)]
		public List<global::System.String> Cultures {
			get { return _cultures; }
		}
		private readonly List<System.String> _cultures = new List<System.String>();

		[ProtoMember(2, IsRequired = false, Name = "value", DataFormat = DataFormat.Default)]
		public global::System.String Value {
			// Unset reads as "", matching an explicit empty Value unless ValueSpecified is
			// checked.
			get { return _value ?? ""; }
			set { _value = value; }
		}
		private string _value;
		[XmlIgnore]
		[Browsable(false)]
		public bool ValueSpecified {
			get { return _value != null; }
			// True on a null value stores "", false on a set value stores null; otherwise nothing
			// changes.
			set { if (value == (_value == null)) _value = value ? this.Value : null; }
		}
		private bool ShouldSerializeValue() { return ValueSpecified; }
		private void ResetValue() { ValueSpecified = false; }

		/// <summary>
		/// The enum is written as its underlying integer in a plain varint, so a negative member
		/// would take ten bytes.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = "bibleKnowledgebaseKind", DataFormat = DataFormat.TwosComplement)]
		public global::Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind BibleKnowledgebaseKind {
			// Unset reads as the enum's zero value, whether or not zero is a named member.
			get { return _bibleKnowledgebaseKind.GetValueOrDefault(); }
			set { _bibleKnowledgebaseKind = value; }
		}
		private BibleKnowledgebaseKind? _bibleKnowledgebaseKind;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean BibleKnowledgebaseKindSpecified {
			get { return this._bibleKnowledgebaseKind.HasValue; }
			// True while unset stores the current getter value, the zero value, as an explicit
			// setting; false clears it.
			set { if (value == _bibleKnowledgebaseKind.HasValue) return; this._bibleKnowledgebaseKind = value ? this.BibleKnowledgebaseKind : (Sytato.DataTypes.ProtoBuf.BibleKnowledgebaseKind?)null; }
		}
		private bool ShouldSerializeBibleKnowledgebaseKind() { return BibleKnowledgebaseKindSpecified; }
		private void ResetBibleKnowledgebaseKind() { BibleKnowledgebaseKindSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[System.Serializable()]
	[ProtoContract(Name = "Value")]
	public class Value : IExtensible {
		[ProtoMember(1, IsRequired = false, Name = "first", DataFormat = DataFormat.TwosComplement)]
		public global::System.Int32 First {
			// Unset reads as 0, so an absent First and First = 0 look the same unless
			// FirstSpecified is checked.
			get { return _first.GetValueOrDefault(); }
			set { _first = value; }
		}
		private int? _first;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean FirstSpecified {
			get { return this._first.HasValue; }
			// True while unset stores an explicit 0; false clears; a matching request does
			// nothing.
			set { if (value == _first.HasValue) return; this._first = value ? this.First : (global::System.Int32?)null; }
		}
		private bool ShouldSerializeFirst() { return FirstSpecified; }
		private void ResetFirst() { FirstSpecified = false; }

		[ProtoMember(2, IsRequired = false, Name = "last", DataFormat = DataFormat.TwosComplement)]
		public global::System.Int32 Last {
			// Same rules as First: unset reads as 0.
			get { return _last.GetValueOrDefault(); }
			set { _last = value; }
		}
		private int? _last;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean LastSpecified {
			get { return this._last.HasValue; }
			set { if (value == _last.HasValue) return; this._last = value ? this.Last : (global::System.Int32?)null; }
		}
		private bool ShouldSerializeLast() { return LastSpecified; }
		private void ResetLast() { LastSpecified = false; }

		[ProtoMember(3, IsRequired = false, Name = "requires_child", DataFormat = DataFormat.Default)]
		public global::System.Boolean RequiresChild {
			// Unset reads as false; RequiresChildSpecified distinguishes that from an explicit
			// false.
			get { return _requiresChild.GetValueOrDefault(); }
			set { _requiresChild = value; }
		}
		private bool? _requiresChild;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean RequiresChildSpecified {
			get { return this._requiresChild.HasValue; }
			set { if (value == _requiresChild.HasValue) return; this._requiresChild = value ? this.RequiresChild : (global::System.Boolean?)null; }
		}
		private bool ShouldSerializeRequiresChild() { return RequiresChildSpecified; }
		private void ResetRequiresChild() { RequiresChildSpecified = false; }

		[ProtoMember(4, Name = "values", DataFormat = DataFormat.Default)]
		public List<global::Sytato.DataTypes.ProtoBuf.Value> Values {
			// Starts empty, so a leaf Value has an empty list rather than null; decoded children
			// are appended in wire order.
			get { return _values; }
		}
		private readonly List<Sytato.DataTypes.ProtoBuf.Value> _values = new List<Sytato.DataTypes.ProtoBuf.Value>();

		[ProtoMember(5, IsRequired = false, Name = "alpha_field", DataFormat = DataFormat.Default)]
		public global::System.String AlphaField {
			// Unset reads as ""; AlphaFieldSpecified tells an absent field from an empty one.
			get { return _alphaField ?? ""; }
			set { _alphaField = value; }
		}
		private string _alphaField;
		[XmlIgnore]
		[Browsable(false)]
		public bool AlphaFieldSpecified {
			get { return _alphaField != null; }
			// True on a null field stores "", false on a set field stores null; otherwise nothing
			// changes.
			set { if (value == (_alphaField == null)) _alphaField = value ? AlphaField : null; }
		}
		private bool ShouldSerializeAlphaField() { return AlphaFieldSpecified; }
		private void ResetAlphaField() { AlphaFieldSpecified = false; }

		[ProtoMember(6, IsRequired = false, Name = "prologue_field", DataFormat = DataFormat.Default)]
		public global::System.String PrologueField {
			// Same rules as AlphaField: unset reads as "".
			get { return _prologueField ?? ""; }
			set { _prologueField = value; }
		}
		private string _prologueField;
		[XmlIgnore]
		[Browsable(false)]
		public bool PrologueFieldSpecified {
			get { return _prologueField != null; }
			// Same state-change rule as AlphaFieldSpecified.
			set { if (value == (_prologueField == null)) _prologueField = value ? PrologueField : null; }
		}
		private bool ShouldSerializePrologueField() { return PrologueFieldSpecified; }
		private void ResetPrologueField() { PrologueFieldSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[System.Serializable()]
	[ProtoContract(Name = "BibleBook")]
	public class BibleBook : IExtensible {
		[ProtoMember(1, IsRequired = false, Name = "number", DataFormat = DataFormat.TwosComplement)]
		public global::System.Int32 Number {
			// Unset reads as 0; check NumberSpecified to tell it from an explicit 0.
			get { return _number.GetValueOrDefault(); }
			set { _number = value; }
		}
		private int? _number;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean NumberSpecified {
			get { return this._number.HasValue; }
			set { if (value == _number.HasValue) return; this._number = value ? this.Number : (global::System.Int32?)null; }
		}
		private bool ShouldSerializeNumber() { return NumberSpecified; }
		private void ResetNumber() { NumberSpecified = false; }

		[ProtoMember(2, IsRequired = false, Name = "verse_map", DataFormat = DataFormat.Default)]
		public global::System.String VerseMap {
			// Unset reads as ""; VerseMapSpecified is the only way to tell it from an explicit
			// empty string.
			get { return _verseMap ?? ""; }
			set { _verseMap = value; }
		}
		private string _verseMap;
		[XmlIgnore]
		[Browsable(false)]
		public bool VerseMapSpecified {
			get { return _verseMap != null; }
			// True on a null field stores "", false on a set field stores null; a matching request
			// changes nothing.
			set { if (value == (_verseMap == null)) _verseMap = value ? VerseMap : null; }
		}
		private bool ShouldSerializeVerseMap() { return VerseMapSpecified; }
		private void ResetVerseMap() { VerseMapSpecified = false; }

		[ProtoMember(3, IsRequired = false, Name = "canonical_number", DataFormat = DataFormat.TwosComplement)]
		public global::System.Int32 CanonicalNumber {
			// Unset reads as 0, like Number, and is written as a plain varint.
			get { return _canonicalNumber.GetValueOrDefault(); }
			set { _canonicalNumber = value; }
		}
		private int? _canonicalNumber;
		[XmlIgnore]
		[Browsable(false)]
		public global::System.Boolean CanonicalNumberSpecified {
			get { return this._canonicalNumber.HasValue; }
			// True while unset stores an explicit 0; false clears; a matching request does
			// nothing.
			set { if (value == _canonicalNumber.HasValue) return; this._canonicalNumber = value ? this.CanonicalNumber : (global::System.Int32?)null; }
		}
		private bool ShouldSerializeCanonicalNumber() { return CanonicalNumberSpecified; }
		private void ResetCanonicalNumber() { CanonicalNumberSpecified = false; }

		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Same on-demand extension storage as the other contracts, keeping unknown BibleBook
		/// fields for re-serialization.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
