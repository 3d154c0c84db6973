/*
 * Enums for xLua code generation: the obsolete GCOptimize generation flag, table packing, and
 * hotfix options.
 */
using System;

namespace XLua
{
    public enum GenFlag
    {
        No = 0,
        [Obsolete("use GCOptimizeAttribute instead")]
        GCOptimize = 1
    }

    [Flags]
    public enum OptimizeFlag
    {
        Default = 0,
        PackAsTable = 1
    }

    [Flags]
    public enum HotfixFlag
    {
        /// <summary>
        /// Stateless is 0, so it means no other hotfix bit is set rather than being a bit of its
        /// own.
        /// </summary>
        Stateless = 0,
        Stateful = 1,
        ValueTypeBoxing = 2,
        IgnoreProperty = 4,
        IgnoreNotPublic = 8,
        Inline = 16,
        IntKey = 32
    }
}
