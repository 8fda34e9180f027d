/*
 * Holds a name and a value, both strings, as a protobuf-net message with fields 1 and 2. Each
 * string sits in a nullable backing field, so an unset member can be told apart from an empty one.
 * The getter yields "" in both cases, while the Specified property and the ShouldSerialize method
 * report whether a value was assigned. Only assigned members are written.
 */
namespace Sytato.DataTypes.ProtoBuf
{
  using ProtoBuf;
  using System;
  using System.ComponentModel;
  using System.Xml.Serialization;

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Presentation")]
  public class Presentation : global::ProtoBuf.IExtensible
  {
    private string _name;
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string Name
    {
      get { return _name ?? ""; }
      set { _name = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool NameSpecified
    {
      get { return _name != null; }
      set
      {
        // Acts only when the flag disagrees with the field. Turning it on while the field is null
        // stores this.Name, which is "" at that moment; turning it off while the field is set
        // clears it to null. Any other call changes nothing.
        if (value == (_name == null)) _name = value ? this.Name : (string)null;
      }
    }
    private bool ShouldSerializeName() { return NameSpecified; }
    private void ResetName() { NameSpecified = false; }

    private string _value;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
