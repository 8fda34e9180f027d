/*
 * Pairs an int version with a payload of any type in a readonly struct, so neither can change
 * after construction. The generic Create infers the payload type, and the int-only overload fills
 * the payload with 0.
 */
using System;

namespace Sytato.Utility.Data
{
    public static class LocalFileDatabaseInfo
    {
        public static LocalFileDatabaseInfo<int> Create(int version)
        {
            // For example, Create(3) yields Version 3 and Data 0.
            return LocalFileDatabaseInfo.Create(version, 0);
        }

        public static LocalFileDatabaseInfo<TData> Create<TData>(int version, TData data)
        {
            return new LocalFileDatabaseInfo<TData>(version, data);
        }
    }

    public readonly struct LocalFileDatabaseInfo<TData>
    {
        public LocalFileDatabaseInfo(int version, TData data)
        {
            this.Version = version;
            this.Data = data;
        }

        public int Version { get; }
        public TData Data { get; }
    }
}
