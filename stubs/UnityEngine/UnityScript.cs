// Engine stand-in (not Unity): the two UnityScript runtime helpers that ship with the engine and
// that the scripts call.
using System;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        /// <summary>The whole part of a number, as UnityScript's parseInt gives it.</summary>
        public static int parseInt(float value) => (int)value;
    }

    public static class Extensions
    {
        public static int get_length(Array array) => array.Length;
    }
}
