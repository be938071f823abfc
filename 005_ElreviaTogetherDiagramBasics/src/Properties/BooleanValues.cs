/*
 * String keys for true and false, visible only within this assembly.
 */
using System;

namespace Elrevia.Together.Diagram.Basics.Properties
{
    internal struct BooleanValues
    {
        public const String TRUE = "boolean.true";
        public const String FALSE = "boolean.false";
    }
}
