/*
 * An enum declaration built on the class implementation, with its constants held as member fields.
 * The constant-list constructor chains with a null superclass and an empty base array, then hands
 * the constants to setMembers. Constants simply returns Fields.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeEnum interface.
    */
    public class AptEnumImpl : AptClassImpl, AptEnum
    {
        // enum class constants
        public AptVariable[] Constants
        {
            get
            {
                return Fields;
            }

        }

        public AptEnumImpl(object ast, AptAttribute[] attributes, int modifiers, AptVariable[] constants)
            : this(ast, attributes, modifiers, null, new AptClassReference[0])
        {
            setMembers(constants);
        }

        public AptEnumImpl(object ast, AptAttribute[] attributes, int modifiers, AptClassReference superclass, AptClassReference[] bases)
            : base(307, ast, attributes, modifiers, superclass, bases)
        {
        }
    }

}
