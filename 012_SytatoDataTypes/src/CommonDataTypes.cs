/*
 * Gives one static entry point to shared data type instances. Most getters forward to
 * CommonBibleDataTypes, CommonGenericDataTypes, CommonMiscDataTypes or CommonCoreDataTypes.
 * WordSense, LouwNida and MorphField instead index DataTypeManager.Instance.DataTypes by a fixed
 * key, and BibleSubtype builds its key at call time. Every member carries NoInlining, so each
 * access runs as a real call to the getter rather than being inlined at the call site.
 */
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Date;
using Sytato.DataTypes.GrammarDriven;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using System.Runtime.CompilerServices;

namespace Sytato.DataTypes;

/// <summary>
/// Each property returns the data type registered in DataTypeManager.Instance (through the Common*DataTypes
/// classes), so every caller gets the same data type instance instead of building its own.
/// </summary>
[ObjectiveCVisible]
public static class CommonDataTypes {
    public static BibleDataType Bible {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonBibleDataTypes.Bible; }
    }

    public static LabelDataType Label {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonGenericDataTypes.Label; }
    }

    /// <summary>
    /// Greek and Hebrew Strong's numbers share the StrongsDataType class but are read from two
    /// separate CommonMiscDataTypes properties.
    /// </summary>
    public static StrongsDataType StrongsGreek {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.StrongsGreek; }
    }
    
    public static StrongsDataType StrongsHebrew {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.StrongsHebrew; }
    }

    public static BibleKnowledgebaseDataType BibleKnowledgebase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.BibleKnowledgebase; }
    }

    public static DateDataType Date {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.Date; }
    }

    public static WordNumberDataType WordNumber {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonGenericDataTypes.WordNumber; }
    }

    public static YearMonthDayDataType YearMonthDay {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonGenericDataTypes.YearMonthDay; }
    }

    public static LemmaDataType Lemma {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonGenericDataTypes.Lemma; }
    }

    public static RootDataType Root {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonGenericDataTypes.Root; }
    }

    /// <summary>
    /// Read by the key "sense" rather than through a Common* class; the cast throws
    /// InvalidCastException if the entry under that key is not a WordSenseDataType.
    /// </summary>
    public static WordSenseDataType WordSense {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (WordSenseDataType) DataTypeManager.Instance.DataTypes["sense"]; }
    }

    /// <summary>
    /// Returned as the base DataType with no cast, so callers needing a more specific type must
    /// cast the "louw" entry themselves.
    /// </summary>
    public static DataType LouwNida {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return DataTypeManager.Instance.DataTypes["louw"]; }
    }

    /// <summary>
    /// Like WordSense, a direct lookup by the key "morph-field" whose cast fails at run time if the
    /// registered type differs.
    /// </summary>
    public static MorphFieldDataType MorphField {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return (MorphFieldDataType) DataTypeManager.Instance.DataTypes["morph-field"]; }
    }

    public static NumberDataType Number {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonCoreDataTypes.Number; }
    }

    public static ApostolicFathersDataType ApostolicFathers {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.ApostolicFathers; }
    }

    public static PseudepigraphaDataType Pseudepigrapha {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.Pseudepigrapha; }
    }

    public static PhiloDataType Philo {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.Philo; }
    }

    public static JosephusLoebDataType JosephusLoeb {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonMiscDataTypes.JosephusLoeb; }
    }

    /// <summary>
    /// The Bible data type of one versification, registered as "bible+" and the subtype, e.g. "bhs".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static BibleDataType BibleSubtype(string subtype) {
        // The key is rebuilt on each call; C# concatenation turns a null subtype into the key
        // "bible+", and the cast throws if the entry found is not a BibleDataType.
        return (BibleDataType) DataTypeManager.Instance.DataTypes["bible+" + subtype];
    }
}
