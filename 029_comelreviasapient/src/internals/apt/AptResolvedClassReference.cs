/*
 * Wraps an already resolved class as a declaration reference; Declaration and ClassDeclaration
 * both return that class, and QualifiedName reads its name on each call.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
    public class AptResolvedClassReference : AptClassReference, AptDeclarationReference
    {
        public AptResolvedClassReference(AptClass cls)
        {
            this.cls = cls;
        }

        public AptClass ClassDeclaration=> this.cls;

        public AptDeclaration Declaration => this.cls;

        public string QualifiedName => this.cls.QualifiedName;

        private AptClass cls;
    }
}
