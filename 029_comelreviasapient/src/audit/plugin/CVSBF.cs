/*
 * Reports variables initialised with a constant of built-in type that are never written
 * afterwards. visitVariableAccessExpression marks a variable with a shared flag when it is written
 * outside its initializer. analyzeVariable then reports unmarked, non-readonly, non-final
 * candidates, and adds a modifier autofix when the declaration declares only that variable.
 */
using System;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class CVSBF:AuditRuleImpl
	{
		
		/// <summary>
		/// One flag instance is shared by all variables; only its presence is checked.
		/// </summary>
		private static readonly UpdatableVariable updatableFlag = new UpdatableVariable();
		
		public CVSBF():base(EXPRESSION_GRP | DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void  visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			if (!expr.LValue)
				return;
			AptDeclaration d = expr.ReferencedDeclaration;
			if (d == null)
				return ;
			
			AptVariable var = (AptVariable) d;
			AptExpression init = var.getInitializer();
			// The write that is the initializer itself does not count, and variables without an
			// initializer are never marked.
			if (expr.getParent() == init || init == null)
				return ;
			if (var.getAuditData(typeof (UpdatableVariable)) == null)
				var.setAuditData(updatableFlag);
		}

		internal class UpdatableVariable : AptAuditData
		{
		}
		
		public override void  analyzeVariable(AptVariable var)
		{
			AptExpression val = var.InitValue;
			// Fields must also pass Util.hasFullInfo; local variables do not need to.
			if (val == null || !val.Constant || !val.Type.BuitlinType || var.getAuditData(typeof (UpdatableVariable)) != null || var.ReadOnly || var.Final || (!var.LocalVariable && !Util.hasFullInfo(var)))
				return ;
			
			IAuditMessage msg = message(var, var.LocalVariable?"AuditCVSBF.1":"AuditCVSBF.2", new System.Object[]{var.Name});
			if (msg != null && var.SingleDeclaration)
				RefactoringAutofixFactory.changeModifiers(msg, getAutoFixName(msg), var, 0, 32);
		}
	}
}
