/*
 * Declares a declaration reference that resolves to a method.
 */
using com.elrevia.sapient.util;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
    public  interface AptMethodReference : AptDeclarationReference
    {
        AptMethod Method { get; }
    }
}
