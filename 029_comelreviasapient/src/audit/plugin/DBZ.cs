/*
 * Reports divisions and remainders whose divisor is zero according to the dataflow domain. Across
 * the model, it also reports parameters that serve as a divisor in their method while some call
 * site passes zero for them. Visits record positions per method parameter in myGlobalData, and
 * analyzeModel pairs these up, reports each parameter that has both kinds of position, and then
 * clears the data.
 */
using System;
using System.Collections;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class DBZ:AuditRuleImpl
	{
		private int maxDeep;
		private MemberGlobalData myGlobalData = new MemberGlobalData();
		
		public DBZ():base(STATEMENT_GRP | EXPRESSION_GRP | DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			// The depth limit is fixed at 5; the registry is not read.
			maxDeep = 5;
		}
		
		public override void  visitAssignmentExpression(AptAssignmentExpression expr)
		{
			if (expr.Kind == AptObject_Fields.ASSIGNMENT_DIV_EXPRESSION || expr.Kind == AptObject_Fields.ASSIGNMENT_MOD_EXPRESSION)
			{
				checkRightOperand(expr);
			}
		}
		
		public override void  visitBinaryExpression(AptBinaryExpression expr)
		{
			if (expr.Kind == AptObject_Fields.DIV_EXPRESSION || expr.Kind == AptObject_Fields.INT_DIV_EXPRESSION || expr.Kind == AptObject_Fields.MOD_EXPRESSION)
			{
				checkRightOperand(expr);
			}
		}
		
		private void  checkRightOperand(AptBinaryExpression expr)
		{
			// Casts on the divisor are stripped, so the domain and variable of the uncast
			// expression are used.
			AptExpression rightOperand = expr.RightOperand.ExpressionBeforeCast;
			if (checkZero(rightOperand.Domain))
			{
				message(expr, "AuditDBZ.1", (System.Object) null);
			}
			else
			{
				// A divisor that is not known to be zero but is one of the enclosing method's
				// parameters is recorded under that parameter, so analyzeModel can match it
				// against zero arguments.
				AptVariable varInDiv = rightOperand.ReferencedVariable;
				AptMethod decMeth = expr.DeclaringMethod;
				AptVariable[] pars = decMeth.getParameters();
				for (int i = 0; i < pars.Length; i++)
				{
					AptVariable par = pars[i];
					if (par.Equals(varInDiv))
					{
						MethodGlobalData met = myGlobalData.createMethodData(decMeth);
						if (i < met.parameters.Length)
							getZeroAsDivisor(met.parameters[i]).Add(expr.Position);
					}
				}
			}
		}
		
		private static System.Boolean checkZero(AptValueDomain divisorDomain)
		{
			return divisorDomain != null && Util.isZero(divisorDomain);
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
			AptMethod calledMethod = call.Method;
			if (calledMethod == null)
				return ;
			
			AptExpression[] args = call.getArguments();
			AptMethod[] overriders = calledMethod.getOverriders();
			
			for (int a = 0; a < args.Length; a++)
			{
				AptValueDomain argDomain = args[a].Domain;
				// A zero argument is recorded under the same parameter index of the called method
				// and of every overrider, so it is matched against divisions in any of them.
				if (argDomain != null && checkZero(argDomain))
				{
					AptMethod met = calledMethod;
					int c = 0;
					// The loop handles calledMethod first, then overriders[0], overriders[1] and
					// so on; with two overriders it records into three methods.
					while (true)
					{
						MethodGlobalData methodData = myGlobalData.createMethodData(met);
						if (a < methodData.parameters.Length)
							getZeroPassedFrom(methodData.parameters[a]).Add(args[a].Position);
						
						if (c == overriders.GetLength(0))
							break;
						
						met = overriders[c++];
					}
				}
			}
		}
		
		public override void  analyzeModel(AptModel model)
		{
			// myGlobalData.methods is a linked list, walked through next.
			for (MethodGlobalData metData = myGlobalData.methods; metData != null; metData = metData.next)
			{
				AptVariable[] pars = metData.method.getParameters();
				for (int a = 0; a < metData.parameters.Length; a++)
				{
					MethodGlobalData.ParameterData par = metData.parameters[a];
					ArrayList mustBeNZ = getZeroAsDivisor(par);
					ArrayList mustBeNative = getZeroPassedFrom(par);
					// A parameter is reported only when it has at least one division and at least
					// one zero argument. The primary message goes on the parameter, with one
					// secondary message per division and one per call site.
					if (mustBeNZ.Count > 0 && mustBeNative.Count > 0)
					{
						IAuditMessage msg = message(pars[a], "AuditDBZ.2", new System.Object[]{pars[a]});
						for (int b = 0, c = mustBeNZ.Count; b < c; b++)
							message(msg, (AptPosition) mustBeNZ[b], "AuditDBZ.1", null);
						for (int b = 0, c = mustBeNative.Count; b < c; b++)
							message(msg, (AptPosition) mustBeNative[b], "AuditDBZ.3", null);
					}
				}
			}
			myGlobalData.clean();
		}
		
		private void  findIndirectDereferences(AptMethod method, MethodGlobalData.ParameterData pd, IAuditMessage msg, int deep)
		{
			if (deep > maxDeep)
				return ;
			pd.visited = true;
			ArrayList ptm = getZeroPassedTo(pd);
			for (int a = 0, c = ptm.Count; a < c; a++)
			{
				MethodGlobalData.PassedToMethod nextPTM = (MethodGlobalData.PassedToMethod) ptm[a];
				MethodGlobalData.ParameterData nextPD = nextPTM.called.parameters[nextPTM.pos];
				IAuditMessage nextMsg = msg;
				findIndirectDereferences(nextPTM.called.method, nextPD, nextMsg, deep + 1);
			}
			pd.visited = false;
		}
		
		private ArrayList getZeroPassedTo(MethodGlobalData.ParameterData pd)
		{
			return pd.GetList("ZeroPassedTo");
		}
		
		private ArrayList getZeroPassedFrom(MethodGlobalData.ParameterData pd)
		{
			return pd.GetList("ZeroPassedFrom");
		}
		
		private ArrayList getZeroAsDivisor(MethodGlobalData.ParameterData pd)
		{
			return pd.GetList("ZeroAsDivisor");
		}
	}
}
