using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.service.sfu
{
	/// <summary>
	/// What a search for usages looks for and where: the target elements, each with the file it
	/// was chosen in, the current project, the scope and the result options. All options start
	/// off and the scope starts at PROJECT, enabled.
	/// </summary>
	public class SfuParameters
	{
		/// <summary>
		/// Where to search: the file of the target, its project, or the whole solution.
		/// </summary>
		public class Scope
		{
			public static readonly Scope CURRENT_FILE = new Scope( "CURRENT_FILE" );
			public static readonly Scope PROJECT = new Scope( "PROJECT" );
			public static readonly Scope SOLUTION = new Scope( "SOLUTION" );

			private string name;

			private Scope( string name )
			{
				this.name = name;
			}

			public override string ToString()
			{
				return name;
			}
		}

		private ArrayList elements = new ArrayList();
		private Hashtable contextFiles = new Hashtable();
		private SciFile contextFile;
		private SciProject currentProject;
		private Scope scope = Scope.PROJECT;
		private bool scopeEnabled = true;

		private bool optionUsages;
		private bool optionMembers;
		private bool optionDerived;
		private bool optionImplementing;
		private bool optionOverriding;
		private bool optionImports;
		private bool optionSkipSelf;
		private bool optionFullInheritance;

		/// <summary>
		/// Adds a target found in contextFile of project. The file and project of the latest
		/// call become the current ones.
		/// </summary>
		public void addElement( SciElement element, SciFile contextFile, SciProject project, SciModel model )
		{
			elements.Add( element );
			contextFiles[element] = contextFile;
			this.contextFile = contextFile;
			currentProject = project;
		}

		public IEnumerable Elements
		{
			get
			{
				return elements;
			}
		}

		/// <summary>
		/// The file the element was chosen in; null for an element that was not added.
		/// </summary>
		public SciFile getContextFile( SciElement element )
		{
			return (SciFile)contextFiles[element];
		}

		public SciFile getContextFile()
		{
			return contextFile;
		}

		public SciProject getCurrentProject()
		{
			return currentProject;
		}

		public Scope getScope()
		{
			return scope;
		}

		public void setScope( Scope scope )
		{
			this.scope = scope;
		}

		public bool ScopeEnabled
		{
			get
			{
				return scopeEnabled;
			}
			set
			{
				scopeEnabled = value;
			}
		}

		public bool getOptionUsages() { return optionUsages; }
		public void setOptionUsages( bool value ) { optionUsages = value; }
		public bool getOptionMembers() { return optionMembers; }
		public void setOptionMembers( bool value ) { optionMembers = value; }
		public bool getOptionDerived() { return optionDerived; }
		public void setOptionDerived( bool value ) { optionDerived = value; }
		public bool getOptionImplementing() { return optionImplementing; }
		public void setOptionImplementing( bool value ) { optionImplementing = value; }
		public bool getOptionOverriding() { return optionOverriding; }
		public void setOptionOverriding( bool value ) { optionOverriding = value; }
		public bool getOptionImports() { return optionImports; }
		public void setOptionImports( bool value ) { optionImports = value; }
		public bool getOptionSkipSelf() { return optionSkipSelf; }
		public void setOptionSkipSelf( bool value ) { optionSkipSelf = value; }
		public bool getOptionFullInheritance() { return optionFullInheritance; }
		public void setOptionFullInheritance( bool value ) { optionFullInheritance = value; }
	}
}
