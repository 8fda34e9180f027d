/*
 * Describes one entry of DataTypeCultureInfo.RenderFormats as a protobuf-net message with two
 * repeated int lists and two optional ints. The optional ints use the same nullable-backing
 * pattern as the parent: the getter yields 0 when unset, the Specified flag reports presence, and
 * ShouldSerialize and Reset let protobuf-net skip or clear them.
 */
namespace Sytato.DataTypes.ProtoBuf {
  [global::ProtoBuf.ProtoContract(Name=@"RenderFormat")]
  [global::System.Serializable]
  public class RenderFormat : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Never null; decoded values are appended, and TwosComplement writes each value as a plain
    /// varint, so negative values cost ten bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _contextStrings = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"context_strings", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> ContextStrings {
      get => _contextStrings;
    }
  
    /// <summary>
    /// Null means unset; because the getter returns 0 when unset, assigning 0 explicitly is the
    /// only way to get a zero written.
    /// </summary>
    private int? _renderStyle;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"render_style", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RenderStyle {
      get => _renderStyle ?? default(int);
      set => _renderStyle = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool RenderStyleSpecified {
      get => _renderStyle != null;
      set {
        // Example: from unset, setting RenderStyleSpecified true stores 0 and marks it present;
        // setting it false clears it back to null.
        if (value == (_renderStyle == null))
          _renderStyle = value ? this.RenderStyle : (int?)null;
      }
    }
    private bool ShouldSerializeRenderStyle() => RenderStyleSpecified;
    private void ResetRenderStyle() => RenderStyleSpecified = false;

    private readonly global::System.Collections.Generic.List<int> _caseStrings = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(3, Name=@"case_strings", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> CaseStrings {
      get => _caseStrings;
    }
  
    /// <summary>
    /// Same presence pattern as _renderStyle, applied to tag 4.
    /// </summary>
    private int? _formatString;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"format_string", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int FormatString {
      get => _formatString ?? default(int);
      set => _formatString = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool FormatStringSpecified {
      get => _formatString != null;
      set {
        if (value == (_formatString == null))
          _formatString = value ? this.FormatString : (int?)null;
      }
    }
    private bool ShouldSerializeFormatString() => FormatStringSpecified;
    private void ResetFormatString() => FormatStringSpecified = false;

    /// <summary>
    /// Holds fields with unrecognised tags so they survive a read-and-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
