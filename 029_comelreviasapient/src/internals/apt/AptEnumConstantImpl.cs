/*
 * A variable subclass for enum constants that adds no behaviour; every argument, including the
 * kind, passes straight to the variable constructor.
 */
using com.elrevia.sapient.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Variable implementation used for enum constants.
    */
    public class AptEnumConstantImpl : AptVariableImpl
    {
        public AptEnumConstantImpl(int kind, object ast, AptAttribute[] attributes, int modifiers, AptType type, AptExpression initValue, AptExpression initializer)
            : base(kind, ast, attributes, modifiers, type, initValue, initializer)
        {
        }
    }

}
