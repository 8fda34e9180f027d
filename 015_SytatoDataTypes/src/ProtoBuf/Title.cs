/*
 * Holds five optional values as a protobuf-net message: three integers and two booleans. Each
 * value is kept in a nullable backing field, so an assigned 0 or false is written while an
 * unassigned member, which reads back the same, is omitted. The Specified properties and the
 * ShouldSerialize and Reset methods expose and toggle that presence. Unknown fields read from the
 * wire are held in the extension object so that they are written back out.
 */
namespace Sytato.DataTypes.ProtoBuf
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Title")]
  public class Title : global::ProtoBuf.IExtensible
  {
    private int? _textString;
    /// <summary>
    /// ProtoMember here and ProtoMemberAttribute elsewhere name the same attribute; TwosComplement
    /// writes this int as a plain varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"text_string", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int TextString
    {
      get { return _textString ?? default(int); }
      set { _textString = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool TextStringSpecified
    {
      get { return _textString != null; }
      set
      {
        if (value == (_textString == null)) _textString = value ? this.TextString :(int?)null;
      }
    }
    private bool ShouldSerializeTextString() { return TextStringSpecified; }
    private void ResetTextString() { TextStringSpecified = false; }

    private int? _renderStyle;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"render_style", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RenderStyle
    {
      get { return _renderStyle ?? default(int); }
      set { _renderStyle = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool RenderStyleSpecified
    {
      get { return _renderStyle != null; }
      set
      {
        if (value == (_renderStyle == null)) _renderStyle = value ? this.RenderStyle :(int?)null;
      }
    }
    private bool ShouldSerializeRenderStyle() { return RenderStyleSpecified; }
    private void ResetRenderStyle() { RenderStyleSpecified = false; }

    /// <summary>
    /// IgnoreCase = false still counts as assigned and is written as false. Only a never-set or
    /// reset flag is left out, though both read false.
    /// </summary>
    private bool? _ignoreCase;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ignore_case", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IgnoreCase
    {
      get { return _ignoreCase ?? default(bool); }
      set { _ignoreCase = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool IgnoreCaseSpecified
    {
      get { return _ignoreCase != null; }
      set
      {
        // Setting IgnoreCaseSpecified = true on an unset flag stores false, the getter's fallback,
        // so the flag starts being written without changing what it reads.
        if (value == (_ignoreCase == null)) _ignoreCase = value ? this.IgnoreCase :(bool?)null;
      }
    }
    private bool ShouldSerializeIgnoreCase() { return IgnoreCaseSpecified; }
    private void ResetIgnoreCase() { IgnoreCaseSpecified = false; }

    private bool? _ignorePunctuation;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"ignore_punctuation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool IgnorePunctuation
    {
      get { return _ignorePunctuation ?? default(bool); }
      set { _ignorePunctuation = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool IgnorePunctuationSpecified
    {
      get { return _ignorePunctuation != null; }
      set
      {
        if (value == (_ignorePunctuation == null)) _ignorePunctuation = value ? this.IgnorePunctuation :(bool?)null;
      }
    }
    private bool ShouldSerializeIgnorePunctuation() { return IgnorePunctuationSpecified; }
    private void ResetIgnorePunctuation() { IgnorePunctuationSpecified = false; }

    private int? _score;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Score
    {
      get { return _score ?? default(int); }
      set { _score = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool ScoreSpecified
    {
      get { return _score != null; }
      set
      {
        if (value == (_score == null)) _score = value ? this.Score :(int?)null;
      }
    }
    private bool ShouldSerializeScore() { return ScoreSpecified; }
    private void ResetScore() { ScoreSpecified = false; }
    /// <summary>
    /// Created on demand by Extensible.GetExtensionObject only when createIfMissing is true, so it
    /// remains null for messages with no unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
