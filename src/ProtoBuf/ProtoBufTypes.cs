/*
 * Core protobuf-net contracts: integer encoding choices, extension storage accessed through stream
 * pairs, implicit field selection, length prefix styles, and TimeSpan scales.
 */
using System.IO;

namespace ProtoBuf
{
    public enum DataFormat
    {
        Default,
        ZigZag,
        TwosComplement,
        FixedSize,
        Group
    }

    public interface IExtensible
    {
        IExtension GetExtensionObject(bool createIfMissing);
    }

    /// <summary>
    /// Append and query each come as a Begin method that returns a Stream and an End method that
    /// takes a Stream. EndAppend also takes a commit flag.
    /// </summary>
    public interface IExtension
    {
        Stream BeginAppend();
        void EndAppend(Stream stream, bool commit);
        Stream BeginQuery();
        void EndQuery(Stream stream);
        int GetLength();
    }

    public enum ImplicitFields
    {
        None = 0,
        AllPublic = 1,
        AllFields = 2
    }

    public enum PrefixStyle
    {
        None,
        Base128,
        Fixed32,
        Fixed32BigEndian
    }

    internal enum TimeSpanScale
    {
        Days = 0,
        Hours = 1,
        Minutes = 2,
        Seconds = 3,
        Milliseconds = 4,
        Ticks = 5,
        /// <summary>
        /// MinMax is 15, set apart from the ordinal scales 0 to 5.
        /// </summary>
        MinMax = 15
    }
}
