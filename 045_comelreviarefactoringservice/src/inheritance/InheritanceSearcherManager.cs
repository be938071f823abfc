using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.api;

namespace com.elrevia.refactoring.service.inheritance
{
	/// <summary>
	/// Gives the inheritance searcher for the class an invocation context points at: the
	/// selected class, the class of a selected member, or the class at the editor position.
	/// </summary>
	public class InheritanceSearcherManager
	{
		private static InheritanceSearcherManager instance = new InheritanceSearcherManager();

		public static InheritanceSearcherManager Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Throws RefactoringException when the context holds no class.
		/// </summary>
		public InheritanceSearcher getDescendantsSearcher( RefactoringInvocationContext context )
		{
			SciClass cls = null;
			SciObject[] objects = context.SciObjects;
			if ( objects != null && objects.Length > 0 )
			{
				cls = getClass( objects[0] );
			}
			else if ( context.File != null )
			{
				cls = getClass( context.File.ObjectAtPosition( SciObjectAtPositionLevel.Class, context.SelectionStart ) );
			}
			if ( cls == null )
			{
				throw new RefactoringException( I18n.getInstance().loadString( "hierarchy.err.noclass" ) );
			}
			return new Searcher( cls );
		}

		private static SciClass getClass( SciObject obj )
		{
			if ( obj is SciClass )
				return (SciClass)obj;
			if ( obj is SciMember )
				return ((SciMember)obj).ContainingClass;
			if ( obj is SciClassPart )
				return ((SciClassPart)obj).CorrespondingClass;
			return null;
		}

		/// <summary>
		/// Descendants are looked for in the project of the class and in every project that
		/// depends on it, directly or not. A class met again on its own branch is not followed,
		/// so circular inheritance ends.
		/// </summary>
		private class Searcher : InheritanceSearcher
		{
			private SciClass targetClass;
			private ArrayList roots = new ArrayList();

			internal Searcher( SciClass targetClass )
			{
				this.targetClass = targetClass;
			}

			public SciClass TargetClass
			{
				get
				{
					return targetClass;
				}
			}

			public ICollection Roots
			{
				get
				{
					return roots;
				}
			}

			public InheritanceNode getDescendantsTree( SciClass cls )
			{
				Hashtable descendants = new Hashtable();
				foreach ( SciProject project in getProjects( cls.Project ) )
				{
					collectNamespace( project.RootNamespace, descendants );
				}
				return setRoot( new Node( cls, descendants, new ArrayList() ) );
			}

			public InheritanceNode getAncestorsTree( SciClass cls )
			{
				return setRoot( new Node( cls, null, new ArrayList() ) );
			}

			private InheritanceNode setRoot( InheritanceNode root )
			{
				roots.Clear();
				roots.Add( root );
				return root;
			}

			private static ArrayList getProjects( SciProject project )
			{
				ArrayList projects = new ArrayList();
				projects.Add( project );
				if ( SciModelAccess.Model != null )
				{
					for ( int i = 0; i < projects.Count; i++ )
					{
						foreach ( SciProject dependant in SciModelAccess.Model.GetDependants( (SciProject)projects[i] ) )
						{
							if ( !projects.Contains( dependant ) )
								projects.Add( dependant );
						}
					}
				}
				return projects;
			}

			private static void collectNamespace( SciNamespace ns, Hashtable descendants )
			{
				if ( ns == null )
					return;
				collectClasses( ns.Classes, descendants );
				if ( ns.Namespaces != null )
				{
					foreach ( SciNamespace child in ns.Namespaces )
						collectNamespace( child, descendants );
				}
			}

			/// <summary>
			/// Files every class, nested ones too, under each class it inherits from.
			/// </summary>
			private static void collectClasses( IEnumerable classes, Hashtable descendants )
			{
				if ( classes == null )
					return;
				foreach ( SciClass cls in classes )
				{
					foreach ( SciClass parent in getParents( cls ) )
					{
						ArrayList list = (ArrayList)descendants[parent];
						if ( list == null )
						{
							list = new ArrayList();
							descendants[parent] = list;
						}
						if ( !list.Contains( cls ) )
							list.Add( cls );
					}
					collectClasses( cls.Classes, descendants );
				}
			}

			private static ArrayList getParents( SciClass cls )
			{
				ArrayList parents = new ArrayList();
				if ( cls.Inheritances != null )
				{
					foreach ( SciInheritance inh in cls.Inheritances )
					{
						SciClass parent = inh.ReferencedElement as SciClass;
						if ( parent != null && !parents.Contains( parent ) )
							parents.Add( parent );
					}
				}
				return parents;
			}

			/// <summary>
			/// With a descendants table the children are the descendants of the class, without
			/// one its ancestors. path holds the classes from the root down to this one.
			/// </summary>
			private class Node : InheritanceNode
			{
				private SciClass cls;
				private ArrayList children = new ArrayList();

				internal Node( SciClass cls, Hashtable descendants, ArrayList path )
				{
					this.cls = cls;
					path.Add( cls );
					IEnumerable next = descendants != null ? (IEnumerable)descendants[cls] : getParents( cls );
					if ( next != null )
					{
						foreach ( SciClass child in next )
						{
							if ( !path.Contains( child ) )
								children.Add( new Node( child, descendants, path ) );
						}
					}
					path.RemoveAt( path.Count - 1 );
				}

				public SciClass SciClass
				{
					get
					{
						return cls;
					}
				}

				public ICollection ChildNodes
				{
					get
					{
						return children;
					}
				}
			}
		}
	}
}
