using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary> This rule detects classes with at least two descendants where every
	/// descendant declares only constant fields and only methods returning
	/// constants. The class is reported together with all its descendants.
	/// </summary>
	public class SDMC:AuditRuleImpl
	{
		public SDMC():base(AST_MODEL.DECL)
		{
		}
		
		public override void  visitClass(AptClass type)
		{
	        AptClass[] descendants = type.Descendants;
	        // With fewer than two descendants the class is not reported.
	        if (descendants.Length < 2)
	            return ;

	        int i = 0;
	        for (; i < descendants.Length; i++)
	        {
	            AptClass currentDescendant = descendants[i];

	            AptVariable[] attrs = currentDescendant.Fields;
	            int j = 0;
	            for (; j < attrs.Length; j++)
	            {
	                // Any non-constant field in any descendant ends the check without a report.
	                if (!attrs[j].Const)
	                {
	                    return ;
	                }
	            }

	            AptMethod[] methods = currentDescendant.Methods;
	            // A descendant without methods also ends the check, so every descendant needs at
	            // least one method.
	            if (methods.Length < 1)
	            {
	                return ;
	            }
	            j = 0;
	            for (; j < methods.Length; j++)
	            {
	                if (!isConstantMethod(methods[j]))
	                {
	                    return ;
	                }
	            }
	        }

	        // The class gets one message, each descendant a sub-message under it.
	        IAuditMessage msg = message(type, "AuditSDMC.1", new object[] { type });
	        for (i = 0; i < descendants.Length; i++)
	        {
	            message(msg, descendants[i], "AuditSDMC.2", new object[] { descendants[i] });
	        }
		}
		
		/// <summary> Checks whether a method returns a constant expression.
		/// </summary>
        //* @param method what to check
		private static bool  isConstantMethod(AptMethod method)
		{
			AptExpression retVal = Util.getReturnExpression(method);
			// A method without a single return expression does not count as constant.
			return retVal != null && retVal.Constant;
		}
	}
}
