/*
 * Reports a class whose references mostly point outside its own package, and names the packages it
 * would fit better in. The visit methods record through ILC the declarations referred to by each
 * access, variable type, return type and declared exception. analyzeClass gets that reference list
 * and tests the class's own package with isMisplaced. If that test passes, each collected package
 * that has sources and that isMisplaced does not flag against the same list becomes a candidate.
 * All candidates go into one message with a navigational sub-message for each package. packageSet
 * is reset at the start of analyzeClass and filled by each isMisplaced call.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;
using Elrevia.Together.InternalAPI.Util;
using System;
namespace com.elrevia.sapient.audit.plugin
{	public class MC : AuditRuleImpl
	{
		/// <summary>
		/// Distinct packages seen by isMisplaced for the class under analysis. The class's own
		/// package is included, which is why dispersion subtracts 1.
		/// </summary>
		private Hashset packageSet = null;
		private int minImports = 0;
		private double locality;
		private int maxDispersion;
		public MC() : base( (int)(
                AuditRuleTypes.AUDIT_CLASS_INTERFACE | 
                AuditRuleTypes.AUDIT_METHOD_BODY))
		{
		}
		/// <summary>
		/// Reads the thresholds once per configuration. minImports, default 6, is the fewest
		/// cross-package references a class needs before it can be reported.
		/// </summary>
		public override void setParameters( IParameterRegistry registry)
		{
			base.setParameters(registry);
			// locality is read from the "weight" key as a percentage, so 33 gives 0.33;
			// maxDispersion has its own key with a default of 3.
			minImports = (int) registry.getIntegerValue("minImports", 6);
			int lookup = (int) registry.getIntegerValue("weight", 33);
			locality = lookup / 100d;
			maxDispersion = (int) registry.getIntegerValue("maxDispersion", 3);
		}
		public override void visitAccessExpression( AptAccessExpression acc)
		{
			ILC.addImport(acc, acc.ReferencedDeclaration);
		}
		public override void visitVariable( AptVariable var)
		{
			AptType type = var.getType();
			ILC.addImport(var, type.ReferencedDeclaration);
		}
		public override void visitMethod( AptMethod method)
		{
			ILC.addImport(method, method.ReturnType.ReferencedDeclaration);
			AptClass[] exc = method.Exceptions;
			AptClass context = method.DeclaringClass;
			for (int i = 0; i < exc.Length; i++)
			{
				// Declared exceptions are recorded against the declaring class, not against the
				// method.
				ILC.addImport(context, exc[i]);
			}
		}
		public override void  analyzeClass( AptClass type)
		{
			packageSet = new Hashset();
			AptDeclaration[] refs = ILC.getImportCoupling(type);
			if (isMisplaced(refs, type.getPackage()))
			{
				// Collect all non-local packages imported into a new list.
				SafeArrayList misplaced = new SafeArrayList();
				System.Collections.IEnumerator iter = packageSet.GetEnumerator();
				try {
					while (iter.MoveNext()) {
						AptPackage package = (AptPackage)iter.Current;
						// A package is a candidate only if it has sources and the same reference
						// list would not count as misplaced from it.
						if (package.hasSources() && !isMisplaced(refs, package))
						{
							misplaced.add(package);
						}
					}
				} finally {
					System.IDisposable disp = iter as System.IDisposable;
					if (disp != null) disp.Dispose();
				}
				// Anything to warn about?
				if (misplaced.size() > 0)
				{
					string[] names = new string[misplaced.size()];
                    for (int j = 0; j < names.Length; j++)
                    {
                        AptPackage package = (AptPackage)misplaced.getItem(j);
                        names[j] = package.QualifiedName;
                    }
					IAuditMessage msg = message(type, "AuditMC.1", new object[]{type, names});
					if (msg != null)
					{
						// Add subsidiary navigational messages.
						for (int k = 0; k < names.Length; k++)
						{
							AptPackage package = (AptPackage) misplaced.getItem(k);
							message(msg, package, "AuditMC.2", new object[]{type, package});
						}
					}
				}
			}
		}
		/// <summary>
		/// Count is the number of references that point outside thisPackage. With the defaults: 10
		/// references, 8 of them outside, spread over 3 other packages, give locality 0.2 &lt;
		/// 0.33, Count 8 &gt;= 6 and dispersion 3 &lt;= 3, so the result is true. A fourth outside
		/// package makes dispersion 4 and the result false.
		/// </summary>
		private bool isMisplaced(AptDeclaration[] imports, AptPackage thisPackage)
		{
            int Count = 0;          // Packages referenced.
			packageSet.Add(thisPackage);
            for (int i = 0; i < imports.Length; i++)
            {
                AptPackage importPackage = imports[i].getPackage();
                if (importPackage == thisPackage)
                {
                    continue;
                }
                packageSet.Add(importPackage);
                Count++;
            }
			int totalImports = imports.Length;
			// With no references the locality is 0, but Count is then 0 as well, so the result
			// stays false whenever minImports is positive.
			double currentLocality = totalImports > 0 ? (totalImports - Count) / (totalImports + 0.0) : 0;
			int dispersion = packageSet.Count - 1;
			// Discard classes where most syntactical references' are within their own package.
            // Count is the number of references beyond the package boundary.
			return (currentLocality < locality) && (Count >= minImports) && !(dispersion > maxDispersion);
		}
	}
}
