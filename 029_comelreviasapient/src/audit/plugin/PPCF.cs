/*
 * Reports public declarations placed after a non-public one, both among the members of each
 * package and among a class's inner classes. A declaration is reported once, as soon as any
 * non-public sibling is found that starts at a lower source offset.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class PPCF : AuditRuleImpl
	{
		public PPCF():base(DECLARATION_GRP){}

		public override void  visitCompilationUnit(AptCompilationUnit file)
		{
			checkNamespace(file);
		}

		public void  checkNamespace(AptPackage file)
		{
			AptDeclaration[] decl = file.getMembers();
			for (int i = 0; i < decl.Length; i++)
			{
				// Nested packages are checked recursively and never count as non-public siblings.
				if (decl[i] is AptPackage)
				{
					checkNamespace((AptPackage) decl[i]);
					continue ;
				}
				
				if (!decl[i].Public)
				{
					continue ;
				}
				for (int j = 0; j < decl.Length; j++)
				{
					if (decl[j] is AptPackage || decl[j].Public)
					{
						continue ;
					}
					// Only non-public declarations in the same package as decl[i] count.
					if (decl[i].getPackage() == decl[j].getPackage())
					{
						// Example: a private class at offset 10 and a public class at offset 50
						// report the public one.
						if (decl[j].Position.StartOffset < decl[i].Position.StartOffset)
						{
							message(decl[i], "AuditPPCF.1", decl[i]);
							break;
						}
					}
				}
			}
		}

		public override void  visitClass(AptClass x)
		{
			AptClass[] arr = x.InnerClasses;
			for (int i = 0; i < arr.Length; i++)
			{
				if (!arr[i].Public)
				{
					continue ;
				}
				for (int j = 0; j < arr.Length; j++)
				{
					if (arr[j].Public)
					{
						continue ;
					}
					if (arr[j].Position.StartOffset < arr[i].Position.StartOffset)
					{
						message(arr[i], "AuditPPCF.1", arr[i]);
						break;
					}
				}
			}
		}
	}
}
