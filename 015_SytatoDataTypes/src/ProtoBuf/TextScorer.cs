/*
 * Describes one text scorer as a protobuf-net message of sixteen fields: a required kind from the
 * nested Type enum, then optional integers, a double and strings. Every optional member follows
 * the same scheme: a nullable backing field, a getter that falls back to 0, 0.0 or "", a Specified
 * flag that reports or toggles presence, and ShouldSerialize and Reset methods that protobuf-net
 * matches by name. As a result, only members that were assigned are written. Unknown fields met
 * while reading are kept in the extension object so they are written back out.
 */
namespace Sytato.DataTypes.ProtoBuf
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TextScorer")]
  public class TextScorer : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Not nullable and marked IsRequired, so it is always written; a new instance holds
    /// AlphabeticNumeral, value 0, until assigned. Inside this class Type resolves to the nested
    /// enum, not System.Type, even though System is imported.
    /// </summary>
    private Type _scorerType;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"scorer_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Type ScorerType
    {
      get { return _scorerType; }
      set { _scorerType = value; }
    }

    private string _field;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"field", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Field
    {
      // Reading an unset Field returns "" without storing it, so FieldSpecified stays false and
      // the member is still skipped on write.
      get { return _field ?? ""; }
      set { _field = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool FieldSpecified
    {
      get { return _field != null; }
      set
      {
        // Acts only when the flag disagrees with the field. Setting it true while the field is
        // null stores "", the getter's fallback; setting it false while the field is set clears it
        // to null. Any other call is a no-op.
        if (value == (_field == null)) _field = value ? this.Field : (string)null;
      }
    }
    private bool ShouldSerializeField() { return FieldSpecified; }
    private void ResetField() { FieldSpecified = false; }

    /// <summary>
    /// Presence matters for numbers too. Assigning Score = 0 makes ScoreSpecified true and writes
    /// field 3 as 0, while a never-assigned score also reads 0 but is left out of the output.
    /// </summary>
    private int? _score;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
        // Setting ScoreSpecified = true on an unset score stores 0, the getter's fallback. Setting
        // it false drops the value back to null, so it is no longer written.
        if (value == (_score == null)) _score = value ? this.Score :(int?)null;
      }
    }
    /// <summary>
    /// protobuf-net finds this method by the name ShouldSerialize plus the property name, so it
    /// must be renamed together with Score. It returns the presence flag, so only assigned scores
    /// are written.
    /// </summary>
    private bool ShouldSerializeScore() { return ScoreSpecified; }
    /// <summary>
    /// Clears presence rather than storing 0, which returns the member to the unset state the
    /// serializer skips.
    /// </summary>
    private void ResetScore() { ScoreSpecified = false; }

    private int? _defaultInteger;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"default_integer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int DefaultInteger
    {
      get { return _defaultInteger ?? default(int); }
      set { _defaultInteger = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool DefaultIntegerSpecified
    {
      get { return _defaultInteger != null; }
      set
      {
        if (value == (_defaultInteger == null)) _defaultInteger = value ? this.DefaultInteger :(int?)null;
      }
    }
    private bool ShouldSerializeDefaultInteger() { return DefaultIntegerSpecified; }
    private void ResetDefaultInteger() { DefaultIntegerSpecified = false; }

    /// <summary>
    /// Kept as double? so that an explicitly assigned 0.0 differs from an unset value, even though
    /// the getter returns 0.0 for both.
    /// </summary>
    private double? _defaultDouble;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"default_double", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double DefaultDouble
    {
      get { return _defaultDouble ?? default(double); }
      set { _defaultDouble = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool DefaultDoubleSpecified
    {
      get { return _defaultDouble != null; }
      set
      {
        if (value == (_defaultDouble == null)) _defaultDouble = value ? this.DefaultDouble :(double?)null;
      }
    }
    private bool ShouldSerializeDefaultDouble() { return DefaultDoubleSpecified; }
    private void ResetDefaultDouble() { DefaultDoubleSpecified = false; }

    /// <summary>
    /// As with the other strings, assigning null is the same as clearing the member:
    /// DefaultStringSpecified then reads false and the getter returns "".
    /// </summary>
    private string _defaultString;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"default_string", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string DefaultString
    {
      get { return _defaultString ?? ""; }
      set { _defaultString = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool DefaultStringSpecified
    {
      get { return _defaultString != null; }
      set
      {
        if (value == (_defaultString == null)) _defaultString = value ? this.DefaultString : (string)null;
      }
    }
    private bool ShouldSerializeDefaultString() { return DefaultStringSpecified; }
    private void ResetDefaultString() { DefaultStringSpecified = false; }

    private int? _exact;
    [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"exact", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Exact
    {
      get { return _exact ?? default(int); }
      set { _exact = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool ExactSpecified
    {
      get { return _exact != null; }
      set
      {
        if (value == (_exact == null)) _exact = value ? this.Exact :(int?)null;
      }
    }
    private bool ShouldSerializeExact() { return ExactSpecified; }
    private void ResetExact() { ExactSpecified = false; }

    private int? _abbr;
    [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"abbr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Abbr
    {
      get { return _abbr ?? default(int); }
      set { _abbr = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool AbbrSpecified
    {
      get { return _abbr != null; }
      set
      {
        if (value == (_abbr == null)) _abbr = value ? this.Abbr :(int?)null;
      }
    }
    private bool ShouldSerializeAbbr() { return AbbrSpecified; }
    private void ResetAbbr() { AbbrSpecified = false; }

    private int? _extra;
    [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"extra", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Extra
    {
      get { return _extra ?? default(int); }
      set { _extra = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool ExtraSpecified
    {
      get { return _extra != null; }
      set
      {
        if (value == (_extra == null)) _extra = value ? this.Extra :(int?)null;
      }
    }
    private bool ShouldSerializeExtra() { return ExtraSpecified; }
    private void ResetExtra() { ExtraSpecified = false; }

    private int? _partial;
    [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"partial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int Partial
    {
      get { return _partial ?? default(int); }
      set { _partial = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool PartialSpecified
    {
      get { return _partial != null; }
      set
      {
        if (value == (_partial == null)) _partial = value ? this.Partial :(int?)null;
      }
    }
    private bool ShouldSerializePartial() { return PartialSpecified; }
    private void ResetPartial() { PartialSpecified = false; }

    /// <summary>
    /// MinAbbrChars and MinPartialChars, fields 11 and 12, use the same nullable scheme. Any int,
    /// including zero or a negative number, is stored and written as given, with no range check
    /// here.
    /// </summary>
    private int? _minAbbrChars;
    [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"min_abbr_chars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MinAbbrChars
    {
      get { return _minAbbrChars ?? default(int); }
      set { _minAbbrChars = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool MinAbbrCharsSpecified
    {
      get { return _minAbbrChars != null; }
      set
      {
        if (value == (_minAbbrChars == null)) _minAbbrChars = value ? this.MinAbbrChars :(int?)null;
      }
    }
    private bool ShouldSerializeMinAbbrChars() { return MinAbbrCharsSpecified; }
    private void ResetMinAbbrChars() { MinAbbrCharsSpecified = false; }

    private int? _minPartialChars;
    [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"min_partial_chars", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int MinPartialChars
    {
      get { return _minPartialChars ?? default(int); }
      set { _minPartialChars = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool MinPartialCharsSpecified
    {
      get { return _minPartialChars != null; }
      set
      {
        if (value == (_minPartialChars == null)) _minPartialChars = value ? this.MinPartialChars :(int?)null;
      }
    }
    private bool ShouldSerializeMinPartialChars() { return MinPartialCharsSpecified; }
    private void ResetMinPartialChars() { MinPartialCharsSpecified = false; }

    /// <summary>
    /// Field number 13 is what identifies this member on the wire; the name "value" only labels it.
    /// The number must stay unchanged and unused elsewhere for existing data to read back into this
    /// property.
    /// </summary>
    private string _value;
    [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Value
    {
      get { return _value ?? ""; }
      set { _value = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool ValueSpecified
    {
      get { return _value != null; }
      set
      {
        if (value == (_value == null)) _value = value ? this.Value : (string)null;
      }
    }
    private bool ShouldSerializeValue() { return ValueSpecified; }
    private void ResetValue() { ValueSpecified = false; }

    private string _text;
    [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Text
    {
      get { return _text ?? ""; }
      set { _text = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool TextSpecified
    {
      get { return _text != null; }
      set
      {
        if (value == (_text == null)) _text = value ? this.Text : (string)null;
      }
    }
    private bool ShouldSerializeText() { return TextSpecified; }
    private void ResetText() { TextSpecified = false; }

    /// <summary>
    /// TitleTable and TitleType, fields 15 and 16, are optional strings held the same way as Field,
    /// with "" as the unset fallback.
    /// </summary>
    private string _titleTable;
    [global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = false, Name=@"title_table", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string TitleTable
    {
      get { return _titleTable ?? ""; }
      set { _titleTable = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool TitleTableSpecified
    {
      get { return _titleTable != null; }
      set
      {
        if (value == (_titleTable == null)) _titleTable = value ? this.TitleTable : (string)null;
      }
    }
    private bool ShouldSerializeTitleTable() { return TitleTableSpecified; }
    private void ResetTitleTable() { TitleTableSpecified = false; }

    private string _titleType;
    [global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = false, Name=@"title_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string TitleType
    {
      get { return _titleType ?? ""; }
      set { _titleType = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool TitleTypeSpecified
    {
      get { return _titleType != null; }
      set
      {
        if (value == (_titleType == null)) _titleType = value ? this.TitleType : (string)null;
      }
    }
    private bool ShouldSerializeTitleType() { return TitleTypeSpecified; }
    private void ResetTitleType() { TitleTypeSpecified = false; }
    /// <summary>
    /// Extensible.GetExtensionObject creates this only when createIfMissing is true, so it stays
    /// null for messages that carried no unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      
    /// <summary>
    /// The numbers given in ProtoEnum are what goes on the wire, so existing members must keep
    /// their values and any new kind needs an unused number. Value 0 is AlphabeticNumeral, which
    /// ScorerType holds before it is assigned.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Type")]
    public enum Type
    {
      
      [global::ProtoBuf.ProtoEnum(Name=@"AlphabeticNumeral", Value=0)]
      AlphabeticNumeral = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"ChineseNumeral", Value=1)]
      ChineseNumeral = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Double", Value=2)]
      Double = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"GreekNumeral", Value=3)]
      GreekNumeral = 3,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Integer", Value=4)]
      Integer = 4,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NativeKoreanNumeral", Value=5)]
      NativeKoreanNumeral = 5,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NumberLetterNumeral", Value=6)]
      NumberLetterNumeral = 6,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NumberNumberLetterNumeral", Value=7)]
      NumberNumberLetterNumeral = 7,
            
      [global::ProtoBuf.ProtoEnum(Name=@"RomanNumeral", Value=8)]
      RomanNumeral = 8,
            
      [global::ProtoBuf.ProtoEnum(Name=@"SinoKoreanNumeral", Value=9)]
      SinoKoreanNumeral = 9,
            
      [global::ProtoBuf.ProtoEnum(Name=@"String", Value=10)]
      String = 10,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Text", Value=11)]
      Text = 11,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Title", Value=12)]
      Title = 12
    }
  }
}
