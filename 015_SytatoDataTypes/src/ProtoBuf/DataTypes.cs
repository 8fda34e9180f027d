/*
 * Defines protobuf-net message contracts for a morphology data type. A MorphDataTypeInfo holds a
 * name, analysis text and language, plus repeated PartOfSpeechInfo and FieldKindInfo messages, and
 * each FieldKindInfo holds repeated FieldValueInfo entries. Every scalar sits in a nullable
 * backing field, so "never set" and "set to empty or false" stay distinct. The public getter hides
 * the null, while the paired Specified property, ShouldSerialize method and Reset method expose
 * that distinction and act on it. Repeated fields are read-only lists created with the object, and
 * each class keeps an extension object for fields its contract does not declare.
 */
namespace Sytato.DataTypes.ProtoBuf
{
    #pragma warning disable CS1591, CS0612, CS3021, IDE1006

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MorphDataTypeInfo")]
        public partial class MorphDataTypeInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// The public parameterless constructor lets serializers, XmlSerializer included,
            /// create an empty instance before filling it. A fresh instance has every scalar unset
            /// and every list empty.
            /// </summary>
            public MorphDataTypeInfo() {}
            
            /// <summary>
            /// Stays null until assigned, and null means the field is absent on the wire. Any
            /// string, even the empty one, counts as present and is written.
            /// </summary>
            private string _name;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Name
            {
                // Reading never yields null: an unset name reads as "". Through this getter alone,
                // unset and empty look the same, so check NameSpecified to tell them apart.
                get { return _name ?? ""; }
                // Assigning null returns the field to unset. Assigning "" keeps it set, so an
                // empty name is still serialized.
                set { _name = value; }
            }
            /// <summary>
            /// XmlIgnore keeps the flag itself out of XML output, and Browsable(false) hides it
            /// from property grids; it exists only to report and switch presence.
            /// </summary>
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool NameSpecified
            {
                get { return this._name != null; }
                // The setter acts only when the requested state differs from the current one. On a
                // fresh object, NameSpecified = true finds _name null and stores this.Name, which
                // is "", leaving the field present but empty. NameSpecified = false on a set field
                // stores null. Requesting the state already held changes nothing, so an existing
                // value is never overwritten.
                set { if (value == (this._name == null)) this._name = value ? this.Name : (string)null; }
            }
            /// <summary>
            /// protobuf-net calls ShouldSerializeName by naming convention, so an unset name is
            /// skipped entirely instead of being written as "".
            /// </summary>
            private bool ShouldSerializeName() => NameSpecified;
            /// <summary>
            /// Clearing goes through NameSpecified = false, which nulls the backing field; it does
            /// not assign "".
            /// </summary>
            private void ResetName() => NameSpecified = false;
        
