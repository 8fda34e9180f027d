/*
 * Holds one culture's settings for a data type as a protobuf-net message. These are text labels,
 * delimiters, lists of RenderFormat, Pattern, ParseScorer, TitleTable and Presentation entries,
 * and an optional flag. Each optional scalar keeps a nullable backing field so that presence
 * survives a round trip. The public getter substitutes an empty string or false, the matching
 * Specified flag reports presence, and the private ShouldSerialize and Reset methods let
 * protobuf-net skip unset fields. Repeated fields are read-only lists created with the instance,
 * so deserialization fills them in place. Unknown fields are kept in an extension object.
 */
namespace Sytato.DataTypes.ProtoBuf {
  [global::ProtoBuf.ProtoContract(Name=@"DataTypeCultureInfo")]
  [global::System.Serializable]
  public class DataTypeCultureInfo : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Null means never set or cleared; an empty string counts as a set value and is still written.
    /// </summary>
    private string _culture;
    /// <summary>
    /// The number in each ProtoMember is the field's wire identity, so renumbering any member
    /// changes how existing bytes are read; the Name only affects schema output.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"culture", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Culture {
      // Reading an unset field yields an empty string, so callers cannot tell unset from empty
      // through this property; use CultureSpecified for that.
      get => _culture ?? "";
      // Assigning null clears presence, so the field is then skipped on write.
      set => _culture = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool CultureSpecified {
      get => _culture != null;
      set {
        // Acts only when the requested state differs from the current one. Example: with _culture
        // null, setting true makes the test true == true, so the getter's empty string is stored
        // and the field becomes present. Setting false while it holds "fr" gives false == false
        // and clears it to null. Setting true on an already set value changes nothing.
        if (value == (_culture == null))
          _culture = value ? this.Culture : null;
      }
    }
    /// <summary>
    /// protobuf-net finds these private methods by name: ShouldSerialize decides whether tag 1 is
    /// written, and Reset returns the member to unset.
    /// </summary>
    private bool ShouldSerializeCulture() => CultureSpecified;
    private void ResetCulture() => CultureSpecified = false;

