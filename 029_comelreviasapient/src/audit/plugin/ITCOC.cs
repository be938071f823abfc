namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core;
	using com.elrevia.sapient.dataflow.values;
	using com.elrevia.sapient.internals.dataflow.values;
	
	/// <auditrule>
	///   <name>Type conversion outside of a class</name>
	///   <abbreviation>ITCOC</abbreviation>
	///   <group>Design</group>
	///   <appliesto>"instanceof" expressions and cast expressions</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	<code>instanceof</code> expression with the class of expression arguments(as known by apt), and the checked class matching on the class hierarchy.	
	///   <br/><br/>
	/// 	Cast expression with the class of the expression getting cast and the class that is being cast to matching on the same class hierarchy.
	///   </description>
	/// 	
	///   <parameter name="ErrorsOnly" type="Boolean" default="false">
	/// 	Setting this parameter to true disables the report of type conversions that may or may not
	/// 	fail, only type conversions that will definetly fail at runtime are reported.	
	///   </parameter>
	/// 	
	///   <tutorial id="AuditITCOC.tut"/>
	/// 	
	/// </auditrule>
	public class ITCOC : AuditRuleImpl
	{
		public ITCOC():base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		
		/// <summary>
		/// 	This method gets all audit rule parameters from their parameter registry and sets 
		/// 	them to appropriate fields in object.
		/// </summary>
		/// <param name="registry"> Parameter registry containing all audit rule parameters.</param>
		public override void  setParameters(IParameterRegistry registry)
		{
			errorsOnly = registry.getBooleanValue("ErrorsOnly", false);
		}
		
		private bool errorsOnly;
		
		/// <summary>
		/// 	Check whether exprType can be convertable to targetType
		/// 
		/// </summary>
		/// <returns> <code>true</code> iff such conversion is theoretically possible.</returns>
		private bool isConvertableTo(AptType exprType, AptType targetType)
		{
			// When the target derives from the expression type a downcast can succeed.
			if (targetType.isDerivedFrom(exprType))
			{
				return true;
			}
			else if (errorsOnly && !exprType.Array && !targetType.Array)
			{
				if (exprType.Pointer)
				{
					if (exprType.Language == AptType_Fields.LANGUAGE_JAVA)
					{
						if (!targetType.Pointer)
						{
							// A Java reference type may be its own element type; the check stops
							// that from recursing forever.
							if (exprType != exprType.ElementType)
							{
								return isConvertableTo(exprType.ElementType, targetType);
							}
						}
					}
					else if (exprType.Language == AptType_Fields.LANGUAGE_C_CPP)
					{
						if (targetType.Pointer)
						{
							return isConvertableTo(exprType.ElementType, targetType.ElementType);
						}
					}
				}
				if (exprType.BuitlinType && targetType.BuitlinType)
				{
					return exprType.Kind == targetType.Kind;
				}
				// Either referenced class may be null, which the class overload turns into false.
				return isConvertableTo(exprType.ReferencedClass, targetType.ReferencedClass);
			}
			return false;
		}
		
		/// <summary>
		/// 	Check whether exprClass can be convertable to targetClass
		/// 
		/// </summary>
		/// <returns> <code>true</code> iff such conversion is theoretically possible.</returns>
		private bool isConvertableTo(AptClass exprClass, AptClass targetClass)
		{
			if (exprClass == null || targetClass == null)
			{
				return false;
			}
			if (targetClass.isDerivedFrom(exprClass))
			{
				return true;
			}
			else
			{
				// A conversion is possible when some descendant of the target derives from the
				// expression type, for example through an interface implemented by a subclass.
				AptClass[] classes = targetClass.Descendants;
				for (int i = 0; i < classes.Length; i++)
				{
					if (isConvertableTo(exprClass, classes[i]))
					{
						return true;
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// 	Checks the cast expression in the code.
		/// 
		/// </summary>
		/// <param name="expr">Expression which is being checked by this audit rule.</param>
		public override void  visitCastExpression(AptCastExpression expr)
		{
			
			AptExpression expression = expr.Operand;
			if (expression == null)
			{
				return ;
			}
			
			AptType exprType = expression.RuntimeType;
			AptType targetType = expr.Type;
			if (!expr.ImplicitCast && isOkTypes(exprType, targetType))
			{
				
				if (!expression.Type.isAssignableTo(targetType))
				{
					if (exprType.Language == AptType_Fields.LANGUAGE_C_CPP && targetType.Pointer)
					{
						AptValueDomain domain = ((AptExpression) expression).Domain;
						// A constant integral zero cast to a pointer in C or C++ is a null pointer
						// and is never reported.
						if (domain.Constant && domain.Integral && ((IntegralDomain) domain).LowValue == 0)
						{
							return ;
						}
					}
					if (!(isConvertableTo(exprType, targetType)))
					{
						message(expr, "AuditITCOC.2", new object[]{exprType, targetType});
					}
					else if (expression is AptMethodCallExpression)
					{
						AptMethodCallExpression call = (AptMethodCallExpression) expression;
						AptMethod method = call.Method;
						// For a clone call with one argument, the argument's runtime type is
						// checked too, since the call's result type may hide the real type.
						if (method != null && "clone".Equals(method.Name))
						{
							AptExpression[] args = call.getArguments();
							if (args.Length == 1)
							{
								exprType = args[0].RuntimeType;
								if (exprType.Kind != AptType_Fields.NULL && !isConvertableTo(exprType, targetType) && !exprType.isAssignableTo(targetType))
								{
									message(expr, "AuditITCOC.2", new object[]{exprType, targetType});
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 	Checks the instanceof expression in the code.
		/// 
		/// </summary>
		/// <param name="expr">Expression which is being checked by this audit rule.</param>
		public override void  visitInstanceofExpression(AptInstanceofExpression expr)
		{
			AptType exprType = expr.Expression.RuntimeType;
			AptType checkedType = expr.CheckedType;
			if (isOkTypes(exprType, checkedType))
			{
				// An instanceof that is always true is reported; its Kind test keeps a plain type
				// check only when the static type does not already derive from the checked type.
				if (exprType.isAssignableTo(checkedType)
							&& !(expr.Kind == AptExpression_Fields.INSTANCEOF && !expr.Expression.Type.isDerivedFrom(checkedType)))
				{
					message(expr, "AuditITCOC.1", new object[]{exprType, checkedType});
				}
				else if (!isConvertableTo(exprType, checkedType))
				{
					message(expr, "AuditITCOC.2", new object[]{exprType, checkedType});
				}
			}
		}
		
		private static bool applicableType(AptType type)
		{
			return type.Kind == AptType_Fields.CLASS || type.Kind == AptType_Fields.INTERFACE || type.Kind == AptType_Fields.ENUM;
		}
		
		private static bool isOkTypes(AptType exprType, AptType targetType)
		{
			// Only class, interface and enum targets are checked; strings and a known null
			// expression are skipped.
			return targetType != null && exprType != null && !targetType.IsString && applicableType(targetType) && !(exprType.Kind == AptType_Fields.NULL);
		}
	}
}
