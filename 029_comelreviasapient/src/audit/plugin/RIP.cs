/*
 * Reports references from a file into configured deprecated packages. setParameters resolves the
 * names in the 'deprecated packages' list to package objects. visitCompilationUnit sets
 * processFile, which turns off every check for a file inside a deprecated package, so it must run
 * before the other visits of that file. Imports, field types, method return types, accessed fields
 * and methods, created objects and class ancestors are each tested through processClass.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;

using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class RIP : AuditRuleImpl
	{
		private const int LIST_TYPE = 5;
		private const int PACKAGE_KIND = 300;

		private Hashset deprecatedPackages = new Hashset();
		private bool processFile;

		public RIP():base(EXPRESSION_GRP | DECLARATION_GRP){}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			IListParameter packageNames = (IListParameter) registry.getParameter("deprecated packages", LIST_TYPE);
			if (packageNames != null)
			{
				IParameter[] parameters = packageNames.getParameters(false);
				for (int i = 0; i < parameters.Length; i++)
				{
					if (parameters[i].Id.Equals("severity") || parameters[i].Id.Equals("enabled"))
					{
						// sapient parameters
						continue ;
					}
					// Names that do not resolve to a package are not added.
					AptPackage pkg = Model.findPackage(parameters[i].Id);
					if (pkg != null)
					{
						deprecatedPackages.Add(pkg);
					}
				}
			}
		}
		
		public override void  visitCompilationUnit(AptCompilationUnit file)
		{
			processFile = !deprecatedPackages.Contains(file.getPackage());
			if (!processFile)
				return ;

			AptImport[] imports = file.Imports;
			for (int i = 0; i < imports.Length; i++)
			{
				AptDeclaration imported = imports[i].ImportedDeclaration;
				if (imported == null)
					continue ;
				// A package import is reported with the import as argument; a class import goes
				// through processClass.
				if (imported.Kind == PACKAGE_KIND)
				{
					if (deprecatedPackages.Contains(imported))
					{
						message(imports[i], "AuditRIP.1", imports[i]);
					}
				}
				else if (imported is AptClass)
				{
					processClass(imports[i], (AptClass) imported);
				}
			}
		}
		
		public override void  visitVariable(AptVariable field)
		{
			if (processFile)
			{
				processType(field, field.getType());
			}
		}
		
		public override void  visitAccessExpression(AptAccessExpression expr)
		{
			if (!processFile)
			{
				return ;
			}
			AptDeclaration decl = expr.ReferencedDeclaration;
			if (decl != null && (decl is AptVariable || decl is AptMethod))
			{
				// For member access, the member's declaring class decides the result.
				processClass(expr, decl.DeclaringClass);
			}
		}
		
		public override void  visitMethod(AptMethod method)
		{
			if (processFile)
			{
				processType(method, method.ReturnType);
			}
		}

		public override void visitObjectCreationExpression(AptObjectCreationExpression expr)
		{
			if (processFile)
			{
				processClass(expr, expr.ObjectClass);
			}
		}
		
		public override void  visitClass(AptClass type)
		{
			if (processFile)
			{
				AptClass[] ancestors = type.getAncestors();
				for (int i = 0; i < ancestors.Length; i++)
				{
					processClass(type, ancestors[i]);
				}
			}
		}
		
		private void  processType(AptObject referrer, AptType type)
		{
			if (type != null)
				processClass(referrer, type.ReferencedClass);
		}
		
		private void  processClass(AptObject referrer, AptClass cls)
		{
			// Matching uses the package object the class belongs to.
			if (cls != null && deprecatedPackages.Contains(cls.getPackage()))
			{
				message(referrer, "AuditRIP.1");
			}
		}
	}
}
