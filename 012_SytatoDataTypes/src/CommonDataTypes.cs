using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using System.Runtime.CompilerServices;

namespace Sytato.DataTypes;

/// <summary>
/// Each property returns the shared CommonInstances object, so every caller gets the same data type
/// instance instead of building its own.
/// </summary>
[ObjectiveCVisible]
public static class CommonDataTypes {
    public static BibleDataType Bible {
        // NoInlining keeps this getter a real method at every call site, as for the other getters.
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonInstances.Bible; }
    }

    public static LabelDataType Label {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonInstances.Label; }
    }

    public static StrongsDataType StrongsGreek {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonInstances.StrongsGreek; }
    }
    
    public static StrongsDataType StrongsHebrew {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return CommonInstances.StrongsHebrew; }
    }
}
