/*
 * Holds the user's choices for introducing a field: name, visibility, whether to replace
 * occurrences, static, and where to initialize it. It also keeps the file and the selection bounds
 * the worker reads. Delphi files get their own private and protected visibility values and have no
 * field-declaration initialization option. The worker sets the Enabled flags through internal
 * setters and may force Replace or Static. The string setters map fixed identifiers onto the
 * option values.
 */
using System;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using Elrevia.SCI;
using Project = Elrevia.SCI.SciProject;
namespace com.elrevia.refactoring.plugins.introduce
{
	
	public class IntroduceAttributeParameters:RefactoringParameters
	{
		/// <summary>
		/// Delphi files get two options; every other language also gets FIELD_DECLARATION.
		/// </summary>
		public Initialization[] Initializations
		{
			get
			{
				if (file.Language.Equals("delphi"))
				{
					return new[] {Initialization.CURRENT_METHOD, Initialization.CONSTRUCTOR};
				}
				return new[]
				{Initialization.CURRENT_METHOD, Initialization.CONSTRUCTOR, Initialization.FIELD_DECLARATION};
			}		
		}
		
		
		public Visibility[] Visibilities
		{
			get
			{
				// The list comes from the helper for the project's language, not from the file's
				// language.
				return LanguageHelperAccess.getLanguageHelper(Project.Language).Visibililties;
			}		
		}
		
		public override Project Project
		{
			get
			{
				return file.Project;
			}		
		}
		
		internal SciFile File
		{
			get
			{
				return file;
			}		    
		}
		
		internal int SelStart
		{
			get
			{
				return selStart;
			}
		    
		}
		internal int SelEnd
		{
			get
			{			    			    
			    return selEnd;
			}		    
		}	
		
		public string Name
		{
			get
			{
				return name;
			}
			
			set
			{
				name = value;
			}		    
		}
		
		public Visibility Visibility
		{
			get
			{
				return visibility;
			}
			
			set
			{
				visibility = value;
			}
		    
		}
		
		public bool Replace
		{
			get
			{
				return replace;
			}
			
			set
			{
				replace = value;
			}
		    
		}
		
		private Visibility visibility;
		
		/// <summary>
		/// Defaults to initializing in the current method until a setter changes it.
		/// </summary>
		private Initialization initialization = Initialization.CURRENT_METHOD;
		private string name;
		private bool replace;
		private bool myStatic;
		private SciFile file;
		private int selStart;
		private int selEnd;
		private bool staticEnabled;
		private bool replaceEnabled;
		private bool initializationEnabled;
		
		/// <summary>
		/// The three static instances are the only values, and they are compared by reference.
		/// ToString loads a label whose key is built from the id, e.g.
		/// "IntroduceAttribute.Initialization.Constructor".
		/// </summary>
		public class Initialization
		{
			internal Initialization(string	id)
			{
				this.id = id;
			}
			
			public override string ToString()
			{
				return I18n.getInstance().loadString("IntroduceAttribute.Initialization." + id);
			}
			
			public static readonly Initialization CURRENT_METHOD = new Initialization("CurrentMethod");
			public static readonly Initialization FIELD_DECLARATION = new Initialization("FieldDeclaration");
			public static readonly Initialization CONSTRUCTOR = new Initialization("Constructor");
			private string id;
		}
				
		/// <summary>
		/// Visibility starts as PRIVATE and becomes DELPHI_PRIVATE for Delphi files.
		/// </summary>
		public IntroduceAttributeParameters(SciFile file, int selStart, int selEnd)
		{
			{
				visibility = Visibility.PRIVATE;
			}
			this.file = file;
			this.selStart = selStart;
			this.selEnd = selEnd;
			if (file.Language.Equals("delphi"))
			{
				visibility = Visibility.DELPHI_PRIVATE;
			}
		}
		
		public Initialization getInitialization()
		{
			return initialization;
		}
		
		public void  setInitialization(Initialization initialization)
		{
			this.initialization = initialization;
		}
		
		/// <summary>
		/// The match is case-sensitive. A null or unknown string leaves the current initialization
		/// unchanged.
		/// </summary>
		public void  setInitialization(string initString)
		{
			var initId = initString;
			if (initId != null)
			{
				if (initId.Equals("CurrentMethod")) initialization = Initialization.CURRENT_METHOD;
				else if (initId.Equals("FieldDeclaration")) initialization = Initialization.FIELD_DECLARATION;
				else if (initId.Equals("Constructor")) initialization = Initialization.CONSTRUCTOR;
			}
		}
		
		/// <summary>
		/// "Private" and "Protected" map to the Delphi variants in Delphi files; "Public" is the
		/// same for every language. Other strings change nothing.
		/// </summary>
		public void  setVisibility(string initString)
		{
			var isDelphi = file.Language.Equals("delphi");
			var initId = initString;			
			if (initId != null)
			{
				if (initId.Equals("Public"))
					visibility = Visibility.PUBLIC;
				else if (initId.Equals("Private"))
				    visibility = isDelphi?Visibility.DELPHI_PRIVATE:Visibility.PRIVATE;
				else if (initId.Equals("Protected"))
				    visibility = isDelphi?Visibility.DELPHI_PROTECTED:Visibility.PROTECTED;
			}
		}
		
		public bool isStatic()
		{
			return myStatic;
		}
		
		public void  setStatic(bool aStatic)
		{
			this.myStatic = aStatic;
		}
		
		public bool isStaticEnabled()
		{
			return staticEnabled;
		}
		
		/// <summary>
		/// The Enabled setters are internal, so callers outside the assembly can only read these
		/// flags.
		/// </summary>
		internal void  setStaticEnabled(bool staticEnabled)
		{
			this.staticEnabled = staticEnabled;
		}
		
		public bool isReplaceEnabled()
		{
			return replaceEnabled;
		}
		
		internal void  setReplaceEnabled(bool replaceEnabled)
		{
			this.replaceEnabled = replaceEnabled;
		}
		
		public bool isInitializationEnabled()
		{
			return initializationEnabled;
		}
		
		internal void  setInitializationEnabled(bool initializationEnabled)
		{
			this.initializationEnabled = initializationEnabled;
		}
	}
}
