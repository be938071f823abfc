/*
 * Reports declarations whose documentation comment is missing or incomplete, with each scope set
 * by parameters read in setParameters. visitClass tests the class against its scope and skips
 * anonymous and local classes and any class nested inside one. It then checks the class comment,
 * the class's @author and @version tags, each field's comment and each non-initializer method's
 * comment. A documented method goes to checkMethodTags, which looks for @return, matches @param
 * tags to parameters and @throws tags to declared exceptions, and reports tags out of order. The
 * shared check method turns a scope mode into a visibility test.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
namespace com.elrevia.sapient.audit.plugin
{
	public class PJDC : AuditRuleImpl
	{
		/// <summary>
		/// Scope modes, read as enum ordinals: 0 checks every declaration, 1 all but private ones,
		/// 2 public or protected ones, 3 public ones only; see check.
		/// </summary>
		private const int CHECK_ALL = 0;
		private const int CHECK_PRIVATE = 1;
		private const int CHECK_PUBLIC = 2;
		private const int CHECK_PUBLONLY = 3;

		/// <summary>
		/// Tag kinds compared against AptCommentTag.Kind.
		/// </summary>
		private const int RETURN_KIND = 1;
		private const int THROWS_KIND = 2;
		private const int PARAM_KIND = 3;
		private const int AUTHOR_KIND = 4;
		private const int VERSION_KIND = 5;

		private const int VOID_TYPE = 401;

		private int checkClass;
		private int checkAuthor;
		private int checkVersion;
		private int checkAttribute;
		private int checkOperation;
		private bool checkParam;
		/// <summary>
		/// The ordered_ flags only turn on the ordering reports; whether tags are present is
		/// governed by checkParam and checkThrows.
		/// </summary>
		private bool orderedParam;
		private bool checkThrows;
		private bool orderedThrows;
		private bool checkReturn;
		private bool processNestedAuthor;
		private bool processNestedVersion;

		public PJDC():base(DECLARATION_GRP){}

		public override void  setParameters(IParameterRegistry registry)
		{
			checkClass = readMode(registry, "classes");
			checkAuthor = readMode(registry, "@author");
			checkVersion = readMode(registry, "@version");
			checkAttribute = readMode(registry, "fields");
			checkOperation = readMode(registry, "methods");
			checkParam = registry.getBooleanValue("@param", true);
			orderedParam = registry.getBooleanValue("ordered_param", true);
			checkThrows = registry.getBooleanValue("@throws", true);
			orderedThrows = registry.getBooleanValue("ordered_throws", true);
			checkReturn = registry.getBooleanValue("@return", true);
			processNestedAuthor = registry.getBooleanValue("processNestedAuthor", false);
			processNestedVersion = registry.getBooleanValue("processNestedVersion", false);
		}
		
		private static int readMode(IParameterRegistry registry, string id)
		{
			// A missing parameter gives mode 0 (CHECK_ALL), so an unconfigured scope checks every
			// declaration.
			IEnumParameter p = (IEnumParameter)registry.getParameter(id, 4);
			if (p != null)
			{
				return p.OrdinalValue;
			}
			return 0;
		}
		
		public override void  visitClass(AptClass cls)
		{
			  // When the class is out of scope nothing in it is checked, including its fields and
			  // methods.
			  if (!check(cls, checkClass))
			  {
				  // class scope is turned off, so we dont process this class
			  }
			  else
			  {
				  if (isInvisible(cls))
					  return ;
				  AptComment comment = cls.getComment(true);
				  if (comment == null || !comment.Documentation)
				  {
					  message(cls, "AuditPJDC.1");
				  }
				  else
				  {
					  // @author and @version are class only annotations hence the instanceof check
					  if (cls.getParent() is AptPackage || (cls.getParent() is AptClass && processNestedAuthor))
					  {
						  checkTag(cls, comment, "@author", AUTHOR_KIND, checkAuthor);
					  }
					  if (cls.getParent() is AptPackage || (cls.getParent() is AptClass && processNestedVersion))
					  {
						  checkTag(cls, comment, "@version", VERSION_KIND, checkVersion);
					  }
				  }
				  // Fields and methods are checked even when the class comment itself is missing.
				  AptVariable[] variables = cls.Fields;
				  for (int i = 0; i < variables.Length; i++)
				  {
					  if (check(variables[i], checkAttribute))
					  {
						  comment = variables[i].getComment(true);
						  if (comment == null || !comment.Documentation)
						  {
							  message(variables[i], "AuditPJDC.1");
						  }
					  }
				  }
				  AptMethod[] methods = cls.ExecutableFragments;
				  for (int i = 0; i < methods.Length; i++)
				  {
					  // Initializer blocks are skipped.
					  if (methods[i].isInitializer())
					  {
						  continue ;
					  }
					  if (check(methods[i], checkOperation))
					  {
						  comment = methods[i].getComment(true);
						  if (comment == null || !comment.Documentation)
						  {
							  message(methods[i], "AuditPJDC.1");
						  }
						  else
						  {
							  checkMethodTags(methods[i], comment);
						  }
					  }
				  }
			  }
		}
		
		/// <summary>
		/// Walks outward through declaring classes; a class counts as invisible if it or any
		/// enclosing class is anonymous or local.
		/// </summary>
		private static bool isInvisible(AptClass cls)
		{
			while (cls != null)
			{
				if (cls.Anonymous || cls.Local)
				{
					return true;
				}
				cls = cls.DeclaringClass;
			}
			return false;
		}

		private void  checkMethodTags(AptMethod method, AptComment comment)
		{
			AptCommentTag[] tags = comment.Tags;
			
			if (checkReturn)
			{
				if (method.ReturnType.Kind != VOID_TYPE)
				{
					// CHECK_ALL here adds no further visibility test, since the method has already
					// passed its own scope.
					checkTag(method, comment, "@return", RETURN_KIND, CHECK_ALL);
				}
			}
			if (checkParam)
			{
				// lastPosition is the tag index matched for the previous parameter. Example:
				// parameters (x, y) with '@param y' at index 0 and '@param x' at 1: x matches 1,
				// then y matches 0, and 1 > 0 reports the tag at 0. Only one such report is made
				// per method.
				int lastPosition = - 1;
				bool parametersOrdered = orderedParam;

				AptVariable[] parameters = method.getParameters();
				for (int i = 0; i < parameters.Length; i++)
				{
					bool documented = false;
					for (int j = 0; j < tags.Length; j++)
					{
						if (tags[j].Kind == PARAM_KIND)
						{
							// A tag documents a parameter when its text begins with the parameter
							// name; the first such tag is taken.
							if (tags[j].Value.StartsWith(parameters[i].Name))
							{
								if (parametersOrdered && lastPosition > j)
								{
									parametersOrdered = false;
									message(tags[j].Position, "AuditPJDC.2", null);
								}
								lastPosition = j;
								documented = true;
								break;
							}
						}
					}
					// Only the first undocumented parameter is reported, because the loop stops
					// there.
					if (!documented)
					{
						message(comment, "AuditPJDC.3", parameters[i]);
						break;
					}
				}
			}
			if (checkThrows)
			{
				// Here lastPosition is the index of the previous @throws tag, so the tags must
				// follow the ordinal order of their full text. Only the first inversion is
				// reported.
				int lastPosition = - 1;
				bool throwsOrdered = orderedThrows;
				
				AptClass[] exceptions = method.Exceptions;
				for (int i = 0; i < tags.Length; i++)
				{
					if (tags[i].Kind == THROWS_KIND)
					{
						if (throwsOrdered && lastPosition >= 0 && System.String.CompareOrdinal(tags[lastPosition].Value, tags[i].Value) > 0)
						{
							throwsOrdered = false;
							message(tags[i].Position, "AuditPJDC.4", null);
						}
						lastPosition = i;
						// The exception name is the first token of the tag text after splitting on
						// whitespace.
						string[] exceptionClassName = tags[i].Value.Split(" \t\n\r\f".ToCharArray());
						
						string exceptionName;
						if (exceptionClassName.Length > 0)
							exceptionName = exceptionClassName[0];
						else
							continue;
						
						// A matched exception is set to null in the array, so each one is claimed
						// by a single tag, and any that stay non-null are reported below as
						// undocumented.
						for (int j = 0; j < exceptions.Length; j++)
						{
							if (exceptions[j] == null)
							{
								continue;
							}
							if (exceptions[j].QualifiedName.Equals(exceptionName))
							{
								exceptions[j] = null;
								break;
							}
							AptClass exClass = exceptions[j];
							if (exClass != null)
							{
								// A simple name is accepted only for exceptions in the method's
								// own package or in java.lang; any other exception must be named
								// by its qualified name.
								if (exClass.getPackage() == method.getPackage() || exClass.getPackage().QualifiedName.Equals("java.lang"))
								{
									if (exClass.Name.Equals(exceptionName))
									{
										exceptions[j] = null;
										break;
									}
								}
							}
						}
					}
				}
				for (int i = 0; i < exceptions.Length; i++)
				{
					if (exceptions[i] != null)
					{
						message(comment, "AuditPJDC.5", exceptions[i]);
					}
				}
			}
		}
		/// <summary>
		/// Reports key as missing when no tag of the given kind exists, unless decl is outside the
		/// given scope mode.
		/// </summary>
		private void  checkTag(AptDeclaration decl, AptComment comment, System.String key, int kind, int mode)
		{
			if (!check(decl, mode))
			{
				// scope is turned off
				return ;
			}
			AptCommentTag[] tags = comment.Tags;
			for (int i = 0; i < tags.Length; i++)
			{
				if (tags[i].Kind == kind)
				{
					return ;
				}
			}
			message(comment, "AuditPJDC.6", key);
		}
		
		/// <summary>
		/// An unknown mode returns false, which turns the check off.
		/// </summary>
		private static bool check(AptDeclaration decl, int mode)
		{
			switch (mode)
			{
				
				case CHECK_ALL: 
					return true;
				
				case CHECK_PRIVATE: 
					return !decl.Private;
				
				case CHECK_PUBLIC: 
					return decl.Public | decl.Protected;
				
				case CHECK_PUBLONLY: 
					return decl.Public;
				
				default: 
					return false;
				
			}
		}
	}
}
