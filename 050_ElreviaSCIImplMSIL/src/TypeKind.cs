/*
 * Classifies a reflected Type into the broad kinds returned by ClsObjectLibSite.ClassifyType.
 */
using System;

namespace Elrevia.SCI.Impl.MSIL
{
    public enum TypeKind
    {
        Unknown,
        Interface,
        Enum,
        Struct,
        Class,
        Delegate
    }
}
