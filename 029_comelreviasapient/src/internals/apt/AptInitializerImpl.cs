/*
 * Presents the instance field initializers of a class as a synthetic method, so analyzers and
 * visitors can process them through their ordinary method paths. It reports itself as an
 * initializer with a void return type and an empty signature. It has no parameters, exceptions,
 * template, overrides or conditions. Its constructor wires the body and the owning class into the
 * parent chain. visit and analyze route to the method hooks, and visitChildren descends only into
 * the body.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptAnalyzer = com.elrevia.sapient.apt.AptAnalyzer;
using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptCompoundStatement = com.elrevia.sapient.apt.AptCompoundStatement;
using AptConstructorInvocationExpression = com.elrevia.sapient.apt.AptConstructorInvocationExpression;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptTemplate = com.elrevia.sapient.apt.AptTemplate;
using AptTemplateParameter = com.elrevia.sapient.apt.AptTemplateParameter;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
using IKnownMethod = com.elrevia.sapient.dataflow.IKnownMethod;
																								

namespace com.elrevia.sapient.internals.apt
{

	/**
	* Null - declaration, usde to provide information about instance initializations for
	* classes. 
	*
	* In C#, the instance initializations correspond to the Field initializers.
	*/
	public class AptInitializerImpl:AptDeclarationImpl, AptMethod
	{
		/// <summary>
		/// Both exception properties return this one shared empty array, so callers get the same
		/// instance each time and nothing is allocated.
		/// </summary>
		private static readonly AptClass[] EMPTY_EXCEPTIONS_SET = new AptClass[]{};
		public override AptClass[] Exceptions
		{
			get
			{
				return EMPTY_EXCEPTIONS_SET;
			}
			
		}
		public AptTemplate Template
		{
			get
			{
				return null;
			}
			
		}
		public AptClass[] DeclaredExceptions
		{
			get
			{
				return EMPTY_EXCEPTIONS_SET;
			}
			
		}
		public AptType ReturnType
		{
			get
			{
				return AptTypeImpl.Void;
			}
			
		}
		public System.String Signature
		{
			get
			{
				return "";
			}
			
		}
		public AptExpression[] Preconditions
		{
			get
			{
				return new AptExpression[0];
			}
			
		}
		public AptExpression[] Postconditions
		{
			get
			{
				return new AptExpression[0];
			}
			
		}
		public bool Constructor
		{
			get
			{
				return false;
			}
			
		}
		public bool Destructor
		{
			get
			{
				return false;
			}
			
		}
		public bool Operator
		{
			get
			{
				return false;
			}
			
		}
		public bool Getter
		{
			get
			{
				return false;
			}
			
		}
		public bool Setter
		{
			get
			{
				return false;
			}
			
		}
		public bool Delegate
		{
			get
			{
				return false;
			}
			
		}
		public bool Obscure
		{
			get
			{
				// Unlike the hard-coded false flags above, obscurity is read from the OBSCURE bit
				// in the declaration's mask.
				return (mask & OBSCURE) != 0;
			}
			
		}
		public AptMethod[] OverriddenClosure
		{
			get
			{
				return new AptMethod[0];
			}
			
		}
		public AptMethod[] OverridersClosure
		{
			get
			{
				return new AptMethod[0];
			}
			
		}
		public AptAttribute[] ReturnAttributes
		{
			get
			{
				return new AptAttribute[0];
			}
			
		}
		public AptConstructorInvocationExpression ConstructorInvocation
		{
			get
			{
				return null;
			}
			
		}
		/// <summary>
		/// Returns null rather than an empty array, unlike most array-valued members here, so
		/// callers must check for null; getAlwaysCalledMethods does the same.
		/// </summary>
		public AptExpression[] ConstructorInitialization
		{
			get
			{
				return null;
			}
			
		}
		public IKnownMethod KnownInfo
		{
			get
			{
				return null;
			}
			
		}
		private AptCompoundStatement body;
		
		/// <summary>
		/// The node is built under the method kind with no ast object, no attributes and zero
		/// modifiers. The body's parent is set to this node and this node's parent to the class, so
		/// a parent walk from the body reaches the class through the initializer.
		/// </summary>
		public AptInitializerImpl(AptClass cls, AptCompoundStatementImpl body):base(AptKinds.AptMethod, null, new AptAttribute[0], 0)
		{
			this.body = body;
			body.parent = this;
			parent = cls;
		}
		
		public AptVariable[] getParameters()
		{
			return new AptVariable[0];
		}
		
		public AptCompoundStatement getBody()
		{
			return body;
		}
		
		public bool isInitializer()
		{
			return true;
		}
		
		/// <summary>
		/// Declared with new, so it hides rather than overrides the base method; the answer true is
		/// seen only when the call goes through a reference typed as this class.
		/// </summary>
		public new bool hasSideEffect()
		{
			return true;
		}
		
		public AptMethod[] getOverridden()
		{
			return new AptMethod[0];
		}
		
		public AptMethod[] getOverriders()
		{
			return new AptMethod[0];
		}
		
		public AptMethod[] getAlwaysCalledMethods()
		{
			return null;
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitMethod(this);
		}
		
		public override void  analyze(AptAnalyzer analyzer)
		{
			analyzer.analyzeMethod(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitStatement(body);
		}
		
		public AptTemplateParameter[] getTemplateParameters()
		{
			return new AptTemplateParameter[0];
		}

		public AptTemplate getReferencedTemplate()
		{
			return null;
		}

        public AptMethod getDefinition()
        {
            return null;
        }
    }
}
