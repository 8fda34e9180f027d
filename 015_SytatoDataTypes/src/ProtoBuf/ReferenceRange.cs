/*
 * Defines a protobuf-net message describing a set of Bible references: an optional named range
 * drawn from the nested enum, an optional hidden flag, and a repeated list of reference strings.
 * Each optional scalar is kept in a nullable backing field so a value that was never set can be
 * told apart from one set to its default. The value property, its Specified property and its
 * ShouldSerialize and Reset methods all read or write that same field. Fields the contract does
 * not know are kept in an extension object.
 */
namespace Sytato.DataTypes.ProtoBuf
{

    [global::ProtoBuf.ProtoContract(Name = @"ReferenceRange")]
    [global::System.Serializable]
    public class ReferenceRange : global::ProtoBuf.IExtensible
    {

        public ReferenceRange() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public NamedBibleReferenceRange Name
        {
            // When the field is unset the getter reports ApocalypticLiterature, the lowest enum
            // value, so reading Name cannot tell an absent field from an explicit
            // ApocalypticLiterature; check NameSpecified for that.
            get { return _name ?? NamedBibleReferenceRange.ApocalypticLiterature; }
            // Any assignment, including ApocalypticLiterature, marks the field as present, so it
            // will then be written.
            set => _name = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NameSpecified
        {
            get => _name != null;
            // Only acts when the request changes presence. Setting true on an unset field stores
            // the current default from Name (ApocalypticLiterature, 1), and setting false on a set
            // field clears it to null. Setting true when already set, or false when already unset,
            // leaves the stored value untouched.
            set { if (value == (_name == null)) _name = value ? Name : (NamedBibleReferenceRange?)null; }
        }

        /// <summary>
        /// protobuf-net finds this private method by name and writes field 1 only when it returns
        /// true, so an unset Name is left off the wire.
        /// </summary>
        private bool ShouldSerializeName() => NameSpecified;

        /// <summary>
        /// Called by name to return the field to its unset state, after which Name falls back to
        /// its default again.
        /// </summary>
        private void ResetName() => NameSpecified = false;

        /// <summary>
        /// True if the range is hidden
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"hidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Hidden
        {
            // An unset flag reads as false, the same as an explicit false; HiddenSpecified
            // distinguishes the two.
            get => _hidden ?? default(bool);
            set => _hidden = value;
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HiddenSpecified
        {
            get => _hidden != null;
            // Uses the same presence toggle as NameSpecified: turning it on for an unset flag
            // stores false, and turning it off drops whatever was stored.
            set { if (value == (_hidden == null)) _hidden = value ? Hidden : (bool?)null; }
        }

        private bool ShouldSerializeHidden() => HiddenSpecified;

        private void ResetHidden() => HiddenSpecified = false;

        /// <summary>
        /// A list of references in the range.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"references", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> References { get; } = new global::System.Collections.Generic.List<string>();


        /// <summary>
        /// Null means the field was never set or was reset. These nullable fields are the single
        /// source of truth for both the value properties and their Specified flags.
        /// </summary>
        private NamedBibleReferenceRange? _name;
        private bool? _hidden;
        /// <summary>
        /// Holds unknown fields read from the wire; it stays null until GetExtensionObject is asked
        /// to create it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Wire values run from 1 to 39 with no member for 0, so default(NamedBibleReferenceRange)
        /// is not a named member; the Name getter avoids returning it by falling back to 1.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"NamedBibleReferenceRange")]
        public enum NamedBibleReferenceRange
        {

            [global::ProtoBuf.ProtoEnum(Name = @"ApocalypticLiterature", Value = 1)]
            ApocalypticLiterature = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"Apocrypha", Value = 2)]
            Apocrypha = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"Appendix", Value = 3)]
            Appendix = 3,
            [global::ProtoBuf.ProtoEnum(Name = @"AramaicPortions", Value = 4)]
            AramaicPortions = 4,
            [global::ProtoBuf.ProtoEnum(Name = @"DeuterocanonicalBooks", Value = 5)]
            DeuterocanonicalBooks = 5,
            [global::ProtoBuf.ProtoEnum(Name = @"EntireBible", Value = 6)]
            EntireBible = 6,
            [global::ProtoBuf.ProtoEnum(Name = @"Esther", Value = 7)]
            Esther = 7,
            [global::ProtoBuf.ProtoEnum(Name = @"FormerProphets", Value = 8)]
            FormerProphets = 8,
            [global::ProtoBuf.ProtoEnum(Name = @"GeneralEpistles", Value = 9)]
            GeneralEpistles = 9,
            [global::ProtoBuf.ProtoEnum(Name = @"Gospels", Value = 10)]
            Gospels = 10,
            [global::ProtoBuf.ProtoEnum(Name = @"HebrewPortions", Value = 11)]
            HebrewPortions = 11,
            [global::ProtoBuf.ProtoEnum(Name = @"Histories", Value = 12)]
            Histories = 12,
            [global::ProtoBuf.ProtoEnum(Name = @"JohannineEpistles", Value = 13)]
            JohannineEpistles = 13,
            [global::ProtoBuf.ProtoEnum(Name = @"JohannineLiterature", Value = 14)]
            JohannineLiterature = 14,
            [global::ProtoBuf.ProtoEnum(Name = @"Kethuvim", Value = 15)]
            Kethuvim = 15,
            [global::ProtoBuf.ProtoEnum(Name = @"LatterProphets", Value = 16)]
            LatterProphets = 16,
            [global::ProtoBuf.ProtoEnum(Name = @"Law", Value = 17)]
            Law = 17,
            [global::ProtoBuf.ProtoEnum(Name = @"LukeActs", Value = 18)]
            LukeActs = 18,
            [global::ProtoBuf.ProtoEnum(Name = @"MajorProphets", Value = 19)]
            MajorProphets = 19,
            [global::ProtoBuf.ProtoEnum(Name = @"Megilloth", Value = 20)]
            Megilloth = 20,
            [global::ProtoBuf.ProtoEnum(Name = @"MinorProphets", Value = 21)]
            MinorProphets = 21,
            [global::ProtoBuf.ProtoEnum(Name = @"Neviim", Value = 22)]
            Neviim = 22,
            [global::ProtoBuf.ProtoEnum(Name = @"NewTestament", Value = 23)]
            NewTestament = 23,
            [global::ProtoBuf.ProtoEnum(Name = @"OldAndNewTestament", Value = 24)]
            OldAndNewTestament = 24,
            [global::ProtoBuf.ProtoEnum(Name = @"OldTestament", Value = 25)]
            OldTestament = 25,
            [global::ProtoBuf.ProtoEnum(Name = @"OldTestamentWithoutPsalmsProverbs", Value = 26)]
            OldTestamentWithoutPsalmsProverbs = 26,
            [global::ProtoBuf.ProtoEnum(Name = @"PastoralEpistles", Value = 27)]
            PastoralEpistles = 27,
            [global::ProtoBuf.ProtoEnum(Name = @"PaulineEpistles", Value = 28)]
            PaulineEpistles = 28,
            [global::ProtoBuf.ProtoEnum(Name = @"PetrineEpistles", Value = 29)]
            PetrineEpistles = 29,
            [global::ProtoBuf.ProtoEnum(Name = @"PoeticBooks", Value = 30)]
            PoeticBooks = 30,
            [global::ProtoBuf.ProtoEnum(Name = @"PoeticWritings", Value = 31)]
            PoeticWritings = 31,
            [global::ProtoBuf.ProtoEnum(Name = @"PrayersPsalmsAndOdes", Value = 32)]
            PrayersPsalmsAndOdes = 32,
            [global::ProtoBuf.ProtoEnum(Name = @"PropheticBooks", Value = 33)]
            PropheticBooks = 33,
            [global::ProtoBuf.ProtoEnum(Name = @"Pseudepigrapha", Value = 34)]
            Pseudepigrapha = 34,
            [global::ProtoBuf.ProtoEnum(Name = @"SynopticGospels", Value = 35)]
            SynopticGospels = 35,
            [global::ProtoBuf.ProtoEnum(Name = @"Tanakh", Value = 36)]
            Tanakh = 36,
            [global::ProtoBuf.ProtoEnum(Name = @"TheTwelve", Value = 37)]
            TheTwelve = 37,
            [global::ProtoBuf.ProtoEnum(Name = @"Torah", Value = 38)]
            Torah = 38,
            [global::ProtoBuf.ProtoEnum(Name = @"WisdomAndPhilosophicLiterature", Value = 39)]
            WisdomAndPhilosophicLiterature = 39,
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            // Passes the field by reference so the helper can create and store the extension
            // object on first use when createIfMissing is true; otherwise it returns whatever is
            // stored, which may still be null.
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
