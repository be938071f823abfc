using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeEvent interface.
    */
    public class AptEventImpl : AptVariableImpl, AptEvent
    {
        private AptMethod addMethod;
        private AptMethod removeMethod;

        // returns a method that is used to add event listeners
        public AptMethod AddMethod
        {
            get
            {
                return addMethod;
            }

        }

        // returns a method that is used to remove event listeners
        public AptMethod RemoveMethod
        {
            get
            {
                return removeMethod;
            }

        }

        /// <summary>
        /// Kind 308, which Event in AptVariableImpl tests for. The initializers are marked loaded
        /// and are both null.
        /// </summary>
        public AptEventImpl(object ast, AptAttribute[] attributes, int modifiers, AptType type, AptMethod addMethod, AptMethod removeMethod)
            : base(308, ast, attributes, modifiers, type, null, null)
        {
            this.addMethod = addMethod;
            this.removeMethod = removeMethod;
        }
    }

}
