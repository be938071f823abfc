/*
 * Builds, for each class, a record of the other classes its code refers to, then checks each
 * compilation unit's import list against that record. It also checks the imports against the
 * unit's own package, duplicate imports, a configured limit and the java.lang package. The visit
 * callbacks feed every referenced declaration into addImport, which stores the referenced class in
 * an ImportCoupling object attached to the referring class as audit data. analyzeCompilationUnit
 * later reads those records through getImportCoupling, so the visits must have run first; a class
 * with no record yields an empty list. setParameters must run before analysis, since it sets the
 * limit and the package that the checks compare against.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin
{
	
	using AptAccessExpression = com.elrevia.sapient.apt.AptAccessExpression;
	using AptArrayCreationExpression = com.elrevia.sapient.apt.AptArrayCreationExpression;
	using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
	using AptAuditData = com.elrevia.sapient.apt.AptAuditData;
	using AptCastExpression = com.elrevia.sapient.apt.AptCastExpression;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptImport = com.elrevia.sapient.apt.AptImport;
	using AptInstanceofExpression = com.elrevia.sapient.apt.AptInstanceofExpression;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AuditRuleImpl = com.elrevia.sapient.audit.impl.AuditRuleImpl;
	using IParameterRegistry = com.elrevia.sapient.core.IParameterRegistry;
	using IAuditMessage = com.elrevia.sapient.core.plugin.audit.IAuditMessage;

	public class ILC:com.elrevia.sapient.audit.impl.AuditRuleImpl
	{
        /// <summary>
        /// Read in setParameters with a default of 0; analyzeCompilationUnit runs checkRDI only
        /// when this is above 0, so 0 or a negative value turns that check off.
        /// </summary>
        private long maxQualifiedImports;
		/// <summary>
		/// Looked up once in setParameters and compared by reference in checkEIJLC.
		/// </summary>
		private com.elrevia.sapient.apt.AptPackage javaLangPackage;
		public ILC():base(EXPRESSION_GRP | DECLARATION_GRP)
		{
		}
		
		public override void  visitAccessExpression(com.elrevia.sapient.apt.AptAccessExpression acc)
		{
			addImport(acc, acc.ReferencedDeclaration);
		}
		
		public override void  visitCastExpression(com.elrevia.sapient.apt.AptCastExpression acc)
		{
			com.elrevia.sapient.apt.AptDeclaration decl = acc.Type.ReferencedDeclaration;
			if (decl != null)
			{
				addImport(acc, decl);
			}
		}
		
		public override void  visitArrayCreationExpression(com.elrevia.sapient.apt.AptArrayCreationExpression arr)
		{
			com.elrevia.sapient.apt.AptType t = arr.Type;
			// Only an array creation records anything here, and only the declaration its element
			// type refers to.
			if (t.Array)
			{
				t = t.ElementType;
				addImport(arr, t.ReferencedDeclaration);
			}
		}
		
		public override void  visitAttribute(com.elrevia.sapient.apt.AptAttribute att)
		{
			addImport(att, att.AttributeClass);
		}
		
		public override void  visitInstanceofExpression(com.elrevia.sapient.apt.AptInstanceofExpression expr)
		{
			addImport(expr, expr.CheckedType.ReferencedDeclaration);
		}

		private static readonly com.elrevia.sapient.apt.AptDeclaration[] EMPTY_IMPORT_LIST = new AptDeclaration[0];
		
		/// <summary>
		/// Lets other code read the classes recorded for cls: the stored set is turned into an
		/// array, and a class with no ImportCoupling gets the shared zero-length array.
		/// </summary>
		public static com.elrevia.sapient.apt.AptDeclaration[] getImportCoupling(com.elrevia.sapient.apt.AptClass cls)
		{
            ILC.ImportCoupling coupling = (ILC.ImportCoupling)cls.getAuditData(typeof(ILC.ImportCoupling));
			if (coupling != null)
			{
				return (AptDeclaration[]) coupling.imports.ToArray(typeof(AptDeclaration));
			}
			else
				return EMPTY_IMPORT_LIST;
		}
		
		/// <summary>
		/// Turns a referenced declaration into the class it belongs to: a class stands for itself,
		/// and any other declaration stands for its declaring class. The importer is the accessor's
		/// declaring class. For example, reading a field of class B inside a method of class A
		/// records B under A; a null declaration records nothing.
		/// </summary>
		public static void  addImport(com.elrevia.sapient.apt.AptObject accessor, com.elrevia.sapient.apt.AptDeclaration decl)
		{
			if (decl != null)
			{
				com.elrevia.sapient.apt.AptClass declaringClass = accessor.DeclaringClass;
				com.elrevia.sapient.apt.AptClass accessedClass = (decl is com.elrevia.sapient.apt.AptClass) ? ((com.elrevia.sapient.apt.AptClass) decl) : decl.DeclaringClass;
				addImport(declaringClass, accessedClass);
			}
		}
		
		public static void  addImport(com.elrevia.sapient.apt.AptClass declaringClass, com.elrevia.sapient.apt.AptClass accessedClass)
		{
			// Null classes and references of a class to itself are not recorded.
			if (accessedClass != null && declaringClass != null && accessedClass != declaringClass)
			{
				ILC.ImportCoupling coupling = (ILC.ImportCoupling)declaringClass.getAuditData(typeof(ILC.ImportCoupling));
				// One ImportCoupling per class is created on first need and attached with
				// setAuditData, then found again by its type on later calls.
				if (coupling == null)
				{
					coupling = new ILC.ImportCoupling();
					declaringClass.setAuditData(coupling);
				}
				coupling.imports.Add(accessedClass);
			}
		}
		
		public override void  visitClass(com.elrevia.sapient.apt.AptClass cls)
		{
			com.elrevia.sapient.apt.AptClass[] ancestors = cls.getAncestors();
			for (int i = 0; i < ancestors.Length; i++)
			{
				// Both arguments are AptClass, so the class-to-class overload is chosen and cls
				// itself, not its declaring class, is the importer of each ancestor.
				addImport(cls, ancestors[i]);
			}
		}
		
		public override void  visitVariable(com.elrevia.sapient.apt.AptVariable var)
		{
			com.elrevia.sapient.apt.AptType type = var.getType();
			// For arrays the element type is what counts; an array type with no element type falls
			// back to the declaration the array type itself refers to.
			if (type.Array && type.ElementType != null)
			{
				addImport(var, type.ElementType.ReferencedDeclaration);
			}
			else
			{
				addImport(var, type.ReferencedDeclaration);
			}
		}
		
		public override void  visitMethod(com.elrevia.sapient.apt.AptMethod method)
		{
			// The return type goes through the declaration overload, while each declared exception
			// class is recorded directly against the method's declaring class.
			addImport(method, method.ReturnType.ReferencedDeclaration);
			com.elrevia.sapient.apt.AptClass[] exceptions = method.Exceptions;
			com.elrevia.sapient.apt.AptClass declaringClass = method.DeclaringClass;
			for (int i = 0; i < exceptions.Length; i++)
			{
				addImport(declaringClass, exceptions[i]);
			}
		}
		
		public override void  setParameters(com.elrevia.sapient.core.IParameterRegistry registry)
		{
            maxQualifiedImports = registry.getIntegerValue("Max number of qualified imports", 0);
			javaLangPackage = Model.findPackage("java.lang");
		}
		
		public override void  analyzeCompilationUnit(com.elrevia.sapient.apt.AptCompilationUnit decl)
		{
			com.elrevia.sapient.apt.AptPackage thisPackage = decl.getPackage();
			com.elrevia.sapient.apt.AptImport[] imports = decl.Imports;
            // The checks run in a fixed order over the same import array and each reports on its
            // own, so one import can draw several messages.
            this.checkISFP(thisPackage, imports);
            this.checkDID(imports);
            this.checkIINU(decl);

            if (maxQualifiedImports > 0)
            {
                this.checkRDI(decl, imports);
            }
            this.checkEIJLC(imports);
		}
		
		/// <summary>
		/// Reports text as a message key at the import, with no message arguments.
		/// </summary>
		private void  uselessImport(System.String text, com.elrevia.sapient.apt.AptImport imp)
		{
			
			message(imp, text, null);
		}
		
		/// <summary>
		/// A package import of the unit's own package is reported under AuditILC.1, and a class
		/// import of a class in that package under AuditILC.2; both compare objects by reference.
		/// </summary>
		private void  checkISFP(com.elrevia.sapient.apt.AptPackage thisPackage, com.elrevia.sapient.apt.AptImport[] imports)
		{
			for (int i = 0; i < imports.Length; i++)
			{
				com.elrevia.sapient.apt.AptImport imp = imports[i];
				if (imp.ImportedDeclaration is com.elrevia.sapient.apt.AptPackage)
				{
					if ((object) imp.ImportedDeclaration == thisPackage)
					{
						uselessImport("AuditILC.1", imp);
					}
				}
				else if (imp.ImportedDeclaration is com.elrevia.sapient.apt.AptClass)
				{
					if ((object) imp.ImportedDeclaration.getPackage() == thisPackage)
					{
						uselessImport("AuditILC.2", imp);
					}
				}
			}
		}
		
		/// <summary>
		/// Compares each pair of imports once, with i before j, and when it reports, it reports the
		/// later one of the pair. Equal declarations are a plain duplicate. When one side is a
		/// class and the other is its package, as in p.* together with p.A, the pair is reported
		/// only if checkResolvedImport finds no other imported package holding a class of the same
		/// simple name.
		/// </summary>
		private void  checkDID(com.elrevia.sapient.apt.AptImport[] imports)
		{
			for (int i = 0; i < imports.Length - 1; i++)
			{
				for (int j = i + 1; j < imports.Length; j++)
				{
					com.elrevia.sapient.apt.AptDeclaration src = imports[i].ImportedDeclaration;
					com.elrevia.sapient.apt.AptDeclaration dest = imports[j].ImportedDeclaration;
					if (src != null && dest != null)
					{
						if (src == dest)
						{
							uselessImport("AuditILC.3", imports[j]);
						}
                        else
                        {
							if (((System.Object) src is com.elrevia.sapient.apt.AptClass) && ((System.Object) src.getPackage() == dest))
							{
								if (!checkResolvedImport(imports, (com.elrevia.sapient.apt.AptClass) ((System.Object) src)))
								{
									uselessImport("AuditILC.3", imports[j]);
                                }
							}
							if (((System.Object) dest is com.elrevia.sapient.apt.AptClass) && ((System.Object) dest.getPackage() == src))
							{
								if (!checkResolvedImport(imports, (com.elrevia.sapient.apt.AptClass) ((System.Object) dest)))
								{
									uselessImport("AuditILC.3", imports[j]);
                                }
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true when at least one imported package other than cls's own holds a class with
		/// cls's simple name. For example, with A in package p, an import of q.* where q also has a
		/// class A gives true. Each package counts at most once because of the break.
		/// </summary>
		private static bool checkResolvedImport(com.elrevia.sapient.apt.AptImport[] imports, com.elrevia.sapient.apt.AptClass cls)
		{
			int nbOfOccurences = 0;
			com.elrevia.sapient.apt.AptPackage pack = cls.getPackage();
			System.String name = cls.Name;
			// Every import is inspected.
			for (int i = 0; i < imports.Length; i++)
			{
				com.elrevia.sapient.apt.AptDeclaration decl = imports[i].ImportedDeclaration;
				if (decl is com.elrevia.sapient.apt.AptPackage && decl != pack)
				{
					com.elrevia.sapient.apt.AptClass[] classes = ((com.elrevia.sapient.apt.AptPackage) decl).Classes;
					for (int j = 0; j < classes.Length; j++)
					{
						if (name.Equals(classes[j].Name))
						{
							nbOfOccurences++;
							break;
						}
					}
				}
			}
            return (nbOfOccurences > 0);
		}
		
		/// <summary>
		/// Collects the coupling of cls and, through recursion, of all its inner classes into
		/// couplingSet. Java units add the coupled classes themselves, while other languages add
		/// the qualified names of the coupled classes' packages. A coupled class with no package
		/// adds nothing.
		/// </summary>
		private void  getCouplingSet(com.elrevia.sapient.apt.AptCompilationUnit decl, Hashset couplingSet, com.elrevia.sapient.apt.AptClass cls)
		{
			com.elrevia.sapient.apt.AptDeclaration[] candidates = ILC.getImportCoupling(cls);
            int i = 0;
            com.elrevia.sapient.apt.AptPackage pack;
			for (; i < candidates.Length; i++)
			{
				if (decl.Language == com.elrevia.sapient.apt.AptObject_Fields.JAVA_LANGUAGE)
				{
					couplingSet.Add(candidates[i]);
				}
				else
				{
					pack = candidates[i].getPackage();
					if (pack != null)
					{
						couplingSet.Add(candidates[i].getPackage().QualifiedName);
					}
				}
			}
			com.elrevia.sapient.apt.AptClass[] inners = cls.InnerClasses;
			for (int j = 0; j < inners.Length; j++)
			{
				this.getCouplingSet(decl, couplingSet, inners[j]);
			}
		}
		
		/// <summary>
		/// Reports under AuditILC.4 each import that nothing in the unit uses, judged against the
		/// set built by getCouplingSet over each class in decl.Classes and its inner classes.
		/// </summary>
		private void  checkIINU(com.elrevia.sapient.apt.AptCompilationUnit decl)
		{
			Hashset couplingSet = new Hashset();
			com.elrevia.sapient.apt.AptClass[] declareds = decl.Classes;
            int i = 0;
			for (; i < declareds.Length; i++)
			{
				this.getCouplingSet(decl, couplingSet, declareds[i]);
			}
			com.elrevia.sapient.apt.AptImport[] importeds = decl.Imports;
            i = 0;
			com.elrevia.sapient.apt.AptDeclaration val;
			for (; i < importeds.Length; i++)
			{
				val = importeds[i].ImportedDeclaration;
				
				if ((val is AptClass))
				{
					if (!couplingSet.Contains(val))
					{
						uselessImport("AuditILC.4", importeds[i]);
					}
				}
				else if ((val is AptPackage)) {
					// Package imports are checked only outside Java, where the set holds package
					// names; in Java units they are never reported here.
					if(decl.Language != com.elrevia.sapient.apt.AptObject_Fields.JAVA_LANGUAGE) {
						if (!couplingSet.Contains(val.QualifiedName))
						{
							uselessImport("AuditILC.4", importeds[i]);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Java only. Gathers the coupling of the classes in decl.Classes, without recursing into
		/// inner classes, then counts for each package import how many coupled classes lie in that
		/// package. The import is reported under AuditILC.5 when the count is between 1 and
		/// maxQualifiedImports. With a limit of 3, a unit using two classes of p through p.* is
		/// reported; zero or four classes are not.
		/// </summary>
		private void  checkRDI(com.elrevia.sapient.apt.AptCompilationUnit decl, com.elrevia.sapient.apt.AptImport[] imports)
		{
			if (decl.Language == com.elrevia.sapient.apt.AptObject_Fields.JAVA_LANGUAGE)
			{
				Hashset couplingSet = new Hashset();
				com.elrevia.sapient.apt.AptClass[] classes = decl.Classes;
                int i = 0;
                int nbOfImportedClasses;
                for(; i < classes.Length; i++) {
					com.elrevia.sapient.apt.AptDeclaration[] candidates = ILC.getImportCoupling(classes[i]);
					for (int j = 0; j < candidates.Length; j++)
					{
						couplingSet.Add(candidates[j]);
					}
				}
                
                i = 0;
				for (; i < imports.Length; i++)
				{
					nbOfImportedClasses = 0;
					if (imports[i].ImportedDeclaration is com.elrevia.sapient.apt.AptPackage)
					{
						com.elrevia.sapient.apt.AptPackage importedPackage = (com.elrevia.sapient.apt.AptPackage) imports[i].ImportedDeclaration;
						
						IEnumerator enumerator = couplingSet.GetEnumerator();
						while (enumerator.MoveNext())
						{
							// The cast holds because addImport only ever stores AptClass objects.
							com.elrevia.sapient.apt.AptClass cls = (com.elrevia.sapient.apt.AptClass) enumerator.Current;
							if (cls.getPackage() == importedPackage)
							{
								nbOfImportedClasses++;
							}
						}
						if(nbOfImportedClasses > 0 && nbOfImportedClasses <= maxQualifiedImports) {
							message(imports[i], "AuditILC.5", null);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reports a package import of the java.lang package itself under AuditILC.6, and a class
		/// import from it under AuditILC.7, both by reference comparison with javaLangPackage.
		/// </summary>
		private void  checkEIJLC(com.elrevia.sapient.apt.AptImport[] imports)
		{
			for (int i = 0; i < imports.Length; i++)
			{
				com.elrevia.sapient.apt.AptImport imp = imports[i];
				if (imp.ImportedDeclaration is com.elrevia.sapient.apt.AptPackage)
				{
					if ((object) imp.ImportedDeclaration == javaLangPackage)
					{
						uselessImport("AuditILC.6", imp);
					}
				}
				else if (imp.ImportedDeclaration is com.elrevia.sapient.apt.AptClass)
				{
					if ((object) imp.ImportedDeclaration.getPackage() == javaLangPackage)
					{
						uselessImport("AuditILC.7", imp);
					}
				}
			}
		}
		
		/// <summary>
		/// Audit data attached to a class by addImport; imports holds the AptClass objects that
		/// class was found to refer to.
		/// </summary>
		public class ImportCoupling:AptAuditData
		{
            public Hashset imports = new Hashset();
		}
	}
}
