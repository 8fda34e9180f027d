/*
 * Protobuf-net message contracts that describe a grammar-driven data type. The root message
 * carries an id, a list of tables (named string lists), and production modifiers; each modifier
 * holds field assignments and a tree of controls. Optional scalars are kept in nullable backing
 * fields: the public getter returns a fallback when the field is unset, a Specified property
 * reports whether it is present, and ShouldSerialize/Reset methods let the serializer skip or
 * clear it. Every class implements IExtensible, so fields the contract does not declare can be
 * held in a lazily created extension object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Sytato.DataTypes.ProtoBuf
{
    /// <summary>
    /// Root message with wire tags 1 (id), 2 (tables) and 3 (production_modifiers); the nested
    /// classes below are the element types of its two lists.
    /// </summary>
    [ProtoContract(Name=@"GrammarDrivenDataTypeInfo")]
    [Serializable]
    public class GrammarDrivenDataTypeInfo : IExtensible
    {
        /// <summary>
        /// A public parameterless constructor lets the serializer create the instance first and
        /// then fill its members.
        /// </summary>
        public GrammarDrivenDataTypeInfo() {}

        private string _id;
        /// <summary>
        /// Required, so it has no Specified flag or ShouldSerialize method, unlike the optional
        /// members further down.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The list is readonly and has no setter, so it is never null. Deserialization appends to
        /// this existing instance, and callers change its contents rather than replace it.
        /// </summary>
        private readonly System.Collections.Generic.List<GrammarDrivenDataTypeInfo.Table> _tables = new System.Collections.Generic.List<GrammarDrivenDataTypeInfo.Table>();
        [ProtoMember(2, Name=@"tables", DataFormat = DataFormat.Default)]
        public List<GrammarDrivenDataTypeInfo.Table> Tables
        {
            get { return _tables; }
        }

        private readonly System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier> _productionModifiers = new System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier>();
        [ProtoMember(3, Name=@"production_modifiers", DataFormat = DataFormat.Default)]
        public List<GrammarDrivenDataTypeInfo.ProductionModifier> ProductionModifiers
        {
            get { return _productionModifiers; }
        }

        /// <summary>
        /// Starts as null. Extensible.GetExtensionObject creates it only when asked with
        /// createIfMissing true, and then keeps it in this field through the ref argument.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        
        /// <summary>
        /// A named list of string values. Tag numbers do not follow declaration order: Specific is
        /// tag 1, Id 2, Name 3 and Values 4. The wire layout follows the tags, so renumbering a
        /// member changes the format.
        /// </summary>
        [ProtoContract(Name=@"Table")]
        [Serializable]
        public class Table : IExtensible
        {
            public Table() {}

            private string _id;
            /// <summary>
            /// Tag 2 even though it is declared first; see the tag order noted on the class.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _name;
            [ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            private readonly System.Collections.Generic.List<string> _values = new System.Collections.Generic.List<string>();
            /// <summary>
            /// Repeated string field; an empty list writes nothing.
            /// </summary>
            [ProtoMember(4, Name=@"values", DataFormat = DataFormat.Default)]
            public List<string> Values
            {
                get { return _values; }
            }

            private bool _specific;
            /// <summary>
            /// Tag 1 although declared last. Required, so false is written as well and is not
            /// treated as absent.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name=@"specific", DataFormat = DataFormat.Default)]
            public bool Specific
            {
                get { return _specific; }
                set { _specific = value; }
            }

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tags 1 to 4 are the id, a required flag and two optional scores. Tags 5 and 6 are the
        /// two lists that are declared in between.
        /// </summary>
        [ProtoContract(Name=@"ProductionModifier")]
        [Serializable]
        public class ProductionModifier : IExtensible
        {
            public ProductionModifier() {}

            private string _id;
            [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Readonly, never-null list; deserialized items are appended.
            /// </summary>
            private readonly System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.FieldAssignment> _fieldAssignments = new System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.FieldAssignment>();
            [ProtoMember(5, Name=@"field_assignments", DataFormat = DataFormat.Default)]
            public List<GrammarDrivenDataTypeInfo.ProductionModifier.FieldAssignment> FieldAssignments
            {
                get { return _fieldAssignments; }
            }

            /// <summary>
            /// Top-level controls of this modifier. Each one can nest further controls through
            /// Child and Siblings.
            /// </summary>
            private readonly System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.Control> _children = new System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.Control>();
            [ProtoMember(6, Name=@"children", DataFormat = DataFormat.Default)]
            public List<GrammarDrivenDataTypeInfo.ProductionModifier.Control> Children
            {
                get { return _children; }
            }

            private bool _allowsMultipleReferences;
            [ProtoMember(2, IsRequired = true, Name=@"allows_multiple_references", DataFormat = DataFormat.Default)]
            public bool AllowsMultipleReferences
            {
                get { return _allowsMultipleReferences; }
                set { _allowsMultipleReferences = value; }
            }

            /// <summary>
            /// Nullable so "not set" differs from 0. Example: if never assigned, the getter returns
            /// 0, MaxParseScoreSpecified is false and nothing is written. After MaxParseScore = 0,
            /// Specified is true and 0 is written.
            /// </summary>
            private int? _maxParseScore;
            [ProtoMember(3, IsRequired = false, Name=@"max_parse_score", DataFormat = DataFormat.TwosComplement)]
            public int MaxParseScore
            {
                get { return _maxParseScore ?? default(int); }
                set { _maxParseScore = value; }
            }
            [XmlIgnore]
            [Browsable(false)]
            public bool MaxParseScoreSpecified
            {
                get { return _maxParseScore != null; }
                set 
                { 
                    // The branch runs only when the requested state differs from the current one.
                    // Setting true while unset stores the getter's fallback of 0. Setting false
                    // while set clears the value. Setting the current state again leaves the
                    // stored value alone.
                    if (value == (_maxParseScore == null))
                        _maxParseScore = value ? this.MaxParseScore : (int?)null;
                }
            }
            /// <summary>
            /// These methods are named by a convention that protobuf-net looks for by reflection.
            /// ShouldSerialize decides whether the member is written, and Reset drops it back to
            /// unset.
            /// </summary>
            private bool ShouldSerializeMaxParseScore() => MaxParseScoreSpecified;
            private void ResetMaxParseScore() => MaxParseScoreSpecified = false;

            private int? _maxDetectScore;
            /// <summary>
            /// Tag 4. It uses the same nullable/Specified scheme as MaxParseScore, so an unset
            /// value reads as 0 and is not written.
            /// </summary>
            [ProtoMember(4, IsRequired = false, Name=@"max_detect_score", DataFormat = DataFormat.TwosComplement)]
            public int MaxDetectScore
            {
                get { return _maxDetectScore ?? default(int); }
                set { _maxDetectScore = value; }
            }
            [XmlIgnore]
            [Browsable(false)]
            public bool MaxDetectScoreSpecified
            {
                get { return _maxDetectScore != null; }
                set 
                { 
                    // The same state-change guard as for MaxParseScore: turning it on while unset
                    // stores 0, and turning it off clears it.
                    if (value == (_maxDetectScore == null))
                        _maxDetectScore = value ? this.MaxDetectScore : (int?)null;
                }
            }
            private bool ShouldSerializeMaxDetectScore() => MaxDetectScoreSpecified;
            private void ResetMaxDetectScore() => MaxDetectScoreSpecified = false;

            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

            /// <summary>
            /// Pairs an id with an integer index; both are required and are always written.
            /// </summary>
            [ProtoContract(Name=@"FieldAssignment")]
            [Serializable]
            public class FieldAssignment : IExtensible
            {
                public FieldAssignment() {}

                private string _id;
                [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
                public string Id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                private int _index;
                /// <summary>
                /// TwosComplement writes a plain varint, so a negative index takes ten bytes on the
                /// wire.
                /// </summary>
                [ProtoMember(2, IsRequired = true, Name=@"index", DataFormat = DataFormat.TwosComplement)]
                public int Index
                {
                    get { return _index; }
                    set { _index = value; }
                }

                private IExtension extensionObject;
                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                    => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
            
            /// <summary>
            /// A node in a control tree. Child nests one level deeper and Siblings adds more
            /// controls at the next level. The remaining members are optional match and capture
            /// settings that use the nullable/Specified scheme.
            /// </summary>
            [ProtoContract(Name=@"Control")]
            [Serializable]
            public class Control : IExtensible
            {
                public Control() {}

                private GrammarDrivenDataTypeInfo.ProductionModifier.Control _child;
                /// <summary>
                /// A null child is the default and is not written, so a leaf control has no tag 1
                /// on the wire.
                /// </summary>
                [ProtoMember(1, IsRequired = false, Name=@"child", DataFormat = DataFormat.Default)]
                [DefaultValue(default(GrammarDrivenDataTypeInfo.ProductionModifier.Control))]
                public GrammarDrivenDataTypeInfo.ProductionModifier.Control Child
                {
                    get { return _child; }
                    set { _child = value; }
                }

                private readonly System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.Control> _siblings = new System.Collections.Generic.List<GrammarDrivenDataTypeInfo.ProductionModifier.Control>();
                /// <summary>
                /// A readonly list that is never null; an empty list means no siblings are written.
                /// </summary>
                [ProtoMember(2, Name=@"siblings", DataFormat = DataFormat.Default)]
                public List<GrammarDrivenDataTypeInfo.ProductionModifier.Control> Siblings
                {
                    get { return _siblings; }
                }

                private string _id;
                [ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
                public string Id
                {
                    // An unset id reads as "". Callers can tell an unset id from an explicit empty
                    // string only through IdSpecified, because assigning "" marks it present and
                    // writes it.
                    get { return _id ?? ""; }
                    set { _id = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool IdSpecified
                {
                    get { return _id != null; }
                    set 
                    { 
                        // Turning IdSpecified on while unset stores "" from the getter, so the id
                        // becomes present and empty. Turning it off sets the field back to null.
                        if (value == (_id == null))
                            _id = value ? this.Id : (string)null;
                    }
                }
                private bool ShouldSerializeId() => IdSpecified;
                private void ResetId() => IdSpecified = false;

                private string _matchString;
                [ProtoMember(4, IsRequired = false, Name=@"match_string", DataFormat = DataFormat.Default)]
                public string MatchString
                {
                    // Same scheme as Id: an unset value reads as "" and only a non-null field is
                    // written.
                    get { return _matchString ?? ""; }
                    set { _matchString = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool MatchStringSpecified
                {
                    get { return _matchString != null; }
                    set 
                    { 
                        // Enabling it while unset stores ""; disabling it clears it.
                        if (value == (_matchString == null))
                            _matchString = value ? this.MatchString : (string)null;
                    }
                }
                private bool ShouldSerializeMatchString() => MatchStringSpecified;
                private void ResetMatchString() => MatchStringSpecified = false;

                private string _matchRegex;
                [ProtoMember(5, IsRequired = false, Name=@"match_regex", DataFormat = DataFormat.Default)]
                public string MatchRegex
                {
                    // Same scheme as Id; an unset regex reads as "".
                    get { return _matchRegex ?? ""; }
                    set { _matchRegex = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool MatchRegexSpecified
                {
                    get { return _matchRegex != null; }
                    set 
                    { 
                        // Enabling it while unset stores ""; disabling it clears it.
                        if (value == (_matchRegex == null))
                            _matchRegex = value ? this.MatchRegex : (string)null;
                    }
                }
                private bool ShouldSerializeMatchRegex() => MatchRegexSpecified;
                private void ResetMatchRegex() => MatchRegexSpecified = false;

                private bool? _startsSequence;
                [ProtoMember(6, IsRequired = false, Name=@"starts_sequence", DataFormat = DataFormat.Default)]
                public bool StartsSequence
                {
                    // An unset value reads as false. Setting false explicitly still marks it
                    // present, so false is then written.
                    get { return _startsSequence ?? default(bool); }
                    set { _startsSequence = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool StartsSequenceSpecified
                {
                    get { return _startsSequence != null; }
                    set 
                    { 
                        // Enabling it while unset stores false as a present value.
                        if (value == (_startsSequence == null))
                            _startsSequence = value ? this.StartsSequence : (bool?)null;
                    }
                }
                private bool ShouldSerializeStartsSequence() => StartsSequenceSpecified;
                private void ResetStartsSequence() => StartsSequenceSpecified = false;

                private string _captureField;
                [ProtoMember(7, IsRequired = false, Name=@"capture_field", DataFormat = DataFormat.Default)]
                public string CaptureField
                {
                    // Same scheme as Id; an unset capture field reads as "".
                    get { return _captureField ?? ""; }
                    set { _captureField = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool CaptureFieldSpecified
                {
                    get { return _captureField != null; }
                    set 
                    { 
                        // Enabling it while unset stores ""; disabling it clears it.
                        if (value == (_captureField == null))
                            _captureField = value ? this.CaptureField : (string)null;
                    }
                }
                private bool ShouldSerializeCaptureField() => CaptureFieldSpecified;
                private void ResetCaptureField() => CaptureFieldSpecified = false;

                private GrammarDrivenDataTypeInfo.ProductionModifier.Control.QueryKind? _query;
                [ProtoMember(8, IsRequired = false, Name=@"query", DataFormat = DataFormat.TwosComplement)]
                public GrammarDrivenDataTypeInfo.ProductionModifier.Control.QueryKind Query
                {
                    // An unset query reads as Single rather than default(QueryKind).
                    // Default(QueryKind) would be 0, and no QueryKind member has the value 0.
                    get { return _query ?? GrammarDrivenDataTypeInfo.ProductionModifier.Control.QueryKind.Single; }
                    set { _query = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool QuerySpecified
                {
                    get { return _query != null; }
                    set 
                    { 
                        if (value == (_query == null))
                            _query = value ? this.Query : (GrammarDrivenDataTypeInfo.ProductionModifier.Control.QueryKind?)null;
                    }
                }
                private bool ShouldSerializeQuery() => QuerySpecified;
                private void ResetQuery() => QuerySpecified = false;

                private bool? _isOptional;
                [ProtoMember(9, IsRequired = false, Name=@"is_optional", DataFormat = DataFormat.Default)]
                public bool IsOptional
                {
                    // An unset value reads as false; an explicit false is still marked present and
                    // written.
                    get { return _isOptional ?? default(bool); }
                    set { _isOptional = value; }
                }
                [XmlIgnore]
                [Browsable(false)]
                public bool IsOptionalSpecified
                {
                    get { return _isOptional != null; }
                    set 
                    { 
                        // Enabling it while unset stores false; disabling it clears it.
                        if (value == (_isOptional == null))
                            _isOptional = value ? this.IsOptional : (bool?)null;
                    }
                }
                private bool ShouldSerializeIsOptional() => IsOptionalSpecified;
                private void ResetIsOptional() => IsOptionalSpecified = false;

                /// <summary>
                /// Extension storage for this control node only; each nested control keeps its own.
                /// </summary>
                private IExtension extensionObject;
                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                    => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

                /// <summary>
                /// The values start at 1 and there is no zero member, which is why the Query getter
                /// substitutes Single when the field is unset.
                /// </summary>
                [ProtoContract(Name=@"QueryKind")]
                public enum QueryKind
                {
                    
                    [ProtoEnum(Name=@"Single", Value=1)]
                    Single = 1,
                    
                    [ProtoEnum(Name=@"Sequence", Value=2)]
                    Sequence = 2
                }
            }
        }
    }
}
