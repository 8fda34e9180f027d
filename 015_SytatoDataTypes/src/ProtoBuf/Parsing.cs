/*
 * Defines protobuf-net message contracts for parsing data: a pattern that refers to a regex and
 * context strings by integer, a scorer that groups TextScorer entries under a name, and a title
 * table. TitleTable holds TitleCollection messages, and each TitleCollection holds Title messages.
 * Each optional scalar is kept in a nullable field so that absence can be told apart from a
 * default, and a Specified flag that protobuf-net consults when writing exposes it. Repeated
 * fields are readonly lists that are never null, and each class keeps unknown fields in an
 * extension object so they survive a read-write round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Sytato.DataTypes.ProtoBuf
{

    [Serializable, ProtoContract(Name=@"Pattern")]
    public class Pattern : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means the field was absent on the wire; the property getter reports it as 0, but
        /// only a non-null value is written.
        /// </summary>
        private int? _regexString;
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative value costs ten bytes on
        /// the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name=@"regex_string", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RegexString
        {
            get { return _regexString ?? default(int); }
            set { _regexString = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool RegexStringSpecified
        {
            get { return _regexString != null; }
            set
            {
                // Acts only when the flag would change. Setting true on a null field stores the
                // current getter value (0), making it present. Setting false on a set field clears
                // it to null. Setting true when already present keeps, for example, 7 rather than
                // resetting it.
                if (value == (_regexString == null)) _regexString = value ? (int?) RegexString : null;
            }
        }
        /// <summary>
        /// protobuf-net finds this by naming convention and skips the field when it is unset; Reset
        /// clears it through the flag.
        /// </summary>
        private bool ShouldSerializeRegexString() { return RegexStringSpecified; }
        private void ResetRegexString() { RegexStringSpecified = false; }

        /// <summary>
        /// Readonly and getter-only, so deserialization appends to this list and it is never null;
        /// an empty list writes nothing.
        /// </summary>
        private readonly List<int> _contextStrings = new List<int>();
        [ProtoMember(2, Name=@"context_strings", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> ContextStrings
        { get { return _contextStrings; } }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Creates the holder for unknown fields lazily and only when createIfMissing is true, so
        /// messages without extra fields carry none.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"ParseScorer")]
    public class ParseScorer : global::ProtoBuf.IExtensible
    {


        /// <summary>
        /// Null means absent; the getter returns an empty string instead, so callers can't tell an
        /// empty name from a missing one without GroupNameSpecified.
        /// </summary>
        private string _groupName;
        [ProtoMember(1, IsRequired=false, Name=@"group_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string GroupName
        {
            get { return _groupName ?? ""; }
            set { _groupName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool GroupNameSpecified
        {
            get { return _groupName != null; }
            set
            {
                // Same toggle as in Pattern: turning the flag on for a null name stores "", which
                // is then written as a present empty string.
                if (value == (_groupName == null)) _groupName = value ? this.GroupName : null;
            }
        }

        private bool ShouldSerializeGroupName() { return GroupNameSpecified; }
        private void ResetGroupName() { GroupNameSpecified = false; }

        /// <summary>
        /// Each element is written as a length-delimited nested message under field 2.
        /// </summary>
        private readonly List<TextScorer> _textScorers = new List<TextScorer>();
        [ProtoMember(2, Name=@"text_scorers", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<TextScorer> TextScorers
        { get { return _textScorers; } }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [Serializable, ProtoContract(Name=@"TitleTable")]
    public class TitleTable : global::ProtoBuf.IExtensible
    {


        private string _name;
        [ProtoMember(1, IsRequired=false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NameSpecified
        {
            get { return _name != null; }
            set
            {
                if (value == (_name == null)) _name = value ? this.Name : null;
            }
        }

        private bool ShouldSerializeName() { return NameSpecified; }
        private void ResetName() { NameSpecified = false; }

        /// <summary>
        /// Each entry is a nested TitleCollection message, kept in the order it was read.
        /// </summary>
        private readonly List<TitleCollection> _titles = new List<TitleCollection>();
        [ProtoMember(2, Name=@"titles", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<TitleCollection> Titles
        { get { return _titles; } }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"TitleCollection")]
    public class TitleCollection : global::ProtoBuf.IExtensible
    {


        /// <summary>
        /// Field 1 here is repeated, unlike the other classes, where field 1 is an optional scalar.
        /// </summary>
        private readonly List<Title> _titles = new List<Title>();
        [ProtoMember(1, Name=@"titles", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<Title> Titles
        { get { return _titles; } }

        private string _value;
        [ProtoMember(2, IsRequired=false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Value
        {
            get { return _value ?? ""; }
            set { _value = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ValueSpecified
        {
            get { return _value != null; }
            set
            {
                // Turning ValueSpecified off drops any stored text; turning it back on restores
                // only an empty string, not the earlier value.
                if (value == (_value == null)) _value = value ? this.Value : null;
            }
        }

        private bool ShouldSerializeValue() { return ValueSpecified; }
        private void ResetValue() { ValueSpecified = false; }

        /// <summary>
        /// Each type string becomes its own entry under field 3, in list order.
        /// </summary>
        private readonly List<string> _types = new List<string>();
        [ProtoMember(3, Name=@"types", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<string> Types
        { get { return _types; } }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
