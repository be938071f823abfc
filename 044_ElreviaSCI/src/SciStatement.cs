using System.Collections;
namespace Elrevia.SCI
{
    /// <summary>
    /// Kind of SciStatement element.
    /// </summary>
    public enum SciStatementKind
    {
        /// <summary>
        /// NA is zero, so a statement whose kind was never set reads as NA rather than as a real
        /// kind.
        /// </summary>
        NA = 0,
        If = 1,
        For = 2,
        WhilePred = 3,
        WhilePost = 4,
        Repeat = 5,
        Switch = 6,
        Case = 7,
        Goto = 8,
        Break = 9,
        Continue = 10,
        Return = 11,
        Declaration = 12,
        Expression = 13,
        Compound = 14,
        Empty = 15,
        Label = 16,
        Try = 17,
        TryBlock = 18,
        CatchBlock = 19,
        FinallyBlock = 20,
        Throw = 21,
        Synchronized = 22,
        /// <summary>
        /// Default names the default branch of a switch, which is not the same as Case.
        /// </summary>
        Default = 23,
        ExpressionList = 24,
        Assert = 25,
        Fixed = 26,
        ForEach = 27,
        Checked = 28,
        Unchecked = 29,
        Unsafe = 30,
        Using = 31,
        With = 32,
        RaiseEvent = 33,
        AddHandler = 34,
        RemoveHandler = 35,
        DoLoop = 36,
        DoWhile = 37,
        DoUntil = 38,
        LoopWhile = 39,
        LoopUntil = 40,
        Error = 41,
        OnErrorGoto = 42,
        OnErrorResume = 43,
        Stop = 44,
        End = 45,
        Redim = 46,
        Erase = 47,
        Resume = 48,
        Lock = 49,
        YieldReturn = 50,
        YieldBreak = 51,
        SciLABELED_STATEMENT = Label,
        DEFAULT = Default, CASE = Case, RETURN = Return, IF = If, BREAK = Break,
        COMPOUND = Compound, skIf = If, skFor = For, skWhile = WhilePred, skDo = WhilePost, skSwitch = Switch, skCase = Case, skDefault = Default,
        skGoto = Goto, skBreak = Break, skContinue = Continue, skReturn = Return, skDeclaration = Declaration, skExpression = Expression,
        skExpressionList = ExpressionList, skCompound = Compound, skEmpty = Empty, skTry = Try, skThrow = Throw, skSync = Synchronized, skAssert = Assert,
        skFixed = Fixed, skForeach = ForEach, skChecked = Checked, skUnchecked = Unchecked, skUnsafe = Unsafe, skUsing = Using, skWith = With,
        skLock = Lock, skYieldReturn = YieldReturn, skYieldBreak = YieldBreak,
        skGotoCase = 52, skGotoDefault = 53, skInitializer = 54, skIteratorBreak = 55, skIteratorContinue = 56, skIteratorDo = 57, skIteratorFor = 58,
        skIteratorThrow = 59, skIteratorWhile = 60,
        EmptyStatement = Empty, Foreach = ForEach, Loop = WhilePred, StatementFlowBreak = Break, StatementFlowContinue = Continue,
        StatementFlowGoto = Goto, skBlock = Compound, skUnknown = NA,
        // Spellings of the sequence diagram generation (024); the last three are kinds no source model makes yet
        Block = Compound, While = WhilePred, PostTestedLoop = WhilePost, TryCatchBlock = TryBlock, Catch = CatchBlock,
        EnhancedFor = 100, PreTestedLoop = 101, UntilWhile = 102
    }

    /// <summary>
    /// Base of every statement; Kind tells which derived statement interface the object also
    /// implements.
    /// </summary>
    public interface SciStatement : SciObject
    {
        /// <summary>
        /// return kind of statement
        /// at this point kind of this object is polymorphic to respective SCI object from which statement derives.
        /// </summary>
        SciStatementKind Kind { get; }

        /// <summary>
        /// The code block holding the statement, as distinct from Owner, which is typed as any
        /// SciObject.
        /// </summary>
        SciCodeBlock ContainingBlock { get; }
        /// <summary>
        /// The object that owns the statement, which need not be a code block.
        /// </summary>
        SciObject Owner { get; }


        ///<S:TestingApiExcludeMethod/>
        /// <summary>
        /// Accept the Code Generation Provider.
        /// </summary>
        object Accept(SciStatementVisitor visitor);

        /// <summary>
        /// Visit expressions contained in the statement using the provided SciExpressionVisitor.
        /// </summary>
        void VisitExpressions(SciExpressionVisitor visitor);
        /// <summary>
        /// The same filtering overload as on SciScope, with expressionKind used as the key to
        /// choose which expressions are visited.
        /// </summary>
        void VisitExpressions(SciExpressionVisitor visitor, int expressionKind);

        /// <summary>
        /// Visit references contained in the statement using the provided SciReferenceVisitor.
        /// </summary>
        void VisitReferences(SciReferenceVisitor visitor);
        /// <summary>
        /// Visit references contained in the statement using the provided SciReferenceVisitor.
        /// Visit only references referring the provided element.
        /// </summary>
        void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement);

        // container for labels definitions.
        // since labels could be declared after usage, labels list needed
        // expression visitor king = expLabel is exposed for enumerating expressions specified in goto statement.
        IEnumerable getLabelsList();
    }

}
