using System;
using System.Collections;

namespace Elrevia.SCI.Impl.MSIL
{
	[Serializable]
	internal class ClsNamespaceLib : ClsElementLib, SciNamespace, SciQualified
	{
		public const string NAMESPACE_SEPARATOR = ".";
		
		/// <summary>
		/// Namespace's fully qualified name consists of the names of all namespace parents
		/// joined by 'NAMESPACE_SEPARATOR' and ending with the own name of the namespace.
		/// Namespace at root level has a fully qualified name equal to its name. 
		/// Namespace names are never omitted from qualified names. 
		/// Forinstance the unnamed default namespace has the name '' (empty). If the root is such a 
		/// namespace the fully qualified name of any namespace and of any class in the root namespace 
		/// is '' (empty).
		/// </summary>
		/// <param name="site"></param>
		/// <param name="qualifiedName"></param>
		internal ClsNamespaceLib(ClsObjectLibSite site, string qualifiedName):base(site)
		{
			myQualifiedName = qualifiedName;
		}
		
		public override string GetQualifiedName()
		{
			return myQualifiedName;
		}

		
		
		/// <summary>
		/// Gets the immediately enclosing namespace of this namespace
		/// The root namespace has no parent, which is signalled by returning null.
		/// </summary>
		
		SciNamespace SciNamespace.ParentNamespace()
		{
			string parentQN;
			int lastDot = myQualifiedName.LastIndexOf(NAMESPACE_SEPARATOR);
			if (-1 == lastDot)
				parentQN = "";
			else
				parentQN = myQualifiedName.Remove(lastDot, myQualifiedName.Length - lastDot );

			return Site.FindLibNamespace(parentQN);
		}

		/// <summary>
		/// Returns a collection of the classes contained immediately in this namespace.
		/// </summary>
		/// <returns>a collection of classes</returns>
		IEnumerable SciNamespace.Classes
		{
			// Filled lazily on the first read and cached afterwards. Names that FindLibClass
			// cannot resolve are skipped silently.
			get
			{
				if (null == myClasses)
				{
					myClasses = new ArrayList();
					IEnumerable classNames = Site.GetClassesNames(this);
					foreach (ClrQn className in classNames)
					{
						SciElement e = Site.FindLibClass(className);
						if (ClsLibImplState.Assert(null!=e))
						{
							myClasses.Add(e);
						}
					}
				}
				return myClasses;
			}
		}

		/// <summary>
		/// Returns a collection of namespaces contained immediately in this namespace.
		/// </summary>
		IEnumerable SciNamespace.Namespaces
		{
			// Only direct children are listed (NoRecursively), and the result is cached after the
			// first read. Unresolved names are dropped.
			get
			{
				if (null == myNamespaces)
				{
					myNamespaces = new ArrayList();
					SciNamespace subNameSpace;
					foreach(string subNspacename in Site.GetSubNamespacesNames(myQualifiedName, WalkKind.NoRecursively))
					{
						subNameSpace = Site.FindLibNamespace(subNspacename);
						if (ClsLibImplState.Assert(null != subNameSpace))
						{
							myNamespaces.Add(subNameSpace);
						}
					}
				}
				return myNamespaces;
			}
		}
		
		
		/// <summary>
		/// Last piece of the FullyQualifiedName. Name of namespace.
		/// </summary>
		public override string Name
		{
			get
			{
				if (0>= myQualifiedName.Length)
					return myQualifiedName;
				return myQualifiedName.Remove(0, myQualifiedName.LastIndexOf(NAMESPACE_SEPARATOR) + 1);
			}
			set
			{
				// Renaming is refused; the value is discarded.
				ClsLibImplState.IndicateState(ImplState.NotSupported, ImplAction.DoNothing);
			}
		}

		/// <summary>
		/// Returns the common kind of SciNamespace
		/// </summary>
		public override SciElementKind Kind
		{
			get
			{
				return SciElementKind.seNamespace;
			}
		}
		
		
		/// <summary>
		/// Returns a collection of objects contained immediately in this namespace.
		/// The objects include all classes and namespaces contained in this namespace.
		/// </summary>
		/// <returns>a collection of objects</returns>
		IEnumerable SciContainer.Objects
		{
			get {
				ArrayList results = new ArrayList();
				foreach (SciObject theClass in AsSciNamespace.Classes)
				{
					results.Add(theClass);
				}
				
				foreach (SciObject theNamespace in AsSciNamespace.Namespaces)
				{
					results.Add(theNamespace);
				}
				return results;
			}
		}
		
		
		private SciNamespace AsSciNamespace
		{
			get {
				return this;
			}
		}

		private SciContainer AsSciContainer
		{
			get {
				return this;
			}
		}
		
		public IEnumerable NamespaceDeclarations
		{
			get
			{
				throw new System.Exception("The method or operation is not implemented.");
			}
		}
		
		private string myQualifiedName;
		
		private ArrayList myClasses;
		private ArrayList myNamespaces;
	}
	
}