    /// <summary>
    /// Same presence pattern as _culture, applied to tag 2.
    /// </summary>
    private string _title;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Title {
      get => _title ?? "";
      set => _title = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool TitleSpecified {
      get => _title != null;
      set {
        if (value == (_title == null))
          _title = value ? this.Title : null;
      }
    }
    private bool ShouldSerializeTitle() => TitleSpecified;
    private void ResetTitle() => TitleSpecified = false;

    /// <summary>
    /// Same presence pattern, applied to tag 3.
    /// </summary>
    private string _abbreviatedTitle;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"abbreviated_title", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string AbbreviatedTitle {
      get => _abbreviatedTitle ?? "";
      set => _abbreviatedTitle = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool AbbreviatedTitleSpecified {
      get => _abbreviatedTitle != null;
      set {
        if (value == (_abbreviatedTitle == null))
          _abbreviatedTitle = value ? this.AbbreviatedTitle : null;
      }
    }
    private bool ShouldSerializeAbbreviatedTitle() => AbbreviatedTitleSpecified;
    private void ResetAbbreviatedTitle() => AbbreviatedTitleSpecified = false;

    /// <summary>
    /// Readonly and created with the instance, so the list is never null; deserialization appends
    /// decoded entries to it rather than replacing it, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RenderFormat> _renderFormats = new global::System.Collections.Generic.List<RenderFormat>();
    [global::ProtoBuf.ProtoMember(4, Name=@"render_formats", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RenderFormat> RenderFormats {
      get => _renderFormats;
    }
  
    /// <summary>
    /// An explicitly set empty delimiter is still written; it differs from unset only through
    /// RenderRangeDelimiterSpecified.
    /// </summary>
    private string _renderRangeDelimiter;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"render_range_delimiter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string RenderRangeDelimiter {
      get => _renderRangeDelimiter ?? "";
      set => _renderRangeDelimiter = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool RenderRangeDelimiterSpecified {
      get => _renderRangeDelimiter != null;
      set {
        if (value == (_renderRangeDelimiter == null))
          _renderRangeDelimiter = value ? this.RenderRangeDelimiter : null;
      }
    }
    private bool ShouldSerializeRenderRangeDelimiter() => RenderRangeDelimiterSpecified;
    private void ResetRenderRangeDelimiter() => RenderRangeDelimiterSpecified = false;

    /// <summary>
    /// Same presence pattern as the range delimiter, applied to tag 6.
    /// </summary>
    private string _multiRenderDelimiter;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"multi_render_delimiter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string MultiRenderDelimiter {
      get => _multiRenderDelimiter ?? "";
      set => _multiRenderDelimiter = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool MultiRenderDelimiterSpecified {
      get => _multiRenderDelimiter != null;
      set {
        if (value == (_multiRenderDelimiter == null))
          _multiRenderDelimiter = value ? this.MultiRenderDelimiter : null;
      }
    }
    private bool ShouldSerializeMultiRenderDelimiter() => MultiRenderDelimiterSpecified;
    private void ResetMultiRenderDelimiter() => MultiRenderDelimiterSpecified = false;

    /// <summary>
    /// Tags 7 to 10 are four separate lists with one element type; each decoded entry lands in the
    /// list whose tag it was written under.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Pattern> _detectPatterns = new global::System.Collections.Generic.List<Pattern>();
    [global::ProtoBuf.ProtoMember(7, Name=@"detect_patterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Pattern> DetectPatterns {
      get => _detectPatterns;
    }
  
    private readonly global::System.Collections.Generic.List<Pattern> _penalizePatterns = new global::System.Collections.Generic.List<Pattern>();
    [global::ProtoBuf.ProtoMember(8, Name=@"penalize_patterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Pattern> PenalizePatterns {
      get => _penalizePatterns;
    }
  
    private readonly global::System.Collections.Generic.List<Pattern> _ignorePatterns = new global::System.Collections.Generic.List<Pattern>();
    [global::ProtoBuf.ProtoMember(9, Name=@"ignore_patterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Pattern> IgnorePatterns {
      get => _ignorePatterns;
    }
  
    private readonly global::System.Collections.Generic.List<Pattern> _parsePatterns = new global::System.Collections.Generic.List<Pattern>();
    [global::ProtoBuf.ProtoMember(10, Name=@"parse_patterns", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Pattern> ParsePatterns {
      get => _parsePatterns;
    }
  
    private readonly global::System.Collections.Generic.List<ParseScorer> _scorers = new global::System.Collections.Generic.List<ParseScorer>();
    [global::ProtoBuf.ProtoMember(11, Name=@"scorers", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ParseScorer> Scorers {
      get => _scorers;
    }
  
    /// <summary>
    /// Nullable so that an explicit false can be told apart from unset. Setting UsesNaturalRanges =
    /// false makes it present and it is written, while an unset value reads as false and is
    /// skipped.
    /// </summary>
    private bool? _usesNaturalRanges;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"uses_natural_ranges", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool UsesNaturalRanges {
      get => _usesNaturalRanges ?? default(bool);
      set => _usesNaturalRanges = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool UsesNaturalRangesSpecified {
      get => _usesNaturalRanges != null;
      set {
        // Follows the same rule as the string flags; turning it on from unset stores false,
        // because that is what the getter returns.
        if (value == (_usesNaturalRanges == null))
          _usesNaturalRanges = value ? this.UsesNaturalRanges : (bool?)null;
      }
    }
    private bool ShouldSerializeUsesNaturalRanges() => UsesNaturalRangesSpecified;
    private void ResetUsesNaturalRanges() => UsesNaturalRangesSpecified = false;

    /// <summary>
    /// Same presence pattern as the string fields above, applied to tag 13.
    /// </summary>
    private string _parseRangeSplit;
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"parse_range_split", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ParseRangeSplit {
      get => _parseRangeSplit ?? "";
      set => _parseRangeSplit = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool ParseRangeSplitSpecified {
      get => _parseRangeSplit != null;
      set {
        if (value == (_parseRangeSplit == null))
          _parseRangeSplit = value ? this.ParseRangeSplit : null;
      }
    }
    private bool ShouldSerializeParseRangeSplit() => ParseRangeSplitSpecified;
    private void ResetParseRangeSplit() => ParseRangeSplitSpecified = false;

    /// <summary>
    /// Holds int values; TwosComplement encodes each as a plain varint, so a negative value takes
    /// ten bytes on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _multiParseSplitRegexStrings = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(14, Name=@"multi_parse_split_regex_strings", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> MultiParseSplitRegexStrings {
      get => _multiParseSplitRegexStrings;
    }
  
    private readonly global::System.Collections.Generic.List<TitleTable> _titleTables = new global::System.Collections.Generic.List<TitleTable>();
    [global::ProtoBuf.ProtoMember(15, Name=@"title_tables", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TitleTable> TitleTables {
      get => _titleTables;
    }
  
    private readonly global::System.Collections.Generic.List<Presentation> _presentations = new global::System.Collections.Generic.List<Presentation>();
    [global::ProtoBuf.ProtoMember(16, Name=@"presentations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Presentation> Presentations {
      get => _presentations;
    }
  
    /// <summary>
    /// Stays null until GetExtensionObject is called with createIfMissing true; protobuf-net keeps
    /// fields with unrecognised tags here so they are written back when the message is serialized
    /// again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passing the field by ref lets the helper create and store the extension object on first use.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
