/*
 * Walks a project depth first from its root namespace and hands every class to the subclass's
 * processClass. In each namespace its classes come first, each one before its nested classes, and
 * then its sub-namespaces.
 */
namespace com.elrevia.refactoring.plugins.searcher.inheritance
{
	using Elrevia.SCI;
	using SciGateAccess = com.elrevia.refactoring.gate.SciGateAccess;

	public abstract class AbstractClassSearcher
	{
	  protected internal abstract void processClass(SciClass cls);
	  public virtual void searchNamespace(SciNamespace pkg)
	  {
		searchClassEnumeration(pkg.Classes);
		searchNamespaceEnumeration(pkg.Namespaces);
	  }

	  public virtual void searchModel(SciProject projectToSearchIn)
	  {
		searchNamespace(SciGateAccess.Gate.getRootNamespace(projectToSearchIn));
	  }

	  public virtual void searchClass(SciClass cls)
	  {
		processClass(cls);

		searchClassEnumeration(cls.Classes);
	  }

	  protected internal virtual void searchNamespaceEnumeration(System.Collections.IEnumerable pe)
	  {
		// A null enumeration is skipped, so a namespace or class without children ends that
		// branch.
		if (pe != null)
		{
		  foreach (SciNamespace pkg in pe)
		  {
			searchNamespace(pkg);
		  }
		}
	  }

	  protected internal virtual void searchClassEnumeration(System.Collections.IEnumerable ce)
	  {
		if (ce != null)
		{
		  foreach (SciClass cls in ce)
		  {
			searchClass(cls);
		  }
		}
	  }
	}

}
