using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    // Empty statement could also be a 'questionable' statement.
    // It simply indicates the presence of 'empty' statement.
    /*
    * This is the actual implementation of the AptParseTreeEmptyStatement interface.
    */
    public class AptEmptyStatementImpl : AptStatementImpl, AptEmptyStatement
    {
        /// <summary>
        /// Kind 18; the node has no children.
        /// </summary>
        public AptEmptyStatementImpl(object ast)
            : base(18, ast)
        {
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitEmptyStatement(this);
        }
    }

}
