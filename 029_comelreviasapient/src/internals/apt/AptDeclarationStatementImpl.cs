/*
 * A statement node holding declarations in left-to-right order. addDeclarations can extend the
 * list after construction. visitChildren passes whatever array is current to the visitor.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeDeclarationStatement interface.
    */
    public class AptDeclarationStatementImpl : AptStatementImpl, AptDeclarationStatement
    {
        private AptDeclaration[] declarations;

        // returns a list of enclosed declarations from left to right
        public AptDeclaration[] Declarations
        {
            get
            {
                return declarations;
            }

        }

        /// <summary>
        /// When declarations already exist, a new array is built with the old ones first, for
        /// example 2 existing plus 1 extra gives 3 with the extra at index 2. When the list is null
        /// or empty, the extra array itself becomes the list without being copied.
        /// </summary>
        public void addDeclarations(AptDeclaration[] extraDecls)
        {
            if (declarations != null && declarations.Length > 0)
            {
                // A fresh array is allocated, so any array returned earlier by Declarations keeps
                // its old contents.
                AptDeclaration[] decls = new AptDeclaration[declarations.Length + extraDecls.Length];
                System.Array.Copy(declarations, 0, decls, 0, declarations.Length);
                System.Array.Copy(extraDecls, 0, decls, declarations.Length, extraDecls.Length);
                declarations = decls;
            }
            else
            {
                declarations = extraDecls;
            }
        }

        public AptDeclarationStatementImpl(object ast, AptDeclaration[] declarations)
            : base(20, ast)
        {
            this.declarations = declarations;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitDeclarationStatement(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            visitor.visitDeclarations(declarations);
        }
    }

}
