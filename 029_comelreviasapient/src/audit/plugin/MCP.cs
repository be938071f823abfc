/*
 * Proposes narrowing the visibility of fields and methods that the configured access levels allow
 * but that only their own class uses. Each access expression marks the referenced declaration with
 * AnyAccess, and also the template it instantiates. ExternalAccess is added when the access
 * happens in a class other than the declaring one. analyzeVariable and analyzeMethod report
 * members that were accessed but never from outside, and leave members that were never accessed
 * alone. Methods in an override chain and main methods are skipped. C++ members declared outside a
 * class get a separate message with no automatic fix.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{	public class MCP : AuditRuleImpl
	{
		private class ExternalAccess : AptAuditData
		{
			public ExternalAccess() {}
		}
		private class AnyAccess : AptAuditData
		{
			public AnyAccess() {}
		}
		/// <summary>
		/// Shared markers; only their presence on a declaration is tested.
		/// </summary>
		private static readonly ExternalAccess externalAccessFlag = new ExternalAccess();
		private static readonly AnyAccess anyAccessFlag = new AnyAccess();
		private bool allowInternal;
		private bool allowPublic;
		private bool allowProtected;
		public MCP() : base( (int)(
                AuditRuleTypes.AUDIT_CLASS_INTERFACE | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		public override void  setParameters( IParameterRegistry registry)
		{
			// With the defaults only internal members are candidates; protected and public members
			// need their switch turned on.
			allowInternal = registry.getBooleanValue("Allow internal", true);
			allowProtected = registry.getBooleanValue("Allow protected", false);
			allowPublic = registry.getBooleanValue("Allow public", false);
		}
		private bool allowAccess( AptDeclaration decl)
		{
			// && binds tighter than ||, so a member qualifies when any enabled access level
			// matches it.
			return allowInternal && decl.Internal || allowProtected && decl.Protected || allowPublic && decl.Public;
		}
		public override void  visitAccessExpression( AptAccessExpression expr)
		{
			AptDeclaration decl = expr.ReferencedDeclaration;
			if (decl == null)
			{
				return ;
			}
			setDeclarationFlag(decl, expr);
			if (decl is AptTemplate)
			{
				setDeclarationFlag(((AptTemplate) decl).getReferencedTemplate(), expr);
			}
		}
		private static void  setDeclarationFlag( AptDeclaration decl, AptAccessExpression expr)
		{
			if (decl == null)
			{
				return ;
			}
			// Each marker is set once per declaration, and later accesses leave it in place.
			if (decl.getAuditData(typeof(AnyAccess)) == null)
			{
				decl.setAuditData(anyAccessFlag);
			}
			// Access from any class other than the declaring one counts as external, including a
			// derived class.
			if (decl.getAuditData(typeof(ExternalAccess)) == null && decl.DeclaringClass != expr.DeclaringClass)
			{
				decl.setAuditData(externalAccessFlag);
			}
		}
		public override void  analyzeVariable( AptVariable var)
		{
			if (!var.ObjectField || !allowAccess(var) || var.getAuditData(typeof(ExternalAccess)) != null || var.getAuditData(typeof(AnyAccess)) == null)
			{
				return ;
			}
			if (!(var.getParent() is AptClass) && var.Language == AptDeclaration_Fields.CPP_LANGUAGE)
			{
				message(var, "AuditMCP.4", new object[]{var});
			}
			else
			{
				autoFix(var, message(var, "AuditMCP.2", new object[]{var}));
			}
		}
		public override void  analyzeMethod( AptMethod method)
		{
			if (!allowAccess(method) || method.getOverridden().Length != 0 || method.getOverriders().Length != 0 || Util.isMainMethod(method) || method.getAuditData(typeof(ExternalAccess)) != null || method.getAuditData(typeof(AnyAccess)) == null)
			{
				return ;
			}
			if (!(method.getParent() is AptClass) && method.Language == AptDeclaration_Fields.CPP_LANGUAGE)
			{
				message(method, "AuditMCP.3", new object[]{method});
			}
			else
			{
				autoFix(method, message(method, "AuditMCP.1", new object[]{method}));
			}
		}
		private void  autoFix( AptDeclaration member, IAuditMessage m)
		{
			if (member is AptVariable)
			{
				AptVariable var = (AptVariable) member;
				// A field declared together with others in one declaration is still reported but
				// gets no automatic modifier change.
				if (!var.SingleDeclaration)
				{
					return ;
				}
				RefactoringAutofixFactory.changeModifiers(m, getAutoFixName(m), var, 5, 2);
			}
			else
			{
				RefactoringAutofixFactory.changeModifiers(m, getAutoFixName(m), member, 5, 2);
			}
		}
	}
}
