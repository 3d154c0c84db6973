/*
 * Filter delegates for actions, methods and types, plus the modes a persistent listener can use:
 * void, bool, int, float, string or object.
 */
using System;

namespace LunarConsolePluginInternal
{
    internal delegate bool CActionFilter(CAction action);

    public enum LunarPersistentListenerMode
    {
        Void,
        Bool,
        Int,
        Float,
        String,
        Object,
    }

    public delegate bool ListMethodsFilter(System.Reflection.MethodInfo method);

    public delegate bool ReflectionTypeFilter(Type type);
}
