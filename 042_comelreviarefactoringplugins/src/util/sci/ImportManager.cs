using System;
using System.Collections.Generic;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// The namespaces a place in the source sees without qualification: its own namespace, and
	/// those its namespace declarations and file import (using directives, or Delphi uses
	/// clauses). Gives the shortest name a class can be written with there.
	/// </summary>
	public class ImportManager
	{
		private List<string> imports = new List<string>();
		private string ownNamespace;
		private bool ignoreCase;
		private SciClass collectedClass;

		/// <summary>
		/// Collects the imports seen at obj, a class or an object in a body.
		/// </summary>
		public virtual void collectImports(SciObject obj)
		{
			ignoreCase = SciLanguage.Delphi.Equals(obj.Language);
			if (ignoreCase)
				addImport("System");	// a Delphi unit uses the System unit without naming it
			SciClass cls = obj is SciClass ? (SciClass)obj : SciTools.getContainingClass(obj);
			collectedClass = cls;
			if (cls != null && cls.ContainingNamespace != null)
				ownNamespace = cls.ContainingNamespace.QualifiedName;
			SciScope scope = obj is SciScope ? (SciScope)obj : obj.ContainingScope;
			while (scope != null)
			{
				if (scope is SciNamespaceDeclaration)
				{
					SciNamespaceDeclaration decl = (SciNamespaceDeclaration)scope;
					if (ownNamespace == null && decl.Namespace != null)
						ownNamespace = decl.Namespace.QualifiedName;
					collect(decl.Objects);
				}
				else if (scope is SciFile)
				{
					collect(((SciFile)scope).Objects);
				}
				scope = scope.ContainingScope;
			}
		}

		private void collect(System.Collections.IEnumerable objects)
		{
			if (objects == null)
				return;
			foreach (SciObject obj in objects)
			{
				if (obj is SciUsingDirective)
					addImport(((SciUsingDirective)obj).NamespaceName);
				else if (obj is SciUsesDirective)
					addImport(((SciUsesDirective)obj).UnitName);
			}
		}

		public virtual void addImport(string namespaceName)
		{
			if (namespaceName != null && !isNamespaceImported(namespaceName))
				imports.Add(namespaceName);
		}

		public virtual bool isNamespaceImported(string namespaceName)
		{
			foreach (string imported in imports)
			{
				if (same(imported, namespaceName))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The class's name (with its outer classes) when its namespace is the own one or
		/// imported; null when it has to be written qualified.
		/// </summary>
		public virtual string getShortName(SciClass cls)
		{
			SciNamespace ns = cls.ContainingNamespace;
			if (ns == null)
				return null;
			string nsName = ns.QualifiedName;
			if (string.IsNullOrEmpty(nsName) || same(nsName, ownNamespace) || isNamespaceImported(nsName))
			{
				string name = cls.Name;
				for (SciClass outer = cls.ContainingClass; outer != null; outer = outer.ContainingClass)
					name = outer.Name + "." + name;
				return name;
			}
			return null;
		}

		/// <summary>
		/// Notes the namespaces of the classes member refers to (in its body too when
		/// withBody), which the class it moves to will need.
		/// </summary>
		public virtual void collectUsages(SciMember member, bool withBody)
		{
			SciReferenceVisitor visitor = delegate(SciReference refer)
			{
				SciElement element = refer.ReferencedElement;
				SciClass cls = element as SciClass ?? (element == null ? null : SciTools.getContainingClass(element));
				if (cls != null && cls.ContainingNamespace != null)
				{
					string name = cls.ContainingNamespace.QualifiedName;
					if (!string.IsNullOrEmpty(name) && !needed.Contains(name))
						needed.Add(name);
				}
			};
			if (member is SciScope && withBody)
				((SciScope)member).VisitReferences(visitor);
			else if (member is SciField && ((SciField)member).Type is SciReference)
				visitor(((SciField)member).Type);
		}

		/// <summary>
		/// Adds to the file of destination the imports of the namespaces collected by
		/// collectUsages that it lacks.
		/// </summary>
		/// <summary>
		/// The namespace of cls goes to the imports of the class collected, where it is missing.
		/// </summary>
		public virtual void addClassToImport(SciClass cls)
		{
			string name = cls.ContainingNamespace == null ? null : cls.ContainingNamespace.QualifiedName;
			if (string.IsNullOrEmpty(name) || needed.Contains(name))
				return;
			needed.Add(name);
			if (collectedClass != null)
				addImports(collectedClass);
		}

		public virtual void addImports(SciClass destination)
		{
			ImportManager present = new ImportManager();
			present.collectImports(destination);
			LanguageHelper helper = LanguageHelperAccess.getLanguageHelper(destination);
			SciScope scope = destination.ContainingScope;
			while (scope != null && !(scope is SciNamespaceDeclaration) && !(scope is SciFile))
				scope = scope.ContainingScope;
			if (scope == null)
				return;
			foreach (string name in needed)
			{
				if (present.same(name, present.ownNamespace) || present.isNamespaceImported(name))
					continue;
				int mode = helper.getDirectivePastingMode(name, destination.ContainingFile);
				SciDirective directive = mode == 0 ? null : helper.createUsingDirective(name, destination.Project, mode);
				if (directive != null)
					scope.Paste(directive, null, false);
			}
		}

		private List<string> needed = new List<string>();

		private bool same(string a, string b)
		{
			return string.Equals(a, b, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
		}
	}
}
