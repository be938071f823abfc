using System;

namespace com.elrevia.refactoring.plugins.util.sci
{
	using com.elrevia.refactoring.plugins.changer;
	using Elrevia.SCI;
	
	/// <summary> Class DelphiLanguageHelper extends the BaseLangaugeHelper with some
	/// generic function that is useful for working with delphi sci objects.
	/// </summary>
	public class DelphiLanguageHelper:BaseLanguageHelper
	{
		private const System.String INTEGER_TYPE = "Integer";
		
		public override bool CaseSensitive
		{
			get
			{
				return false;
			}
			
		}
		public override Visibility[] Visibililties
		{
			get
			{
				return new Visibility[]{Visibility.PUBLIC, Visibility.STRICT_PROTECTED, Visibility.STRICT_PRIVATE, Visibility.DELPHI_PROTECTED, Visibility.DELPHI_PRIVATE};
			}
			
		}
		public override System.String FileExtension
		{
			get
			{
				return "pas";
			}
			
		}
		public override System.String ThisKeyword
		{
			get
			{
				return "Self";
			}
			
		}
		public override System.String SuperKeyword
		{
			get
			{
				return "";
			}
			
		}
		public override System.String MethodLeftBracket
		{
			get
			{
				return "begin";
			}
			
		}
		public override System.String MethodRightBracket
		{
			get
			{
				return "end;";
			}
			
		}
		public override System.String ParametersDelimiter
		{
			get
			{
				return "; ";
			}
			
		}
		public override System.String IntegerType
		{
			get
			{
				return INTEGER_TYPE;
			}
			
		}
		protected internal override System.String Language
		{
			get
			{
				return "delphi";
			}
			
		}
		public override System.String GenericParamsLeftBracket
		{
			get
			{
				return "<";
			}
		}
		public override System.String GenericParamsRightBracket
		{
			get
			{
				return ">";
			}
		}
		
		/// <summary> Determine whether we can derive classes from a given class.
		/// 
		/// </summary>
		/// <param name="cls">delphi class to be checked.
		/// </param>
		/// <returns> true if we can.
		/// </returns>
		public override bool canBeInherited(SciClass cls)
		{
			if (cls == null)
			{
				return false; //sealed
			}
			
			if (cls.SciProperties[SciProperty.SEALED])
			{
				return false; //sealed
			}
			
			if (hasOnlyPrivateConstructors(cls))
			{
				return false; //private constructors
			}
			
			// A class can be inherited only if it is non-null, not sealed, and has at least one
			// non-private constructor.
			return true; //inherit from this class ok!
		}
		
		/// <summary> Determines whether a delphi member is suitable to be overriden.
		/// 
		/// </summary>
		/// <param name="member">delphi method.
		/// </param>
		/// <returns> true if overridable.
		/// </returns>
		public override bool canOverride(SciMember member)
		{
			// Only members already marked override count; the member's kind must also be method,
			// destructor or event.
			return isKindOverridable(member) && member.SciProperties[SciProperty.OVERRIDE];
		}
		
		
		/// <summary> Determines whether a member is suitable to be either overriden or made
		/// abstract.
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if suitable.
		/// </returns>
		private bool isKindOverridable(SciMember member)
		{
			SciElementKind kind = member.Kind;
			if (kind == SciElementKind.METHOD_KIND || kind == SciElementKind.DTOR_KIND || kind == SciElementKind.EVENT_KIND)
			{
				return true;
			}
			return false;
		}
		
