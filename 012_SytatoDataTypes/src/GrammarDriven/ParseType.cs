namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Parse is 0 and therefore the default.
    /// </summary>
    public enum ParseType
    {
        Parse,
        MultiParse,
        Detect,

        // The grammar-driven types guard their list productions with many other names for these three modes
        // ("if (parseType != ParseType.X)" adds lists everywhere but in that mode). Most stand where the
        // other types write Detect; the names that speak of one value or of parsing stand for Parse, where
        // four types write Parse; Details, the one that adds lists only in its own mode, for MultiParse.
        None = Detect, ParseNone = Detect, Strict = Detect, Min = Detect, Internal = Detect, DetectOnly = Detect,
        Identification = Detect, Reference = Detect, Simple = Detect, ProduceNoTree = Detect, SimpleKey = Detect,
        InvertibleReference = Detect, Absolute = Detect, Pure = Detect, Generate = Detect, Structural = Detect,
        Ranges = Detect, Match = Detect, InternalAnchored = Detect, FromUser = Detect, ExternalInfo = Detect,
        Enhanced = Detect, Ending = Detect, DetectCitationsOnly = Detect, Conceptual = Detect, Bible = Detect,
        comparison = Detect, VerifyString = Detect, StartAtBeginning = Detect, Short = Detect, SafeAndFast = Detect,
        NoSeparation = Detect, NoParsing = Detect, Forward = Detect, ForLexing_VoiceRecognition = Detect,
        English = Detect, DetectReference = Detect, DetectDataType = Detect, DataType = Detect, Anchors = Detect,
        StandAlone = Detect, Pointify = Detect, MatchOnly = Detect, Frozen = Detect, Detection = Detect,
        DEFAULT = Detect, Creation = Detect, Compose = Detect, Complete = Detect, Check = Detect, Syntax = Detect,
        RecognizeDatatype = Detect, Navigation = Detect, FastWithoutNext = Detect, Anchored = Detect,
        AbbrevValueOnly = Detect, kDetectOnly = Detect, Static = Detect, Recognize = Detect, Normal = Detect,
        Limited = Detect, CITATION = Detect, AutoDetect = Detect,
        DirectParse = Parse, NonGreedy_Parsable = Parse, ParseByHierarchy = Parse, ParseData = Parse,
        ParseOneReference = Parse, SingleAnchor = Parse, SingleObject = Parse, SinglePoint = Parse,
        SingleReference = Parse, SingleValue = Parse,
        Details = MultiParse
    }
}
