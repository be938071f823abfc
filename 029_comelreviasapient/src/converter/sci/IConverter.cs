using System;
using System.Collections;
using Elrevia.SCI;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.converter.sci
{

	/**
     *  This interface defines base functionality of the Converter.
	 */

	public interface IConverter
	{
		/// <summary>
		/// Resolves forward references only once the conversion is complete, so no AptObject it
		/// hands back should be read before that.
		/// </summary>
		ReferenceFactory ReferenceFactory
		{
            /**
             * ReferenceFactory allows converter to resolve forward references into real AptObject
             * after the conversion is complete
             */
			get;
		}

		/// <summary>
		/// Shared state the converter keeps for the whole run; every convert call reads the same
		/// instance.
		/// </summary>
		Context Context
		{
            /**
             * Provides access to a Context object, which hold various useful information for converter
             */
			get;
		}

		/**
		 *  Converts whole SCI model into APT model
		 */
		com.elrevia.sapient.apt.AptModel convertModel();

        /**
         * This method is to be used by reference factory only!
         * It searches for a class of fqn (fully-qualified name) - in source being being converted as well as in JDK
         * It is called after all classes have been converted and cross-references are resolved
         */
		Elrevia.SCI.SciClass findKnownClass(string fqn);

		/**
		 * Conversion of SciNamespaceelement to AptPackage
		 */
        com.elrevia.sapient.apt.AptPackage convertPackage(SciNamespace sciNamespace);

		/**
		 * Conversion of SciFile element to AptCompilationUnit
		 */
		com.elrevia.sapient.apt.AptCompilationUnit convertCompilationUnit(SciFile sciFile);

		/**
		 * Conversion from SciClassElement to AptClass
		 */
		com.elrevia.sapient.apt.AptClass convertClass(SciClass sciClass);

		/**
		 * Convert any declaration
		 */
		com.elrevia.sapient.apt.AptDeclaration convertDeclaration(SciObject sciObj);

		/**
		 * Convert any declaration of a given kind to APT
		 */
		com.elrevia.sapient.apt.AptDeclaration convertDeclaration(int kind, SciObject sciObj);

		/**
		 * Conversion of SciVariableElement to AptVariable
		 */
		AptVariable convertVariable(int kind, SciVariable sciVariable);

		/**
		 * Conversion of a C# property to AptProperty
		 */
		com.elrevia.sapient.apt.AptProperty convertProperty(SciCompoundMember sciProp);

		/**
		 * Conversion of SciEventElement to AptEvent
		 */
		com.elrevia.sapient.apt.AptEvent convertEvent(SciElement sciEvent);

		/**
		* Converts .NET template to APT template
		*/
		void convertTemplate(com.elrevia.sapient.apt.AptTemplate aptTemplate,Elrevia.SCI.SciTemplate template);
		/// <summary>
		/// The kind selects the template parameter form, and the constraints are passed already
		/// converted so the parameter can be built in one step.
		/// </summary>
		com.elrevia.sapient.apt.AptTemplateParameter convertTemplateParameter(int kind,Elrevia.SCI.SciTemplateNonSpecializedParameter parameter,com.elrevia.sapient.apt.AptTemplateParameterConstraint[] constraints);

		/**
		 * Converts a method body (always SciCodeBlock) into AptCompoundStatement
		 */
		com.elrevia.sapient.apt.AptCompoundStatement convertMethodBody(SciCodeBlock sciBlock);

		/**
		 * Convert any sci statement to apt
		 */
		com.elrevia.sapient.apt.AptStatement convertStatement(SciStatement sciStmt);

		/**
		 * Convert any sci expression to apt
		 */
		com.elrevia.sapient.apt.AptExpression convertExpression(SciExpression sciExpr);

		/**
		 *  Converts Sci operands (subexpresions of binary, unary, select expressions, etc) into array of AptExpressions
		 */
		com.elrevia.sapient.apt.AptExpression[] convertOperands(IEnumerator operands);

		/**
		 * Implicit casts may be not determined by analyzing SCI code
		 * Creates explicit cast & resolves all ambiguities due to type differences
		 *
		 */
		com.elrevia.sapient.apt.AptExpression implicitCast(com.elrevia.sapient.apt.AptType toType, com.elrevia.sapient.apt.AptExpression from);

		/**
		 * Constructor invocation requires processing of super(...) blocks in .NET - where the method is a constructor, it
		 * has a special super(...) block with apropriate params built in
		 */
		com.elrevia.sapient.apt.AptConstructorInvocationExpression convertConstructorInvocationExpression (SciFunctionCallExpression call);

		/**
		 * Convert SCI type -> APT type
		 */
		com.elrevia.sapient.internals.apt.AptTypeImpl convertType (SciType sciType, SciObject owner);

		/**
		 * Creates an ordinary APT type for the given SCI declaration
		 */
		com.elrevia.sapient.internals.apt.AptTypeImpl makeOrdinaryType(SciElement sciDecl, SciObject owner);

		/**
		 * Primitive types are not represented in .NET as classes. Here we create an ordinary .NET
		 * structure reference to real object and the corresponding NullableType if the type was a reference
		 * type
		 * @param type the type from a variable or field that has to be converted
		 * @param owner the object owning the variable containing the type given as parameter
		 * @retun the Nullable type or the Java equivalent for primitive types if applicable. Otherwise just returns
		 *          the type given as parameter
		 */
		com.elrevia.sapient.internals.apt.AptTypeImpl convertToNullable(com.elrevia.sapient.apt.AptType type, SciObject owner);
	    /**
         *  Sometimes, e.g. for properties of generic types SCI model is inconsistent regarding
         *  which declaration is real - e.g.(property's scope, rather than element)
         *  Use this method to find the right declaration
         */
        SciElement getTrueDeclaration(SciElement sciDecl);

        /// <summary>
        /// Maps an accessor back to the property or event member that owns it.
        /// </summary>
        SciMember getPropertyMember(SciAccessor acc);

		/// <summary>
		/// Error and info reporting for the converter; an overload takes an Exception so the cause
		/// is kept.
		/// </summary>
		void error(string msg);
		void error(Exception ex);

		void info(string msg);
		void debug(string msg);
        /// <summary>
        /// Renders the kind of an APT or SCI object as text for log messages.
        /// </summary>
        string kingToString(AptObject obj);
        string kingToString(SciObject obj);
        /// <summary>
        /// Text form of a SCI object for diagnostics.
        /// </summary>
        string sciObjectToString(SciObject obj);
    }
}
