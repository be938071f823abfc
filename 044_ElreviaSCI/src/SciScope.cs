using System;
using System.Collections;

namespace Elrevia.SCI
{

    /// <summary>
    /// A SciScope Object.
    /// Contains declarations and other statements.
    /// Provides scope for the elements contained in it.
    /// </summary>
    public interface SciScope : SciContainer, SciObject
    {
        /// <summary>
        /// Declared elements
        /// </summary>
        IEnumerable DeclaredElements { get; }

        /// <summary>
        /// A deleted scope may still be referenced, so test this before visiting or changing it.
        /// </summary>
        bool IsDeleted { get; }

        ///<S:TestingApiExcludeMethod/>
        /// <summary>
        /// Visit the references contained in the Scientific Code Browser structure with the passed
        /// visitor and execute the SciReferenceVisitor-derived 
        /// object. Use key to filter out the visited objects. 
        /// Use a UnknownKeyException on failure.
        /// <para>
        /// This API supports only the keys of the SciStatement Type. If the passed key is not
        /// of an SciStatement Type, a SciUnknownKeyException is thrown.
        /// </para>
        /// </summary>
        ///
        /// <param name="visitor">
        /// Expression Visitor.
        /// </param>
        void VisitReferences(SciReferenceVisitor visitor);

        /// <summary>
        /// Visit the references contained in the Sci structure with the passed visitor and
        /// execute the SciReferenceVisitor-derived object. Visit only references
        /// that reference the provided element. Use key to filter out
        /// the visited objects. Use a UnknownKeyException on failure.
        /// <para>
        /// This API supports only the keys of the SciStatement Type. If the passed key
        /// is not of an SciStatement Type, a SciUnknownKeyException is
        /// thrown.
        /// </para>
        /// </summary>
        ///
        /// <param name="vistior">
        /// Expression Visitor.
        /// </param>
        ///
        /// <param name="referencedElement">
        /// Key to filter the visited objects.
        /// </param>
        void VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement);

        /// <summary>
        /// Visit the expressions contained in the Sci structure with the passed visitor and
        /// execute the SciExpressionVisitor-derived object.
        /// </summary>
        ///
        /// <param name="visitor">
        /// Expression Visitor.
        /// </param>
        void VisitExpressions(SciExpressionVisitor visitor);
        /// <summary>
        /// Visit the expressions contained in the Sci structure with the passed visitor and
        /// execute the SciExpressionVisitor-derived object. Use key to filter out
        /// the visited objects. Use a UnknownKeyException on failure.
        /// </summary>
        ///
        /// <param name="visitor">
        /// Expression Visitor.
        /// </param>
        ///
        /// <param name="expressionKind">
        /// Key to filter the visited objects.
        /// </param>
        void VisitExpressions(SciExpressionVisitor visitor, int expressionKind);

        /// <summary>
        /// Visit the statements contained in the SciScientific Code Browser structure with the passed
        /// visitor and execute the SciStatementVisitor-derived object. Use key to filter out
        /// the visited objects. Use a UnknownKeyException on failure.
        /// <para>
        /// This API supports only the keys of the SciStatement Type. If the passed key is not
        /// of an SciStatement Type, a SciUnknownKeyException is thrown.
        /// </para>
        /// </summary>
        ///
        /// <param name="visitor">
        /// Statement Visitor.
        /// </param>
        void VisitStatements(SciStatementVisitor visitor);

        /// <summary>
        /// Visit the statements contained in the Sci structure with the passed visitor and
        /// execute the SciStatementVisitor-derived object. Use key to filter out the visited objects.
        /// Use a UnknownKeyException on failure.
        /// <para>
        /// This API supports only the keys of the SciStatement Type. If the passed key
        /// is not of an SciStatement Type, a SciUnknownKeyException is
        /// thrown.
        /// </para>
        /// </summary>
        ///
        /// <param name="visitor">
        /// Expression Visitor.
        /// </param>
        ///
        /// <param name="statementKind">
        /// Key to filter the visited objects.
        /// </param>

        void VisitStatements(SciStatementVisitor visitor, int statementKind);
    }

}
