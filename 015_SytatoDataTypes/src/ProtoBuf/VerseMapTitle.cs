/*
 * Defines a protobuf-net message pairing a culture name with a title string, both optional. Each
 * string sits in a nullable backing field shared by the value getter, the Specified property and
 * the ShouldSerialize and Reset methods. An unset field therefore reads as an empty string yet is
 * left out when serializing.
 */
namespace Sytato.DataTypes.ProtoBuf
{

    [global::ProtoBuf.ProtoContract(Name = @"VerseMapTitle")]
    [global::System.Serializable]
    public class VerseMapTitle : global::ProtoBuf.IExtensible
    {
        public VerseMapTitle() { }

        /// <summary>
        /// The CultureInfo name for the title (e.g. "en-US").
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"culture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Culture
        {
            // Null becomes the empty string for readers, and assigning null through the setter
            // returns the field to unset.
            get { return _culture ?? ""; }
            set => _culture = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CultureSpecified
        {
            get { return _culture != null; }
            // Turning presence on for an unset culture stores an empty string, so the field is
            // then written even though it reads the same; turning it off clears it to null.
            set { if (value == (_culture == null)) _culture = value ? Culture : (string)null; }
        }

        /// <summary>
        /// protobuf-net calls this by name and skips field 1 while the culture is unset.
        /// </summary>
        private bool ShouldSerializeCulture() => CultureSpecified;

        private void ResetCulture() => CultureSpecified = false;

        /// <summary>
        /// The title.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Title
        {
            get { return _title ?? ""; }
            set => _title = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool TitleSpecified
        {
            get { return _title != null; }
            set { if (value == (_title == null)) _title = value ? Title : (string)null; }
        }

        private bool ShouldSerializeTitle() => TitleSpecified;

        private void ResetTitle() => TitleSpecified = false;

        private string _culture;
        private string _title;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Unknown fields read for this message are kept in the extension object, which is created
        /// lazily on request.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
