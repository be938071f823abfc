/*
 * Represents a yield-break as a return statement with no expression, reusing the return node's
 * kind and visit method.
 */
namespace com.elrevia.sapient.internals.apt {
    using System;

    public class AptYieldBreakStatementImpl : AptReturnStatementImpl {

        public AptYieldBreakStatementImpl(System.Object ast) : base(ast, null) { }
    }
}