		/// <summary> Determines whether a member is suitable to be made an override in descendant.
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if suitable.
		/// </returns>
		public override bool canMakeOverride(SciMember member)
		{
			SciElementKind kind = member.Kind;
			if (kind == SciElementKind.METHOD_KIND || kind == SciElementKind.EVENT_KIND)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary> Determines whether a member is suitable to be made an impelementation of an
		/// interface in a descendant
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if suitable.
		/// </returns>
		public override bool canImplement(SciMember member)
		{
			if (isKindOverridable(member))
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary> Determines whether a member is part of an interface written in these kind of
		/// languages the concept of explicit interface implementation doesn't exist
		/// So it always returns null.
		/// 
		/// </summary>
		/// <param name="member">
		/// </param>
		/// <returns> null
		/// </returns>
		public override SciClass getInterfaceFromExplicitImplementation(SciMember member)
		{
			return null;
		}
		
		/// <summary> Make a delphi member a real overrider of a greatest-ascendant member.
		/// 
		/// </summary>
		/// <param name="member">delphi class member to be overriden.
		/// </param>
		/// <param name="overide">true if we want to override.
		/// </param>
		public override void  makeOverride(SciMember member, bool overide)
		{
			if (overide)
			{
				// The override directive replaces virtual or dynamic on the same method, so those
				// two are cleared first.
				SciTools.resetProperties(member, new SciProperty[]{SciProperty.VIRTUAL, SciProperty.DYNAMIC});
			}
			if (member.SciProperties.CanSet(SciProperty.OVERRIDE, overide))
			{
				member.SciProperties[SciProperty.OVERRIDE] = overide;
			}
		}
		
		/// <summary> Make a delphi member abstract.
		/// 
		/// </summary>
		/// <param name="element">delphi class member (method, property etc).
		/// </param>
		/// <param name="abstr">true if we want to make the element abstract.
		/// </param>
		public override void  makeAbstract(SciElement element, bool abstr)
		{
			// In Delphi an abstract method must also be virtual or dynamic, and it cannot be
			// sealed. Dynamic and sealed are cleared and virtual is set before the base class
			// applies the abstract flag.
			SciTools.resetProperties(element, new SciProperty[]{SciProperty.DYNAMIC, SciProperty.SEALED});
			if (element.SciProperties.CanSet(SciProperty.VIRTUAL, true))
			{
				element.SciProperties[SciProperty.VIRTUAL] = true;
			}
			base.makeAbstract(element, abstr);
		}
		
		/// <summary> Take action after the abstract flag has been raised on member. This method
		/// is for languages that need to set some accessability flags after.
		/// 
		/// </summary>
		/// <param name="member">
		/// </param>
		public override void  makeImplement(SciMember member, SciMember memberInAncestor)
		{
		}
		
		
		/// <summary> Determines whether a delphi member is an explicit interface implementation.
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if implements like MyInterface.MyMethod.
		/// </returns>
		public override bool isExplicitImplementation(SciMember member)
		{
			return false;
		}
		
		/// <summary> Checks whether a delphi member overrides a delphi class member.
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if it overrides.
		/// </returns>
		public override bool doesOverride(SciMember member)
		{
			SciElementKind kind = member.Kind;
			if (kind == SciElementKind.METHOD_KIND || kind == SciElementKind.EVENT_KIND)
			{
				return member.SciProperties[SciProperty.OVERRIDE];
			}
			else if (kind == SciElementKind.DTOR_KIND)
			{
				// Destructor kinds are left to the base check against the destructor.
				return base.doesOverride(member); // must be checked vs the destructor.
			}
			return false;
		}
		
		/// <summary> Check whether a class member can be hidden or overriden.
		/// 
		/// </summary>
		/// <param name="member">
		/// </param>
		/// <returns> true if can be either hidden or overriden
		/// </returns>
		public override bool canBeHiddenOrOverriden(SciMember member)
		{
			if (!canBeInherited(member.ContainingClass))
				return false;

			return true;
		}
		
		/// <summary>  Check whether a class member can be overriden (i.e. the access is not private)
		/// 
		/// </summary>
		/// <param name="member">
		/// </param>
		/// <returns> true if can be overriden.
		/// </returns>
		public override bool canBeOverriden(SciMember member)
		{
			// Members of interfaces count as overridable even without virtual, abstract or
			// override.
			return canBeHiddenOrOverriden(member) && (member.SciProperties[SciProperty.VIRTUAL] || member.SciProperties[SciProperty.ABSTRACT] || member.SciProperties[SciProperty.OVERRIDE] ||
				member.ContainingClass.Kind == SciElementKind.INTERFACE_KIND);
		}
		
		/// <summary> Checks whether the member in question is an override (i.e it's virtual, abstract or
		/// interface's) of some parent member with a different name.  In other languages such as C#
		/// we cannot define an override with a different name, however in Delphi we can so this is
		/// a problem that is very specific to Delphi (and similar languages perhaps)!
		/// <p>
		/// 
		/// For all other cases this method always return false
		/// <p>
		/// </summary>
		/// <param name="member">to check
		/// </param>
		/// <param name="members">can be optionally used to compare against the
		/// </param>
		/// <returns> true if the member is an override of something with a different name.
		/// </returns>
		
		public override bool isOverrideWithDifferentName(SciMember member, System.Collections.ICollection members)
		{
			return false;
		}
		
		/// <summary> Determines whether a delphi member overrides/implements some other member
		/// 
		/// </summary>
		/// <param name="member">delphi class member.
		/// </param>
		/// <returns> true if it overrides/implements.
		/// </returns>
		public override bool isOverride(SciMember member)
		{
			return member.SciProperties[SciProperty.OVERRIDE];
		}
		
		
		/// <summary> Fills the primitive type map with type mappings.</summary>
		protected internal override void  fillPrimitiveTypes()
		{
			// Each entry maps the Delphi name, the .NET type name and the default constant text.
			// Several Delphi names share one .NET type, e.g. Real, Real48 and Extended all map to
			// Double.
			addPrimitiveType("object", "Object", "null");
			addPrimitiveType(INTEGER_TYPE, "Int32", "0");
			addPrimitiveType("Longint", "Int32", "0");
			addPrimitiveType("Cardinal", "UInt32", "0");
			addPrimitiveType("Smallint", "Int16", "0");
			addPrimitiveType("Word", "UInt16", "0");
			addPrimitiveType("Int64", "Int64", "0");
			addPrimitiveType("Comp", "Int64", "0");
			addPrimitiveType("Longword", "UInt64", "0");
			addPrimitiveType("Shortint", "SByte", "0");
			addPrimitiveType("Byte", "Byte", "0");
			addPrimitiveType("Single", "Single", "0");
			addPrimitiveType("Double", "Double", "0");
			addPrimitiveType("Real", "Double", "0");
			addPrimitiveType("Real48", "Double", "0");
			addPrimitiveType("Extended", "Double", "0");
			addPrimitiveType("Currency", "Decimal", "0");
			addPrimitiveType("Char", "Char", "' '");
			addPrimitiveType("AnsiChar", "Char", "' '");
			addPrimitiveType("WideChar", "Char", "' '");
			addPrimitiveType("string", "String", "''");
			addPrimitiveType("ShortString", "String", "''");
			addPrimitiveType("AnsiString", "String", "''");
			addPrimitiveType("WideString", "String", "''");
			addPrimitiveType("Boolean", "Boolean", "false");
			addPrimitiveType("ByteBool", "Boolean", "false");
			addPrimitiveType("WordBool", "Boolean", "false");
			addPrimitiveType("LongBool", "Boolean", "false");
		}
		
		/// <summary> Get the default constant-value of a given type
		/// 
		/// </summary>
		/// <param name="typeQualifiedName">qualified-type name whose node is needed
		/// </param>
		/// <param name="project">project
		/// </param>
		/// <param name="referenceText">this is supplied to make the distinction between the different named
		/// types like whether the type is a class or an interface, also we can make 
		/// further checks
		/// </param>
		/// <param name="isArray">if the given type text represents an array we will return []
		/// </param>
		/// <returns> default constant of type typeQualifiedName
		/// </returns>
		public override System.String getDefaultConstantOfType(System.String typeQualifiedName, SciProject project, System.String referenceText, bool isArray)
		{
			// Arrays are checked first, so "[]" is returned even when the element type is
			// primitive.
			if (isArray)
				return "[]";

			if (isPrimitiveType(typeQualifiedName))
			{
				PrimitiveTypeInfo info = getPrimitiveTypeInfo(typeQualifiedName);
				if (info != null)
					return info.defaultConstantOfType;
				
				// A primitive with no stored info falls back to "nil", the same as class types.
				return "nil";
			}
			return "nil";
		}
		
		
		/// <summary> Determine whether an element is abstract.
		/// 
		/// </summary>
		/// <param name="element">delphi class member.
		/// </param>
		/// <returns> true if abstract.
		/// </returns>
		public override bool isAbstract(SciElement element)
		{
			if (base.isAbstract(element))
				return true;
			
			// A class counts as abstract if any one of its members is abstract, even when the
			// class itself has no abstract flag.
			if (element.Kind == SciElementKind.CLASS_KIND)
			{
				System.Collections.IEnumerable members = ((SciClass) element).Members;
				if (members != null)
				{
					foreach (SciMember member in members)
					{
						if (member.SciProperties[SciProperty.ABSTRACT])
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>  Gets a list of predefined imports for languages like java where directives
		/// import all definitions in them. Delphi is like that.
		/// 
		/// </summary>
		/// <param name="obj">sci object
		/// </param>
		/// <returns> all list of predefined imports (namespaces) for a language.
		/// </returns>
		public override System.String[] getPredefinedImports(SciObject obj)
		{
			return new System.String[]{"System", "Elrevia.Delphi.System"};
		}
		
		
		/// <summary> Get the type-name portion of a Delphi "type". A Delphi type for our purpose is
		/// the qualified-name of the type, possibly prefixed with type-modifiers. This method
		/// returns only the type-name
		/// 
		/// </summary>
		/// <param name="type">
		/// </param>
		/// <returns> type (without modifiers like var, private, public, const, etc.
		/// </returns>
		public override System.String stripTypeModifiers(System.String type)
		{
			// Only the last token is kept, e.g. "const Integer" gives "Integer". For input with no
			// tokens, the result is the empty string.
			SupportClass.Tokenizer tok = new SupportClass.Tokenizer(type);
			System.String name = "";
			while (tok.HasMoreTokens())
			{
				name = tok.NextToken();
			}
			
			return name;
		}
		
		/// <summary> Strips C-Style and Delphi-style comments from a string possibly containing
		/// comments. Note that Pascal directives (conditional compilation) are not
		/// supported.
		/// 
		/// </summary>
		/// <param name="str">the string to strip
		/// </param>
		/// <returns> the striped back version
		/// </returns>
		public virtual System.String stripComments(System.String str)
		{
			const int NULL = 0;
			const int SLASH = 1;
			const int SLASH_SLASH = 2;
			const int LBRACE = 3;
			const int LPAREN = 4;
			const int PAREN_MULT = 5;
			
			int cstate = NULL;
			var inComment = false;

			var sb = new System.Text.StringBuilder();
			
			for (var i = 0; i < str.Length; i++)
			{
				var cc = str[i];

				if (!inComment)
				{
					sb.Append(cc);
					switch (cc)
					{
						case ('/'):
							// might be a '//'
							if (SLASH == cstate)
							{
								// Removes both slashes; the first was appended on the previous
								// pass.
								sb.Length -= 2;
								// // comment
								cstate = SLASH_SLASH;
								inComment = true;
							}
							else
								cstate = SLASH;
							break;
							
						case ('{'):
							// pascal style comment, remove this character
							sb.Length -= 1;
							cstate = LBRACE;
							inComment = true;
							break;
							
						case ('('):
							// might be a '(*'
							cstate = LPAREN;
							break;
							
						case ('*'):
							// might be a '(*'
							if (LPAREN == cstate)
							{
								// Removes the '(' appended on the previous pass together with this
								// '*'.
								sb.Length -= 2;
								cstate = PAREN_MULT;
								inComment = true;
							}
							else if (SLASH == cstate)
								cstate = NULL;
							break;
						
						default:
							
							// the '(' and '/' must be followed by '*' or '/', respectively, or else it
							// is not a comment so reset it
							if (SLASH == cstate || LPAREN == cstate)
								cstate = NULL;
							
							break;
					}
				}
				else
				{
					switch (cc)
					{
						case ('*'):
							// inside a (* multi-line comment *) a '*' might start the closing '*)'
							if (PAREN_MULT == cstate)
							{
								// LPAREN is reused inside a comment to mean "a '*' was just seen",
								// so a following ')' closes the comment.
								cstate = LPAREN;
							}
							break;
						
						case (')'):
							// we might be at the end of a (* multi-line comment *)
							if (LPAREN == cstate)
							{
								cstate = NULL;
								inComment = false;
							}
							break;
						
						case ('\n'):
							// newlines close // comments
							switch (cstate)
							{
								// The newline itself is dropped along with the comment text; only
								// its closing role is used.
								case (SLASH_SLASH):
									cstate = NULL;
									inComment = false;
									break;

								// A newline or '}' after '*' means that '*' did not close the
								// comment, so the state returns to PAREN_MULT.
								case (LPAREN):
									cstate = PAREN_MULT;
									break;
							}
							break;

						case ('}'):
							// close a pascal comment
							switch (cstate)
							{
								case (LBRACE):
									cstate = NULL;
									inComment = false;
									break;

								case (LPAREN):
									cstate = PAREN_MULT;
									break;
							}
							break;

						default:
							// a '*' not followed by ')' does not close the comment
							if (LPAREN == cstate)
							{
								cstate = PAREN_MULT;
							}
							break;
					}
				}
			}
			
			return sb.ToString();
		}
		
		
		public override bool isArrayType(System.String type)
		{
			// Comparison is case-insensitive, so "Array of X" and "ARRAY OF X" both count as
			// arrays.
			type = stripComments(type).Trim().ToLower();
			return type.StartsWith("array");
		}

		public override bool isInlineType(SciReference refer)
		{
			var helper = (SciDelphiHelper)refer.Project.GetLanguageHelper();
			return helper.IsInlineType(refer);
		}

		public override System.String stripArrayChars(System.String type)
		{
			// The result is lowercased, e.g. "array of Integer" gives "integer", not "Integer".
			type = stripComments(type).Trim().ToLower();
			var idx = 0;
			if (type.StartsWith("array"))
			{
				int pos = 0;
				do
				{
					// The loop searches for "of" as a whole word, skipping matches inside
					// identifiers.
					idx = type.IndexOf("of", pos);
					pos = idx + 1;
				}
				while (idx > 0 && (char.IsLetterOrDigit(type[idx - 1]) || (idx + 2 < type.Length && char.IsLetterOrDigit(type[idx + 2]))));
				
				if (idx > 0)
				{
					type = type.Substring(idx + 2).Trim();
				}
			}
			
			// Any text from the array left bracket onward is also cut off.
			idx = type.IndexOf(ArrayLeftBracket);
			if (idx >= 0)
			{
				return type.Substring(0, idx).Trim();
			}
			return type;
		}
		
		/// <summary> Get the type-modifiers of a Delphi type. The type-modifiers are
		/// things like "var", "const", etc.
		/// 
		/// </summary>
		/// <param name="type">the type to retrieve all modifiers of.
		/// </param>
		/// <returns> a string of valid modifiers separated by spaces or an empty string if no
		/// modifiers are found. Note that this method also checks to see that the modifiers are
		/// valid (using areValidModifiers) so only add new modifiers according to
		/// that method.
		/// </returns>
		public override System.String getTypeModifiers(System.String type)
		{
			SupportClass.Tokenizer tok = new SupportClass.Tokenizer(type);
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			while (tok.HasMoreTokens())
			{
				System.String mod = tok.NextToken();
				// The last token is the type name, so it is never taken as a modifier. For
				// example, "var const Integer" gives "var const".
				if (tok.HasMoreTokens() && areValidModifiers(mod))
				{
					if (sb.Length > 0)
					{
						sb.Append(' ');
					}
					sb.Append(mod);
				}
			}
			
			return sb.ToString();
		}
		
		/// <summary> Checks whether a string of potential type-modifiers is valid. For Delphi
		/// we have type modifiers are "var", "const", "out".
		/// 
		/// </summary>
		/// <param name="modifiers">string of modifiers to check or null.
		/// </param>
		/// <returns> true if the string is empty or a valid modifier.
		/// </returns>
		public override bool areValidModifiers(System.String modifiers)
		{
			// The empty string counts as valid.
			return "".Equals(modifiers) || "var".Equals(modifiers) || "out".Equals(modifiers) || "const".Equals(modifiers);
		}
		
		/// <summary> Create a Delphi method parameter text.
		/// 
		/// </summary>
		/// <param name="type">type of the parameter text to create. This allows for arrays as well
		/// as modifiers like var and const.
		/// </param>
		/// <param name="name">name of the method parameter.
		/// </param>
		/// <returns> if type == &quot;Integer&quot; and name = &quot;x&quot; then this method
		/// returns &quot;x: Integer&quot;.
		/// </returns>
		public override System.String createMethodParameter(System.String type, System.String name)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(name).Append(": ").Append(type);
			return sb.ToString();
		}
		
		/// <summary> Create a variable declaration statement for a Delphi program.
		/// 
		/// </summary>
		/// <param name="type">the variable type.
		/// </param>
		/// <param name="name">the variable name.
		/// </param>
		/// <param name="expr">the variable initalization expression.
		/// </param>
		/// <returns>
		/// </returns>
		public override System.String createVariableDeclaration(System.String type, System.String name, System.String expr)
		{
			// The expr argument is not used here; the initialization is written separately by the
			// caller. Newlines on both sides keep the declaration on its own line.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(TextUtils.NL).Append(name).Append(": ").Append(type).Append(';').Append(TextUtils.NL);
			return sb.ToString();
		}
		
		/// <summary> Renames a local variable. Since this only works for Delphi
		/// it just returns the new name without any syntactical moficiations.
		/// 
		/// </summary>
		/// <param name="newName">name to rename to.
		/// </param>
		/// <param name="variable">sci varibale to rename
		/// </param>
		/// <returns> new name.
		/// </returns>
		public override System.String renameLocalVariable(System.String newName, SciVariable variable)
		{
			return newName;
		}
		
		/// <summary> Create a variable initializer for a Delphi program.
		/// 
		/// </summary>
		/// <param name="name">the variable name.
		/// </param>
		/// <param name="val">the variable initializer expression.
		/// </param>
		/// <returns> the equivilent of 'name = val;' in Java.
		/// </returns>
		public override System.String createVariableInitialization(System.String name, System.String val)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(name).Append(" := ").Append(val).Append(';');
			
			return sb.ToString();
		}
		
		/// <summary> This method creates a Delphi constructor named Create for the given class
		/// with the given body text. The new member is not added to the class.
		/// </summary>
		/// <param name="cls">the class the constructor is created for
		/// </param>
		/// <param name="bodyText">the body text of the constructor.
		/// </param>
		/// <param name="indent">indentation placed before the constructor declaration
		/// </param>
		/// <returns> newly created member (not yet added to its containing class), or null
		/// if it could not be created
		/// </returns>
		public override SciMember createConstructorFromText(SciClass cls, System.String bodyText, System.String indent)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(indent).Append("constructor Create;").Append(TextUtils.NL);

			SciGenericFactory fact = cls.Project.GetGenericFactory();

			try
			{
				SciMember cons = fact.NewMember(sb.ToString(), cls);
				SciCodeBlock body = fact.NewCodeBlock(bodyText);
				((SciMethod) cons).Body = body;				

				return cons;				
			}
			catch (SciGenericFactoryException)
			{
				return null;
			}
		}
				
		public override System.String getCommentSymbol()
		{
			return "///";
		}

		public override SciElement resolveReference(System.String name, SciScope scope, SciObject owner)
		{
			SciDelphiHelper helper = (SciDelphiHelper)scope.Project.GetLanguageHelper();
			return helper.ResolveType(name, scope);
		}

		public override SciMember getAccessorMember(SciAccessor accessor)
		{
			SciDelphiHelper helper = (SciDelphiHelper)accessor.Project.GetLanguageHelper();
			return helper.GetAccessorMember(accessor);
		}

		/// <summary>
		/// Modes 1 and 2 build the same directive; any other mode returns null.
		/// </summary>
		public override SciDirective createUsingDirective(System.String namespaceName, SciProject project, int mode)
		{
			SciUsesDirective uses = null;
			switch (mode)
			{
				case 1:
					uses = (SciUsesDirective) project.GetFactory().NewDirective(SciDirectiveKind.USES_KIND);
					if (uses != null)
					{
						uses.Text = namespaceName;
					}
					
					break;

				case 2:
					uses = (SciUsesDirective) project.GetFactory().NewDirective(SciDirectiveKind.USES_KIND);
					if (uses != null)
					{
						uses.Text = namespaceName;
					}

					break;			
			}
			return uses;
		}
		
		/// <summary> Return whether we are required to maintain the fully-qualified names of types.
		/// Will return false if we don't care
		/// 
		/// </summary>
		/// <returns> whether the FQ name is needed
		/// </returns>
		public override bool doesNeedImportForFQName()
		{
			return true;
		}
		
		/// <summary> Returns a given string with Delphi qualified-name of type filled in as necessary.
		/// In other words it returns the full type-name from the short-name which are in the string.
		/// </summary>
		/// <returns> a qualified type name
		/// </returns>
		public override System.String decorateType(System.String newReferenceText, SciType originalType)
		{
			if (originalType != null)
			{
				SciDelphiHelper helper = (SciDelphiHelper)(originalType.Project.GetLanguageHelper());
				newReferenceText = helper.GetQualifiedTypeText(originalType, newReferenceText);
			}
			return newReferenceText;
		}

		public override void createVariableDeclaration(TextualChanger changer, SciElement owner, SciObject anchor, System.String type, System.String name, System.String expr)
		{
			System.String text = createVariableDeclaration(type, name, expr);
			if (owner is SciMemberDefinition)
			{
				owner = ((SciMemberDefinition) owner).Member;
			}
			if (owner is SciMethod)
			{
				SciCodeBlock body = ((SciMethod) owner).Body;
				// A negative position means no existing var section was found.
				int pos = ((SciDelphiHelper) owner.Project.GetLanguageHelper()).GetVarPastePosition(body);
				if (pos >= 0)
				{
					changer.insertTextInBody(body, pos, text, false);
				}
				else
				{
					// With no var section, a "var" line and the declaration are inserted at the
					// start of the first statement. An empty body gets no declaration.
					System.Collections.IEnumerable children = body.Statements;
					if (children != null)
					{
						System.Collections.IEnumerator statementEnumerator = children.GetEnumerator();
						if (statementEnumerator.MoveNext())
						{
							SciStatement first = (SciStatement) statementEnumerator.Current;
							pos = first.Positions.StartOffset;

							changer.insertTextInBody(body, pos, "var" + TextUtils.NL, true);
							changer.insertTextInBody(body, pos, text, false);
						}
					}
				}
				if (expr != null)
				{
					// The initialization goes at the anchor, not next to the declaration, because
					// Delphi declarations in a var section take no initializer here.
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(name).Append(" := ").Append(expr).Append(";").Append(TextUtils.NL);
					changer.insertTextInBody(anchor, sb.ToString(), true);
				}
			}
		}
		public override void deleteVariableDeclaration(SciVariable[] vars, SciDeclarationStatement decl, TextualChanger textChanger, bool keepDeclRemnants)
		{
			// All vars are assumed to share the project of the first one.
			if (vars.Length > 0)
			{
				
				SciDelphiHelper helper = (SciDelphiHelper) vars[0].Project.GetLanguageHelper();
				System.Collections.IEnumerable deletePositions = helper.GetDeletePositionsForLocalVars(vars, keepDeclRemnants);
				if (deletePositions != null)
				{
					foreach (SciTextPositions pos in deletePositions)
					{
						// Each delete position is replaced with empty text.
						textChanger.changeTextInBody(vars[0], pos, "");
					}
				}
			}
		}
		
		public override SciFile getFileToPasteInto(System.String nspName, SciProject proj)
		{
			SciNamespace namespaces = (proj.FindNamespace(nspName));
			SciNamespaceDeclaration decl = SciTools.getNamespaceDeclarationToPaste(namespaces);
			if (decl != null)
			{
				return decl.ContainingFile;
			}
			else
			{
				return null;
			}
		}
		
		
		public override System.String getNewFileName(System.String className, System.String namespaceName, SciProject project)
		{
			// The file name is the namespace name, then the optional postfix, then ".pas". For
			// example, namespace "Foo" with no postfix gives "Foo.pas".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(namespaceName);
			SciNamespace namespaces = (project.FindNamespace(namespaceName));
			SciNamespaceDeclaration decl = SciTools.getNamespaceDeclarationToPaste(namespaces);
			System.String postfix = SciTools.getNamespaceDeclPostfix(decl, project);
			if (postfix != null && postfix.Length > 0)
			{
				sb.Append('.').Append(postfix);
			}
			sb.Append('.').Append(FileExtension);
			
			return sb.ToString();
		}

		/// <summary>
		/// Returns 0 when no uses clause is needed, 2 when the referenced unit already uses this
		/// unit from its interface section, and 1 otherwise. These codes match the modes accepted
		/// by createUsingDirective.
		/// </summary>
		public override int getDirectivePastingMode(System.String qualifiedName, SciScope containingScope)
		{
			if (qualifiedName == null || qualifiedName.Length == 0 || containingScope == null)
			{
				return 0;
			}
			
			if (containingScope is SciFile)
			{
                SciFile file = (SciFile)containingScope;
				// If a file holds several namespace declarations, the last one wins.
				foreach (SciObject child in file.Objects)
				{
					if (child is SciNamespaceDeclaration)
					{
						containingScope = (SciScope)child;
					}
				}
			}

			
			if (containingScope is SciNamespaceDeclaration)
			{
				//if the directive path is the same as the file we are changing, then return NOT_NEEDED
				SciProject proj = containingScope.Project;

				SciUsesDirective uses = (SciUsesDirective)proj.GetFactory().NewDirective(SciDirectiveKind.USES_KIND);
				uses.Text = qualifiedName;

				SciFile referencedFile = uses.ReferencedFile;
				// A unit that cannot be found, or one that refers to the current file, needs no
				// uses entry.
				if (referencedFile == null || referencedFile == containingScope.ContainingFile)
				{
					return 0;
				}

				//check the namespace in the implementation of the calling file ... use that namespace if there
				//else is not there or the file is read-only
				if (referencedFile != null 
                    && RefactoringUtils.isLanguageLegal(referencedFile.Language) 
                    && !referencedFile.ReadOnly)
				{
					//loop through all objects of the referenced file and see where we find the namespaceDeclaration
                    SciContainer container = referencedFile;
					System.String namespaceName = ((SciNamespaceDeclaration)containingScope).Namespace.QualifiedName;
					foreach (SciObject obj in container.Objects)
					{
						if (obj is SciUsesDirective)
						{
							SciUsesDirective usesDir = (SciUsesDirective)obj;
							if (usesDir.GetText().Equals(namespaceName))
							{
                                if(usesDir.IsFromInterface)
								    return 2;
							}
						}
					}
				}
			}

			return 1;
		}

		private bool isOverloadedMethod(SciMember member)
		{
			if (member.Kind != SciElementKind.METHOD_KIND && member.Kind != SciElementKind.EVENT_KIND)
			{
				return false;
			}
			foreach (SciMember meth in member.ContainingClass.Members)
			{
				if ((meth != member) && (meth.Kind == SciElementKind.METHOD_KIND || meth.Kind == SciElementKind.EVENT_KIND))
				{
					// Compared case-insensitively because Delphi identifiers are case-insensitive.
					if (meth.Name.Equals(member.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		public override bool shouldAddBackwardDependency(SciMember ifMember)
		{
			if (base.shouldAddBackwardDependency(ifMember))
				return true;
			
			if (ifMember.SciProperties[SciProperty.STATIC] && ifMember.Kind == SciElementKind.FIELD_KIND)
			{
				return true;
			}
			//if the member is part of overloaded methods then we cannot simply move from one to the other
			if (isOverloadedMethod(ifMember))
			{
				return true;
			}

			return false;
		}
	}
}
