/*
 * Internal delegates for native console messages, taking either a string or a string dictionary,
 * plus the gesture options.
 */
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    internal delegate void LunarConsoleNativeMessageCallback( string message );

    internal delegate void LunarConsoleNativeMessageHandler( IDictionary<string, string> data );

    public enum Gesture
    {
        None,
        SwipeDown,
    }
}
