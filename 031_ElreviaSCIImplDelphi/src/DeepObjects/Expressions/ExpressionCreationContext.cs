using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
    /// <summary>
    /// This class is filling the context for an Expression creation.
    /// An expression's context is defined by methods like BodyBlock
    /// </summary>
    class ExpressionCreationContext
    {
        /// <summary>
        /// The 'file' this expression is located in. E.g. SciVariable.ContainingFile
        /// </summary>
        private SciFile sciFile;
        /// <summary>
        /// The 'owner', e.g. a SciStatement, SciVariable...
        /// </summary>
        private SciObject owner;
        /// <summary>
        /// The source block of the enclosing statement or expression; null for variable, compound
        /// member and type owners.
        /// </summary>
        private SourceCodeBlock bodyBlock;
        /// <summary>
        /// The containing scope for this expression.
        /// </summary>
        private SciScope scope;
        /// <summary>
        /// Statement as owner
        /// </summary>
        /// <param name="outerStatement">A SciStatement</param>
        public ExpressionCreationContext(SciStatement outerStatement)
        {
            this.sciFile = outerStatement.ContainingFile;
            owner = outerStatement;
            // The statement must be a DelphiStatementBase; any other type gives null and a
            // NullReferenceException here.
            bodyBlock = (outerStatement as DelphiStatementBase).BodyBlock;
        }
        /// <summary>
        /// SciVariable as owner
        /// </summary>
        /// <param name="ownerVariable">The owner variable</param>
        public ExpressionCreationContext(SciVariable ownerVariable)
        {
            this.sciFile = ownerVariable.ContainingFile;
            owner = ownerVariable;
            bodyBlock = null;
        }
        /// <summary>
        /// SciCompoundMember as owner
        /// </summary>
        /// <param name="ownerCompound">The owner compound</param>
        public ExpressionCreationContext(SciCompoundMember ownerCompound)
        {
            this.sciFile = ownerCompound.ContainingFile;
            owner = ownerCompound;
            bodyBlock = null;
        }
        /// <summary>
        /// SciType as 'owner'.
        /// </summary>
        public ExpressionCreationContext(SciType type)
        {
            this.sciFile = type.ContainingFile;
            owner = type;
            bodyBlock = null;
        }
        /// <summary>
        /// SciExpression as owner
        /// </summary>
        /// <param name="parentExpression">The parent SciExpression.</param>
        public ExpressionCreationContext(SciExpression parentExpression)
        {
            this.sciFile = parentExpression.ContainingFile;
            owner = parentExpression;
            // The parent must be a DelphiExpressionBase, for the same reason as the statement
            // constructor.
            bodyBlock = (parentExpression as DelphiExpressionBase).BodyBlock;
        }
        /// <summary>
        /// Copies the fields, so the clone shares the file, owner, block and scope with the source.
        /// </summary>
        private ExpressionCreationContext(ExpressionCreationContext r)
        {
            sciFile = r.sciFile;
            owner = r.owner;
            bodyBlock = r.bodyBlock;
            scope = r.scope;
        }
        /// <summary>
        /// Performs a shallow copy of the creation context
        /// </summary>
        /// <returns>A new expression creation context with the same contents</returns>
        public ExpressionCreationContext Clone()
        {
            return new ExpressionCreationContext(this);
        }
        public SourceCodeBlock BodyBlock
        {
            get { return bodyBlock; }
        }
        public SciObject Owner
        {
            get { return owner; }
        }
        public SciExpression Parent
        {
            get { return owner is SciExpression ? (SciExpression)owner : null; }
        }
        /// <summary>
        /// An explicit scope wins; next comes the owner, used directly when it is a scope itself.
        /// </summary>
        public SciScope ContainingScope
        {
            get
            {
                if (scope != null) return scope;
                if (owner != null)
                {
                    if (owner is SciScope) return owner as SciScope;
                    else return owner.ContainingScope;
                }
                else if (Parent != null)
                {
                    if (Parent is SciScope) return Parent as SciScope;
                    if (Parent is SciStatement) return (Parent as SciStatement).ContainingScope;
                }
                return null;
            }
        }
        public SciFile ContainingFile
        {
            get { return sciFile; }
        }
    }
}
