using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// This interface contains language specific methods for SCIExtender.
	/// </summary>
	public interface LanguageHelper
	{
		#region Language Configuration

		/// <summary>
		/// Returns true if the language is case sensitive.
		/// </summary>
		bool CaseSensitive
		{
			// Read-only through this contract, so each language helper fixes case sensitivity for
			// itself and callers cannot switch it.
			get;
		}


		/// <summary>
		/// Returns the separator string used for FQN in the language.
		/// </summary>
		string FqnSeparator
		{
			// This is a string rather than a char, so an implementer may supply a separator longer
			// than one character.
			get;
		}

		/// <summary>
		/// Returns delimiter used to delimit method parameters.
		/// </summary>
		string ParametersDelimiter
		{
			// This is a string rather than a char, so the delimiter may include surrounding
			// spacing as well as the separator character.
			get;
		}


		/// <summary>
		/// Returns language's visibility modifiers.
		/// </summary>
		Visibility[] Visibililties
		{
			// The property name is spelled as it stands. Renaming it changes the contract for
			// every implementer and every caller at once.
			get;
		}

		/// <summary>
		/// File extension for language's files.
		/// </summary>
		string FileExtension
		{	
			// Each helper supplies exactly one extension here, because the property returns a
			// single string rather than a list.
			get;
		}

		/// <summary>
		/// Language's <code>this</code> keyword.
		/// </summary>
		string ThisKeyword
		{	
			// Languages spell the current-instance keyword differently, so generated code should
			// take it from here instead of hard-coding it.
			get;
		}

		/// <summary>
		/// Language's <code>super</code> keyword.
		/// </summary>
		string SuperKeyword
		{	
			// Like ThisKeyword, this keyword varies by language and is read from the helper when
			// code referring to the base class is built.
			get;
		}

		/// <summary>
		/// Left bracket character for language's array construct.
		/// </summary>
		char ArrayLeftBracket
		{	
			// Array brackets are typed as char, so each one must be a single character. Method and
			// generic brackets below are strings and have no such limit.
			get;
		}

		/// <summary>
		/// Right bracket character for language's array construct.
		/// </summary>
		char ArrayRightBracket
		{	
			// This is the closing partner of ArrayLeftBracket and is held to the same
			// single-character rule by its char type.
			get;
		}

		/// <summary>
		/// Left bracket character for language's method invocation.
		/// </summary>
		string MethodLeftBracket
		{	
			// Unlike the array brackets, this is a string, so a language can use a multi-character
			// token to open an invocation.
			get;
		}

		/// <summary>
		/// Right bracket character for language's method invocation.
		/// </summary>
		string MethodRightBracket
		{	
			// This is a string, like MethodLeftBracket, and closes an argument list built with
			// that opening token.
			get;
		}


		/// <summary>
		/// Language's <code>integer</code> type.
		/// </summary>
		string IntegerType
		{	
			// This is returned as text in the language's own spelling, not as a canonical name, so
			// it can be placed directly into generated source.
			get;
		}

		/// <summary>
		/// Left bracket character for language's generic parameters.
		/// </summary>
		string GenericParamsLeftBracket
		{	
			// This is a string, so a language whose generic parameter list opens with more than
			// one character can still be described.
			get;
		}

		/// <summary>
		/// Right bracket character for language's generic parameters.
		/// </summary>
		string GenericParamsRightBracket
		{	
			// This closes the list opened by GenericParamsLeftBracket. It is a string for the same
			// reason.
			get;
		}

		#endregion

		#region Language Functionality

		/// <summary>
		/// Checks if a class can be inherited.
		/// </summary>
		bool canBeInherited(SciClass cls);

		/// <summary>
		/// Checks if a member can override an inherited member.
		/// </summary>
		bool canOverride(SciMember member);

		/// <summary>
		/// Checks if a member is able to become overriden. Must return true 
		/// if can override and false otherwise.
		/// </summary>
		bool canMakeOverride(SciMember member);

		/// <summary>
		/// Checks if a member can implement an interface member.
		/// </summary>
		bool canImplement(SciMember member);

		/// <summary>
		/// Returns interface in which the member's name has been declared for
		/// the member's owner class, or null if member is not explicitly
		/// implemented.
		/// </summary>
		SciClass getInterfaceFromExplicitImplementation(SciMember member);

		/// <summary>
		/// Makes a member from an inherited class override an ancestor's member
		/// </summary>
		void makeOverride(SciMember member, bool turnOn);

		/// <summary>
		/// Makes an inherited member abstract
		/// </summary>
		void makeAbstract(SciElement element, bool turnOn);

		/// <summary>
		/// Makes a member hide another member in an ancestor class
		/// </summary>
		void makeNew(SciMember member, bool turnOn);

		/// <summary>
		/// Makes a member implement an interface member
		/// </summary>
		void makeImplement(SciMember member, SciMember memberInAncestor);

		/// <summary>
		/// Checks if a member is an explicit implementation.
		/// </summary>
		bool isExplicitImplementation(SciMember member);

		/// <summary>
		/// Checks if a member overrides an inherited member.
		/// </summary>
		bool doesOverride(SciMember member);

		/// <summary>
		/// Checks if a member implements an inherited interface member.
		/// </summary>
		bool doesImplement(SciMember member);

		/// <summary>
		/// Returns a collection of members the given
		/// member implements.
		/// </summary>
		ICollection getImplementedMembers(SciMember member);

		/// <summary>
		/// Checks if a member can be hidden or overriden by inherited members.
		/// </summary>
		bool canBeHiddenOrOverriden(SciMember member);

		/// <summary>
		/// Checks if a member can be overriden by inherited members.
		/// </summary>
		bool canBeOverriden(SciMember member);

		/// <summary>
		/// Checks if a member can be an override member that has a different
		/// name from all the members in the given collection.
		/// </summary>
		bool isOverrideWithDifferentName(SciMember member, ICollection members);

		/// <summary>
		/// Checks if an element should be private. Returns the element's owner 
		/// class if so, otherwise returns null.
		/// </summary>
		SciClass getPrivateVisibilityClass(SciElement element);

		/// <summary>
		/// Returns predefined imports for the given reference.
		/// </summary>
		string[] getPredefinedImports(SciObject obj);

		/// <summary>
		/// Returns safe offset after which to include imports for the given reference.
		/// </summary>
		int getSafeEnd(SciObject obj);

		/// <summary>
		/// Checks if a field can be part of an interface.
		/// </summary>
		bool canBeInterfaceMember(SciField attr);

		/// <summary>
		/// Returns a default constant of the given type.
		/// </summary>
		string getDefaultConstantOfType(string typeQualifiedName, SciProject project, string referenceText, bool isArray);

		/// <summary>
		/// Checks if a class can access parent's namespace.
		/// </summary>
		bool accessParentNamespace();

		/// <summary>
		/// Checks if a type is a primitive type.
		/// </summary>
		bool isPrimitiveType(string type);

		/// <summary>
		/// Checks if a type is an inline type that does not require import.
		/// </summary>
		bool isInlineType(SciReference refer);

		/// <summary>
		/// Checks if an element is static.
		/// </summary>
		bool isStatic(SciElement element);

		/// <summary>
		/// Checks if an element is abstract.
		/// </summary>
		bool isAbstract(SciElement element);

		/// <summary>
		/// Checks if a member is overriden.
		/// </summary>
		bool isOverride(SciMember member);

		/// <summary>
		/// Checks if a type is an array type.
		/// </summary>
		bool isArrayType(string type);

		/// <summary>
		/// Returns canonical type from primitive type, eg. int for CSharp.
		/// </summary>
		string getCanonicalPrimitiveType(string type);

		/// <summary>
		/// Returns language's primitive type from canonical type, eg. integer
		/// for CSharp.
		/// </summary>
		string getPrimitiveType(string canonicalType);

		/// <summary>
		/// Strips array chars from a type.
		/// </summary>
		string stripArrayChars(string type);

		/// <summary>
		/// Strips type modifiers.
		/// </summary>
		string stripTypeModifiers(string type);

		/// <summary>
		/// Returns type modifiers string.
		/// </summary>
		string getTypeModifiers(string type);

		/// <summary>
		/// Checks if a string contains valid or test modifiers for the language.
		/// </summary>
		bool areValidModifiers(string modifiers);

		/// <summary>
		/// Creates text for a method parameter.
		/// </summary>
		string createMethodParameter(string type, string name);

		/// <summary>
		/// Deletes a variable declaration.
		/// </summary>
		void deleteVariableDeclaration(SciVariable[] vars, SciDeclarationStatement decl, TextualChanger textChanger, bool keepDeclRemnants);
 
		/// <summary>
		/// Returns text for a variable declaration of the given name and type,
		/// with optional initializing expression.
		/// </summary>
		string createVariableDeclaration(string type, string name, string expr);

		/// <summary>
		/// Creates a variable declaration (if language supports declaration and
		/// initialization to be two different things).
		/// </summary>
		void createVariableDeclaration(TextualChanger changer, SciElement owner, SciObject anchor, string type, string name, string expr);

		/// <summary>
		/// Renames a variable declaration.
		/// </summary>
		string renameLocalVariable(string newName, SciVariable variable);

		/// <summary>
		/// Returns text for initializing a variable value.
		/// </summary>
		string createVariableInitialization(string name, string val);

		/// <summary>
		/// Returns text for a class constructor.
		/// </summary>
		string createConstructorText(string name, string bodyText, string indent);

		/// <summary>
		/// This differs from createConstructorText, which takes a name and returns plain text. This
		/// method takes the owning class and returns a SciMember, so the constructor is produced as
		/// a code element of that class rather than as a string.
		/// </summary>
		SciMember createConstructorFromText(SciClass cls, string bodyText, string indent);

		/// <summary>
		/// Returns a doc-comment of the language's format from the given text.
		/// </summary>
		string makeDocComment(string text, string indent);

		/// <summary>
		/// Resolves a reference to a method or an attribute.
		/// </summary>
		SciElement resolveReference(string name, SciScope scope, SciObject owner);

		/// <summary>
		/// Checks whether the given class hides a member with the given signature.
		/// </summary>
		bool hidesMember(SciClass cls, string signature);

		//-------------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------------

		/// <summary>
		/// Returns the member that the given accessor method accesses on.
		/// </summary>
		SciMember getAccessorMember(SciAccessor accessor);

		//-------------------------------------------------------------------------
		// Pasting.
		//-------------------------------------------------------------------------

		/// <summary>
		/// Creates using directive statement for the given namespace.
		/// </summary>
		/// <param name="mode">pasting mode of the directive.</param>
		SciDirective createUsingDirective(string namespaceName, SciProject project, int mode);

		/// <summary>
		/// Returns a file matching the given namespace in the given project to
		/// paste a class into.
		/// </summary>
		SciFile getFileToPasteInto(string namespaceName, SciProject project);

		/// <summary>
		/// Returns a name for a new file to paste a class into.
		/// </summary>
		string getNewFileName(string className, string namespaceName, SciProject project);

		/// <summary>
		/// Returns the name by which to refer to a class from any file.
		/// </summary>
		string getReferenceName(SciClass cls);

		/// <summary>
		/// Indicates pasting mode of an import for FQ class name, eg. true for C#.
		/// </summary>
		bool doesNeedImportForFQName();

		/// <summary>
		/// Returns the new reference text resulting from applying the given new 
		/// text to the type of the given reference (takes array declaration into account).
		/// </summary>
		string decorateType(string newReferenceText, SciType originalType);

		/// <summary>
		/// Return the safe pasting mode of the given import directive.
		/// </summary>
		int getDirectivePastingMode(string qualifiedName, SciScope containingScope);

		//-------------------------------------------------------------------------
		// Finding Elements.
		//-------------------------------------------------------------------------

		/// <summary>
		/// Checks if the given member should be ignored by the member finder because,
		/// for example, it may be a frozen copy of a member of an interface to which
		/// the member has been moved.
		/// </summary>
		bool shouldAddBackwardDependency(SciMember ifMember);

		#endregion
	}
}
