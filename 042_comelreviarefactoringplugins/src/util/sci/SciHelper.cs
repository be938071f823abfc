/*
 * Static helpers over the Sci model for refactoring plugins. They find the class named in a `new`
 * expression, build member signatures from parameter lists, look up classes in a project and its
 * dependencies, resolve directives, and collect root namespaces for projects and their dependants.
 * They also run two breadth-first searches over the descendants tree from the inheritance
 * searcher. `buildSignature` supplies the strings that `findExplicitImplementation` compares, and
 * that method backs `isIndirectlyImplemented`; `needsIndirectImplementation` backs
 * `doesIndirectlyImplement`. The class holds no state: `gatherDependencies` and `addProjectToSet`
 * share only the list their caller passes in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// Methods related to model manipulation that don't fit anywhere else.
	/// </summary>
	public	class	SciHelper
	{
		/// <summary>
		/// The private constructor prevents instances; every member is static.
		/// </summary>
		private		SciHelper()
		{
		}

		/// <summary>
		/// If the specified reference is used as the type in a new expression, return
		/// the class. Otherwise, return null.
		/// </summary>
		public static SciClass	getClassReferencedInNew( SciReference sciRef )
		{
			// The reference's parent must be a function call expression, and that call's parent
			// must be a new expression; any other shape, or a type that refers to a non-class,
			// gives null.
			if ( sciRef is SciExpression )
			{
				SciExpression	expression = ( (SciExpression)sciRef ).Parent;
				if ( expression is SciFunctionCallExpression )
				{
					expression = expression.Parent;
					if ( expression is SciNewExpression )
					{
						SciType		type = expression.Type;
						if ( type != null )
						{
							SciElement	element = type.ReferencedElement;
							if ( element is SciClass )
							{
								return (SciClass)element;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Build up the signature for a method based off the parameters and the given name.
		/// </summary>
		public static string	buildSignature( SciMember member, string newName )
		{
			// The signature starts with the given name, not the member's own, so callers can
			// supply a different or unqualified name. For example, with name Bar and parameters
			// int and ref string, it becomes "Bar(" + int's canonical text + ",ref@" + string's
			// canonical text + ")". Other member kinds yield the bare name.
			StringBuilder	buffer = new StringBuilder( newName );
			switch ( member.Kind )
			{
				case SciElementKind.SCI_CONSTRUCTOR:
				case SciElementKind.SCI_DELEGATE:
				case SciElementKind.SCI_METHOD:
				case SciElementKind.SCI_OPERATOR:
				{
					SciMethod	method = (SciMethod)member;
					SciParameterList	parameterList = method.ParameterList;
					// A missing parameter list still produces empty parentheses, e.g. "Bar()".
					String	paramsString = ( parameterList == null ) ? "" : getParametersSignature( parameterList.Parameters );
					buffer.Append( '(' ).Append( paramsString ).Append( ')' );
					break;
				}
				case SciElementKind.SCI_INDEXER:
				{
					SciMethod	method = (SciMethod)member;
					SciParameterList	parameterList = method.ParameterList;
					String	paramsString = ( parameterList == null ) ? "" : getParametersSignature( parameterList.Parameters );
					// Brackets keep an indexer's signature distinct from a method with the same
					// parameters.
					buffer.Append( '[' ).Append( paramsString ).Append( ']' );
					break;
				}
				default:
				{
					break;
				}
			}
			return	buffer.ToString();
		}

		/// <summary>
		/// Parameters are joined by commas with no spaces, each as its type's canonical text. The
		/// out@ and ref@ prefixes make by-reference and by-value parameters of the same type
		/// differ; if both flags are set, out@ comes first.
		/// </summary>
		private static string	getParametersSignature( IEnumerable paramas )
		{
			StringBuilder	paramsSignature = new StringBuilder();
			// The flag suppresses the comma before the first parameter, so an empty sequence gives
			// an empty string.
			bool			first = true;
			foreach ( SciParameter sciParam in paramas )
			{
				if ( !first )
				{
					paramsSignature.Append( ',' );
				}
				else
				{
					first = false;
				}
				if ( sciParam.SciProperties[ SciProperty.SCI_PROPERTY_OUT ] )
				{
					paramsSignature.Append( "out@" );
				}
				if ( sciParam.SciProperties[ SciProperty.SCI_PROPERTY_REF ] )
				{
					paramsSignature.Append( "ref@" );
				}
				paramsSignature.Append( sciParam.Type.GetCanonicalText() );
			}

			return	paramsSignature.ToString();
		}

		/// <summary>
		/// Find the class with the specified name in the specified project. Returns
		/// null if no such class is found.
		/// </summary>
		public static SciClass	findClassForProject( SciProject prj, string name )
		{
			// The project's own classes are searched first. Only on a miss are its direct
			// dependencies tried, in the order the model returns them, and the first hit wins.
			// Dependencies of dependencies are not searched.
			SciClass	clsH = prj.FindClass( name );
			if ( clsH != null )
			{
				return	clsH;
			}
			foreach ( SciProject prjX in SciModelAccess.Model.GetDependencies( prj ) )
			{
				clsH = prjX.FindClass( name );
				if ( clsH != null )
				{
					return	clsH;
				}
			}
			return	null;
		}

		/// <summary>
		/// Resolve the specified directive and return the associated scope.
		/// </summary>
		public static SciElement	resolveDirective( SciDirective dir )
		{
			string	name;
			// Only alias and using directives are resolved; any other kind returns null without
			// consulting a language helper.
			switch ( dir.Kind )
			{
				case SciDirectiveKind.SCI_ALIAS_DIRECTIVE:
				{
					name = ( (SciAliasDirective)dir ).NamespaceOrTypeName;
					break;
				}
				case SciDirectiveKind.SCI_USING_DIRECTIVE:
				{
					name = ( (SciUsingDirective)dir ).NamespaceName;
					break;
				}
				default:
				{
					return	null;
				}
			}

			// The name is resolved from the directive's containing scope, with the directive
			// itself passed as context.
			return	LanguageHelperAccess.getLanguageHelper( dir ).resolveReference( name, dir.ContainingScope, dir );
		}

		/// <summary>
		/// Resolve the specified class name as seen from the given scope.
		/// </summary>
		private static SciClass	resolveClass( string name, SciScope scope )
		{
			// projH is reassigned inside the loop, so the final FindKnownClass call uses the last
			// project enumerated, or the scope's own project if the loop never ran.
			SciProject	projH = scope.Project;
			SupportClass.SetSupport	set = new SupportClass.HashSetSupport();
			// This is a non-deep gather: the scope's project plus its direct dependants, keeping
			// only projects with a legal language.
			gatherDependencies( projH, set, false );

			// Each pass qualifies the name with the current class or namespace, moving outward.
			// For example, name B looked up from class N.A tries N.A.B, then, from namespace N,
			// tries N.B.
			while ( ( scope is SciNamespaceDeclaration ) || ( scope is SciClass ) )
			{
				String	pname = ( scope is SciClass ) ? ((SciClass)scope).QualifiedName : ((SciNamespaceDeclaration)scope).Namespace.QualifiedName;
				String	fullname = pname + "." + name;

				IEnumerator	enumer = set.GetEnumerator();
				while ( enumer.MoveNext() )
				{
					projH = (SciProject)enumer.Current;
					SciClass	clsH = projH.FindClass( fullname );
					if ( clsH != null )
					{
						return	clsH;
					}
					SciNamespace	spaceH = projH.FindNamespace( fullname );
					if ( spaceH != null )
					{
						// A namespace with that full name ends the search with null, since the
						// name then denotes a namespace rather than a class.
						return	null;
					}
				}
				scope = scope.ContainingScope;
			}
			// Only when the walk reaches file scope is the unqualified name tried through
			// FindKnownClass; any other scope kind gives null.
			if ( scope is SciFile )
			{
				return	projH.FindKnownClass( name );
			}

			return	null;
		}

		/// <summary>
		/// Returns the root namesapces for the projects on whose element we are currently
		/// working as well as for the projects they are registered with.
		/// </summary>
		public static ICollection< SciNamespace >	getProjectRootsToSearchIn( SciObject [] objectsToSearchFor, bool deep )
		{
			// One list is both the result and the visited set, so a project reached from several
			// objects appears once, in order of first discovery.
			List< SciProject >	projects = new List< SciProject >();
			for ( int i = 0; i < objectsToSearchFor.Length; ++i )
			{
				SciProject	project = objectsToSearchFor[ i ].Project;
				gatherDependencies( project, projects, deep );
			}

			return	getRootNamespaces( projects );
		}

		public static ICollection< SciNamespace >	getProjectRootsToSearchInModel( bool deep )
		{
			List< SciProject >	projects = new List< SciProject >();
			foreach ( SciProject project in SciModelAccess.Model.Projects() )
			{
				gatherDependencies( project, projects, deep );
			}

			return	getRootNamespaces( projects );
		}

		public static ICollection< SciNamespace >	getRootNamespaces( List< SciProject > projects )
		{
			List< SciNamespace >	rootNamespaces = new List< SciNamespace >();
			// The result holds one root namespace per project, in the same order as the project
			// list.
			com.elrevia.refactoring.gate.SciGate	gate = com.elrevia.refactoring.gate.SciGateAccess.Gate;
			foreach ( SciProject project in projects )
			{
				SciNamespace	rootNamespace = gate.getRootNamespace( project );
				rootNamespaces.Add( rootNamespace );
			}

			return	rootNamespaces;
		}

		/// <summary>
		/// Recursion continues only from projects newly added, so shared or cyclic dependants are
		/// visited once. A project rejected for its language is not added, and its dependants are
		/// not visited through it. With deep false, only direct dependants are added.
		/// </summary>
		private static void	gatherDependencies( SciProject project, System.Collections.IList set, bool deep )
		{
			if ( addProjectToSet( project, set ) )
			{
				IEnumerable		deps = SciModelAccess.Model.GetDependants( project );
				foreach ( SciProject depProject in deps )
				{
					if ( deep )
					{
						gatherDependencies( depProject, set, true );
					}
					else
					{
						addProjectToSet( depProject, set );
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when the project is newly added; duplicates and projects whose
		/// language is not legal give false.
		/// </summary>
		private static bool	addProjectToSet( SciProject project, System.Collections.IList set )
		{
			if ( !set.Contains( project ) && RefactoringUtils.isLanguageLegal( project.Language ) )
			{
				set.Add( project );
				return	true;
			}
			return	false;
		}

		/// <summary>
		/// A quick check used enabling and other checks. Not exhaustive.
		/// </summary>
		public static bool	doesIndirectlyImplement( SciMember member )
		{
			// VB.NET members are never reported.
			if ( member.Language.Equals( "vbnet" ) )
			{
				return	false;
			}
			// Final, static and abstract members return false without any search.
			if ( member.SciProperties[ SciProperty.SCI_PROPERTY_FINAL ] ||
					LanguageHelperAccess.getLanguageHelper( member ).isStatic( member ) ||
					LanguageHelperAccess.getLanguageHelper( member ).isAbstract( member ) )
			{
				return	false;
			}
			switch ( member.Kind )
			{
				case SciElementKind.SCI_PROPERTY:
				case SciElementKind.SCI_METHOD:
				case SciElementKind.SCI_OPERATOR:
				{
					SciClass	sciClass = member.ContainingClass;
					string	newSignature = member.Signature;

					com.elrevia.refactoring.service.inheritance.InheritanceSearcherManager mgr =
							com.elrevia.refactoring.service.inheritance.InheritanceSearcherManager.Instance;
					// A missing manager is logged and treated as a negative answer.
					if ( mgr == null )
					{
						com.elrevia.refactoring.api.Logger.getLogger().severe( "No inheritance searcher manager available!" );
						return	false;
					}
					com.elrevia.refactoring.service.inheritance.InheritanceSearcher	searcher;
					com.elrevia.refactoring.service.inheritance.InheritanceNode	rootNode;
					try
					{
						// The descendants tree is rooted at the member's containing class; a
						// search failure is logged and gives false.
						searcher = mgr.getDescendantsSearcher( new com.elrevia.refactoring.api.RefactoringInvocationContext(
								new SciObject [] { sciClass } ) );
						rootNode = searcher.getDescendantsTree( sciClass );
					}
					catch ( com.elrevia.refactoring.service.RefactoringException e )
					{
						com.elrevia.refactoring.api.Logger.getLogger().severe( e );
						return	false;
					}

					// The ArrayList works as a FIFO queue: inserts at the end and removals from
					// index 0 give a breadth-first walk. It stops at the first descendant that
					// needs an indirect implementation; otherwise the whole tree is visited.
					System.Collections.ArrayList	list = new System.Collections.ArrayList();
					foreach (com.elrevia.refactoring.service.inheritance.InheritanceNode n in rootNode.ChildNodes)
					{
						list.Insert( list.Count, n );
					}

					while ( list.Count != 0 )
					{
						Object	queued = list[ 0 ];
						list.RemoveAt( 0 );

						com.elrevia.refactoring.service.inheritance.InheritanceNode	node =
							(com.elrevia.refactoring.service.inheritance.InheritanceNode)queued;
						if ( needsIndirectImplementation( node, searcher, newSignature ) )
						{
							return	true;
						}

						foreach (com.elrevia.refactoring.service.inheritance.InheritanceNode n in node.ChildNodes)
						{
							list.Insert( list.Count, n );
						}
					}

					break;
				}
				default:
				{
					break;
				}
			}
			return	false;
		}

		/// <summary>
		/// A quick check used enabling and other checks. Not exhaustive.
		/// </summary>
		public static bool	isIndirectlyImplemented( SciMember member )
		{
			if ( member.Language.Equals( "vbnet" ) )
			{
				return	false;
			}
			// Only abstract members are checked.
			if ( !LanguageHelperAccess.getLanguageHelper( member ).isAbstract( member ) )
			{
				return	false;
			}
			switch ( member.Kind )
			{
				case SciElementKind.SCI_PROPERTY:
				case SciElementKind.SCI_METHOD:
				case SciElementKind.SCI_OPERATOR:
				{
					SciClass	sciClass = member.ContainingClass;
					// When the declaring type is an interface, an explicit implementation in a
					// descendant also counts as implementing the member.
					bool		newImplIsInterface = ( sciClass.Kind == SciElementKind.SCI_INTERFACE );
					string	newSignature = member.Signature;

					com.elrevia.refactoring.service.inheritance.InheritanceSearcherManager mgr =
							com.elrevia.refactoring.service.inheritance.InheritanceSearcherManager.Instance;
					if ( mgr == null )
					{
						com.elrevia.refactoring.api.Logger.getLogger().severe( "No inheritance searcher manager available!" );
						return	false;
					}
					com.elrevia.refactoring.service.inheritance.InheritanceSearcher	searcher;
					com.elrevia.refactoring.service.inheritance.InheritanceNode	rootNode;
					try
					{
						searcher = mgr.getDescendantsSearcher( new com.elrevia.refactoring.api.RefactoringInvocationContext(
								new SciObject [] { sciClass } ) );
						rootNode = searcher.getDescendantsTree( sciClass );
					}
					catch ( com.elrevia.refactoring.service.RefactoringException e )
					{
						com.elrevia.refactoring.api.Logger.getLogger().severe( e );
						return	false;
					}

					System.Collections.ArrayList	list = new System.Collections.ArrayList();
					foreach (com.elrevia.refactoring.service.inheritance.InheritanceNode n in rootNode.ChildNodes)
					{
						list.Insert( list.Count, n );
					}

					while ( list.Count != 0 )
					{
						Object	queued = list[ 0 ];
						list.RemoveAt( 0 );

						com.elrevia.refactoring.service.inheritance.InheritanceNode	node =
							(com.elrevia.refactoring.service.inheritance.InheritanceNode)queued;
						SciClass	childClass = node.SciClass;
						// A descendant that implements the member is not expanded, so its subtree
						// is skipped. One that lacks it is expanded if abstract; if it is
						// concrete, the result is true.
						if ( SciUtil.findMemberBySignature( childClass, newSignature ) == null )
						{
							if (	!newImplIsInterface ||
									( findExplicitImplementation( member, childClass ) == null ) )
							{
								if ( LanguageHelperAccess.getLanguageHelper( childClass ).isAbstract( childClass ) )
								{
									// Add children to list and continue.
									foreach (com.elrevia.refactoring.service.inheritance.InheritanceNode n in node.ChildNodes)
									{
										list.Insert( list.Count, n );
									}
								}
								else
								{
									return	true;
								}
							}
						}
					}

					break;
				}
				default:
				{
					break;
				}
			}
			return	false;
		}

		/// <summary>
		/// Explicit implementation names are qualified, for example N.IFoo.Bar. The name is split
		/// at the last dot into N.IFoo and Bar, and the signature is rebuilt from the short name
		/// and compared. The qualifier must also resolve, from cls, to the very class that declares
		/// member. Names without a dot are skipped.
		/// </summary>
		private static SciMember	findExplicitImplementation( SciMember member, SciClass cls )
		{
			foreach ( SciMember mbr in cls.Members )
			{
				if ( LanguageHelperAccess.getLanguageHelper( mbr ).isExplicitImplementation( mbr ) )
				{
					string	name = mbr.Name;
					int		i = name.LastIndexOf( '.' );
					if ( i >= 0 )
					{
						string	qualifiedClassName = name.Substring( 0, i );
						name = name.Substring( i + 1 );
						name = buildSignature( mbr, name );
						if ( name.Equals( member.Signature ) && ( resolveClass( qualifiedClassName, cls ) == member.ContainingClass ) )
						{
							return	mbr;
						}
					}
				}
			}
			return	null;
		}

		/// <summary>
		/// Returns whether the child extends/implements the interface without defining the method
		/// or it's a child of that class.
		/// </summary>
		private static bool	needsIndirectImplementation( com.elrevia.refactoring.service.inheritance.InheritanceNode node,
				com.elrevia.refactoring.service.inheritance.InheritanceSearcher searcher, string signature )
		{
			// Abstract classes, and classes that declare the signature themselves, return false.
			SciClass	childClass = node.SciClass;
			if ( LanguageHelperAccess.getLanguageHelper( childClass ).isAbstract( childClass ) ||
					( SciUtil.findMemberBySignature( childClass, signature ) != null ) )
			{
				return	false;
			}
			System.Collections.ArrayList	list = new System.Collections.ArrayList();
			SciInheritanceList		inheritList = childClass.ImplementsList;
			if ( inheritList != null )
			{
				foreach (SciInheritance inherit in inheritList.Inheritences)
				{
					list.Insert( list.Count, inherit.ReferencedElement );
				}
			}
			// This is a breadth-first walk upward: an interface continues through its extends
			// list, and a class through its implements list. It returns true as soon as any
			// reached type declares the signature. No visited set is kept, so a type reachable by
			// two paths is checked twice.
			while ( list.Count != 0 )
			{
				Object	queued = list[ 0 ];
				list.RemoveAt( 0 );
				SciClass	refClass = (SciClass)queued;
				if ( SciUtil.findMemberBySignature( refClass, signature ) != null )
				{
					return	true;
				}
				if ( refClass.Kind == SciElementKind.SCI_INTERFACE )
				{
					// Interface - use extends list.
					inheritList = refClass.ExtendsList;
				}
				else
				{
					// Class - use implements list.
					inheritList = refClass.ImplementsList;
				}
				if ( inheritList != null )
				{
					foreach (SciInheritance inherit in inheritList.Inheritences)
					{
						list.Insert( list.Count, inherit.ReferencedElement );
					}
				}
			}
			return	false;
		}
	}
}
