/*
 * Counts a class's accessors. For language codes 1, 16 and 32 it counts public, non-override
 * methods whose body has a getter or setter shape. For any other language it counts public
 * properties. isAccessorMethod is public and returns the instance field of the method's own class
 * that the body reads or writes, or null when the body does not fit.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    /// <summary>
    /// Number of Accessor Methods (getters and setters)
    /// </summary>
    public class NAM: ClassMetric
	{

        public override void measure(AptClass type, IMetricResult result)
		{
			int tp = type.Language;
			int cases = 0;
			if ((tp == 1)||(tp == 16)||(tp == 32))
			{
				AptMethod[] methods = type.Methods;
				for (int i = 0; i < methods.Length; i++)
				{
					if (testMethod(methods[i]))
					{
						cases++;
					}
				}
			}
			else
			{
				AptProperty[] props = type.Properties;
				for (int i = 0; i < props.Length; i++)
				{
					if (testProperty(props[i]))
					{
						cases++;
					}
				}
			}
			result.setValue(cases);
		}
		
		private static bool testProperty(AptProperty prop)
		{
			return prop.Public;
		}
		
		private static bool testMethod(AptMethod method)
		{
			return method.Public && !method.Override && isAccessorMethod(method) != null;
		}
		
		public static AptVariable isAccessorMethod(AptMethod method)
		{
			if (method == null)
				return null;
			AptCompoundStatement body = method.getBody();
			if (body == null)
				return null;
			AptStatement[] stms = body.Statements;
			AptExpression fieldAccess = null;
			// For language 16 a three-statement body fits when the third statement is a return and
			// the second is an assignment; its right operand is taken as the field, and the first
			// statement is not inspected.
			if (16 == method.Language && stms.Length == 3)
			{
				AptStatement endStm = stms[2];
				if (endStm.Kind != AptObject_Fields.RETURN_STATEMENT)
					return null;
				if (stms[1] is AptExpressionStatement)
				{
					AptExpression expr = ((AptExpressionStatement) stms[1]).Expression;
					if (expr is AptAssignmentExpression)
					{
						fieldAccess = ((AptAssignmentExpression) expr).RightOperand;
					}
				}
			}
			else if (stms.Length == 1)
			{
				// A single return of a field fits as a getter, and a single assignment fits as a
				// setter with the field on the left; bodies of any other length return null.
				AptStatement stm = stms[0];
				if (stm.Kind == AptObject_Fields.RETURN_STATEMENT)
				{
					fieldAccess = ((AptReturnStatement) stm).ReturnExpression;
				}
				else if (stm is AptExpressionStatement)
				{
					AptExpression expr = ((AptExpressionStatement) stm).Expression;
					if (expr is AptAssignmentExpression)
					{
						fieldAccess = ((AptAssignmentExpression) expr).LeftOperand;
					}
				}
			}
			else
				return null;
            // Only a bare field access fits: an access through an explicit reference such as
            // other.x returns null, as do static fields and fields declared in another class.
            if ((fieldAccess == null)||(fieldAccess.Kind != AptObject_Fields.FIELD_ACCESS_EXPRESSION))
				return null;
			if (((AptAccessExpression) fieldAccess).Reference != null)
				return null;
            AptVariable var = ((AptAccessExpression)fieldAccess).ReferencedVariable;
			if (var != null && (var.DeclaringClass == method.DeclaringClass))
			{
				if (!var.Static)
					return var;
			}
			return null;
		}
	}
}
