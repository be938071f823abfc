using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeCompilationUnit interface.
    */
    public class AptCompilationUnitImpl : AptPackageImpl, AptCompilationUnit
    {
        private AptImport[] imports;

        internal bool visitClasses;

        // imports of the compilation unit
        public AptImport[] Imports
        {
            get
            {
                return imports;
            }

        }

        // provides comments within compilation unit and its children
        // something like comments factory method
        public AptComment[] Comments
        {
            get
            {
                // The comments are obtained from SourceAccessor again on every read.
                return SourceAccessor.getAllComments(this);
            }

        }

        // returns a scope in which a compilation unit is defined
        public override AptObject getParent()
        {
            // The parent comes from SourceAccessor's scope lookup, not from a stored field.
            return SourceAccessor.getScope(this);
        }

        // public to allow client to create custom CUs
        public AptCompilationUnitImpl(object ast, AptAttribute[] attributes, AptImport[] imports, bool visitClasses)
            : base(1, ast, attributes, true)
        {
            this.imports = imports;
            this.visitClasses = visitClasses;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitCompilationUnit(this);
        }

        public override void analyze(AptAnalyzer analyzer)
        {
            analyzer.analyzeCompilationUnit(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            // Members are visited only when visitClasses is set; imports are visited in either
            // case.
            if (visitClasses)
            {
                base.visitChildren(visitor);
            }
            visitor.visit(imports);
        }
    }

}