            /// <summary>
            /// Same presence rules as _name: null is absent, while "" is present and written under
            /// tag 2.
            /// </summary>
            private string _analysis;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"analysis", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Analysis
            {
                // An unset analysis reads as "". Use AnalysisSpecified to know whether it was
                // actually received or assigned.
                get { return _analysis ?? ""; }
                set { _analysis = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool AnalysisSpecified
            {
                get { return this._analysis != null; }
                // Turning the flag on for an unset field stores "". Turning it off stores null,
                // and the matching ShouldSerialize then skips tag 2.
                set { if (value == (this._analysis == null)) this._analysis = value ? this.Analysis : (string)null; }
            }
            private bool ShouldSerializeAnalysis() => AnalysisSpecified;
            private void ResetAnalysis() => AnalysisSpecified = false;
        
            /// <summary>
            /// Same presence rules for tag 3: null means absent, and any assigned string, empty
            /// included, is written.
            /// </summary>
            private string _language;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"language", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Language
            {
                get { return _language ?? ""; }
                set { _language = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool LanguageSpecified
            {
                get { return this._language != null; }
                // Setting LanguageSpecified = true on an unset field stores "", so the field is
                // then sent as an empty string.
                set { if (value == (this._language == null)) this._language = value ? this.Language : (string)null; }
            }
            private bool ShouldSerializeLanguage() => LanguageSpecified;
            private void ResetLanguage() => LanguageSpecified = false;
        
            /// <summary>
            /// Created once and never replaced, with no setter. Deserializing therefore adds parsed
            /// parts of speech to this existing list, and callers add or clear items through the
            /// getter. An empty list writes nothing, and no Specified flag exists for it.
            /// </summary>
            private readonly global::System.Collections.Generic.List<PartOfSpeechInfo> _partsOfSpeech = new global::System.Collections.Generic.List<PartOfSpeechInfo>();
            [global::ProtoBuf.ProtoMember(4, Name=@"parts_of_speech", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<PartOfSpeechInfo> PartsOfSpeech
            {
                get { return _partsOfSpeech; }
            }

            /// <summary>
            /// Like PartsOfSpeech, this list is filled in place. Each element is written as its own
            /// nested message under tag 5, in list order.
            /// </summary>
            private readonly global::System.Collections.Generic.List<FieldKindInfo> _fieldKinds = new global::System.Collections.Generic.List<FieldKindInfo>();
            [global::ProtoBuf.ProtoMember(5, Name=@"field_kinds", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<FieldKindInfo> FieldKinds
            {
                get { return _fieldKinds; }
            }
        
            /// <summary>
            /// Holds fields read from the wire whose tags this contract does not declare, so they
            /// can be written back out. It stays null until protobuf-net requests it with
            /// createIfMissing set to true.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PartOfSpeechInfo")]
        public partial class PartOfSpeechInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A fresh instance has name and code reading as "", both flags reading false, and both
            /// lists empty, with nothing marked as specified.
            /// </summary>
            public PartOfSpeechInfo() {}
            
            private string _name;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Name
            {
                get { return _name ?? ""; }
                set { _name = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool NameSpecified
            {
                get { return this._name != null; }
                set { if (value == (this._name == null)) this._name = value ? this.Name : (string)null; }
            }
            private bool ShouldSerializeName() => NameSpecified;
            private void ResetName() => NameSpecified = false;
        
            /// <summary>
            /// Null means no code was sent. Assigning "" marks the code present, and it is written
            /// as an empty string.
            /// </summary>
            private string _code;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Code
            {
                get { return _code ?? ""; }
                set { _code = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool CodeSpecified
            {
                get { return this._code != null; }
                set { if (value == (this._code == null)) this._code = value ? this.Code : (string)null; }
            }
            private bool ShouldSerializeCode() => CodeSpecified;
            private void ResetCode() => CodeSpecified = false;
        
            /// <summary>
            /// Nullable so that an explicit false differs from a value never sent; the getter turns
            /// unset into false.
            /// </summary>
            private bool? _isCodeCaseSensitive;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"is_code_case_sensitive", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsCodeCaseSensitive
            {
                get { return _isCodeCaseSensitive.GetValueOrDefault(); }
                set { _isCodeCaseSensitive = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool IsCodeCaseSensitiveSpecified
            {
                get { return this._isCodeCaseSensitive != null; }
                // CodeCaseSensitiveSpecified works the same way. On an unset field,
                // IsCodeCaseSensitiveSpecified = true stores false, the value the getter was
                // already returning, so the flag is then written as false. Setting it to false
                // afterwards nulls it again.
                set { if (value == (this._isCodeCaseSensitive == null)) this._isCodeCaseSensitive = value ? this.IsCodeCaseSensitive : (bool?)null; }
            }
            private bool ShouldSerializeIsCodeCaseSensitive() => IsCodeCaseSensitiveSpecified;
            private void ResetIsCodeCaseSensitive() => IsCodeCaseSensitiveSpecified = false;
        
            /// <summary>
            /// Same tri-state scheme as _isCodeCaseSensitive. Assigning IsSecondary = false still
            /// marks the field present, whereas never assigning it leaves tag 4 out.
            /// </summary>
            private bool? _isSecondary;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"is_secondary", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsSecondary
            {
                get { return _isSecondary.GetValueOrDefault(); }
                set { _isSecondary = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool IsSecondarySpecified
            {
                get { return this._isSecondary != null; }
                set { if (value == (this._isSecondary == null)) this._isSecondary = value ? this.IsSecondary : (bool?)null; }
            }
            private bool ShouldSerializeIsSecondary() => IsSecondarySpecified;
            private void ResetIsSecondary() => IsSecondarySpecified = false;
        
            /// <summary>
            /// Holds plain strings rather than nested messages. Each entry is written as a separate
            /// length-delimited string under tag 5, in list order, and duplicates are kept as they
            /// are.
            /// </summary>
            private readonly global::System.Collections.Generic.List<string> _fieldKinds = new global::System.Collections.Generic.List<string>();
            [global::ProtoBuf.ProtoMember(5, Name=@"field_kinds", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<string> FieldKinds
            {
                get { return _fieldKinds; }
            }

            private readonly global::System.Collections.Generic.List<int> _similarValues = new global::System.Collections.Generic.List<int>();
            /// <summary>
            /// TwosComplement writes each int as an ordinary varint, so 5 takes one byte but -1
            /// takes ten. The attribute does not request packing, so each value carries its own tag
            /// 6.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, Name=@"similar_values", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> SimilarValues
            {
                get { return _similarValues; }
            }
        
            /// <summary>
            /// Keeps tags unknown to this contract so that a read-then-write round trip does not
            /// drop them.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FieldKindInfo")]
        public partial class FieldKindInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Values is declared before Name but carries tag 4. On the wire the tag number, not
            /// declaration order, identifies a member, so reordering these declarations changes
            /// nothing in the format.
            /// </summary>
            public FieldKindInfo() {}

            /// <summary>
            /// Read-only and created with the object, so deserialized FieldValueInfo messages are
            /// appended to this list. Clearing it before a second deserialization into the same
            /// instance is up to the caller.
            /// </summary>
            private readonly global::System.Collections.Generic.List<FieldValueInfo> _values = new global::System.Collections.Generic.List<FieldValueInfo>();
            [global::ProtoBuf.ProtoMember(4, Name=@"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<FieldValueInfo> Values
            {
                get { return _values; }
            }
            
            private string _name;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Name
            {
                get { return _name ?? ""; }
                set { _name = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool NameSpecified
            {
                get { return this._name != null; }
                set { if (value == (this._name == null)) this._name = value ? this.Name : (string)null; }
            }
            private bool ShouldSerializeName() => NameSpecified;
            private void ResetName() => NameSpecified = false;
        
            /// <summary>
            /// Null means no override was given. Because the getter returns "" in that case, check
            /// AnalysisColumnNameOverrideSpecified rather than testing for an empty string.
            /// </summary>
            private string _analysisColumnNameOverride;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"analysis_column_name_override", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string AnalysisColumnNameOverride
            {
                get { return _analysisColumnNameOverride ?? ""; }
                set { _analysisColumnNameOverride = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool AnalysisColumnNameOverrideSpecified
            {
                get { return this._analysisColumnNameOverride != null; }
                // On an unset field, turning the flag on stores "", which makes an empty override
                // present and written under tag 2.
                set { if (value == (this._analysisColumnNameOverride == null)) this._analysisColumnNameOverride = value ? this.AnalysisColumnNameOverride : (string)null; }
            }
            private bool ShouldSerializeAnalysisColumnNameOverride() => AnalysisColumnNameOverrideSpecified;
            private void ResetAnalysisColumnNameOverride() => AnalysisColumnNameOverrideSpecified = false;
        
            /// <summary>
            /// Tri-state like the other flags: unset reads as false and is skipped on write, while
            /// an explicit false is written under tag 3.
            /// </summary>
            private bool? _isSecondary;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"is_secondary", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsSecondary
            {
                get { return _isSecondary.GetValueOrDefault(); }
                set { _isSecondary = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool IsSecondarySpecified
            {
                get { return this._isSecondary != null; }
                set { if (value == (this._isSecondary == null)) this._isSecondary = value ? this.IsSecondary : (bool?)null; }
            }
            private bool ShouldSerializeIsSecondary() => IsSecondarySpecified;
            private void ResetIsSecondary() => IsSecondarySpecified = false;
        
            /// <summary>
            /// Lazily created store for unrecognized fields, following the same pattern as the
            /// other contracts here.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FieldValueInfo")]
        public partial class FieldValueInfo : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// A fresh value has an unset name and code, an unset case-sensitivity flag, and no
            /// similar values.
            /// </summary>
            public FieldValueInfo() {}
            
            private string _name;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Name
            {
                get { return _name ?? ""; }
                set { _name = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool NameSpecified
            {
                get { return this._name != null; }
                set { if (value == (this._name == null)) this._name = value ? this.Name : (string)null; }
            }
            private bool ShouldSerializeName() => NameSpecified;
            private void ResetName() => NameSpecified = false;
        
            /// <summary>
            /// Presence follows the other string fields: null is omitted, and "" is written under
            /// tag 2.
            /// </summary>
            private string _code;
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string Code
            {
                get { return _code ?? ""; }
                set { _code = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool CodeSpecified
            {
                get { return this._code != null; }
                set { if (value == (this._code == null)) this._code = value ? this.Code : (string)null; }
            }
            private bool ShouldSerializeCode() => CodeSpecified;
            private void ResetCode() => CodeSpecified = false;
        
            /// <summary>
            /// An unset flag reads as false and is not written. Assigning false makes it present,
            /// and ShouldSerializeIsCodeCaseSensitive then lets it be written.
            /// </summary>
            private bool? _isCodeCaseSensitive;
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"is_code_case_sensitive", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public bool IsCodeCaseSensitive
            {
                get { return _isCodeCaseSensitive.GetValueOrDefault(); }
                set { _isCodeCaseSensitive = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool IsCodeCaseSensitiveSpecified
            {
                get { return this._isCodeCaseSensitive != null; }
                set { if (value == (this._isCodeCaseSensitive == null)) this._isCodeCaseSensitive = value ? this.IsCodeCaseSensitive : (bool?)null; }
            }
            private bool ShouldSerializeIsCodeCaseSensitive() => IsCodeCaseSensitiveSpecified;
            private void ResetIsCodeCaseSensitive() => IsCodeCaseSensitiveSpecified = false;
        
            /// <summary>
            /// Tag 4 here, unlike tag 6 in PartOfSpeechInfo; tags are scoped to each message, so
            /// the numbers need not match. The same varint rule applies, so negative entries cost
            /// ten bytes each.
            /// </summary>
            private readonly global::System.Collections.Generic.List<int> _similarValues = new global::System.Collections.Generic.List<int>();
            [global::ProtoBuf.ProtoMember(4, Name=@"similar_values", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<int> SimilarValues
            {
                get { return _similarValues; }
            }
        
            /// <summary>
            /// Unknown tags read into a FieldValueInfo are retained here and re-emitted when the
            /// value is serialized again.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

    #pragma warning restore CS1591, CS0612, CS3021, IDE1006

}
