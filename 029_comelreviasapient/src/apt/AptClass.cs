
/*
 * Class-like declaration node offering member lists, name lookups and hierarchy queries. Several
 * member kinds come in pairs such as Fields and AllFields, and the find methods take a
 * searchInherited flag that selects whether base types are searched too. BaseInheritance entries
 * lead to base classes through their InheritedClass, while Descendants and getAncestors walk the
 * hierarchy downward and upward.
 */
namespace com.elrevia.sapient.apt
{
public interface AptClass : AptTemplate, AptDeclaration, AptObject
{
  AptDeclaration[] AllMembers { get; }

  AptVariable[] Fields { get; }

  AptVariable[] AllFields { get; }

  AptProperty[] Properties { get; }

  AptProperty[] AllProperties { get; }

  AptEnum[] Enums { get; }

  AptEnum[] AllEnums { get; }

  AptClass[] InnerClasses { get; }

  AptClass[] AllInnerClasses { get; }

  AptMethod[] Initializers { get; }

  AptMethod[] Methods { get; }

  AptMethod[] AllMethods { get; }

  AptMethod[] Constructors { get; }

  AptMethod Destructor { get; }

  AptMethod[] Delegates { get; }

  AptMethod[] AllDelegates { get; }

  AptMethod[] ExecutableFragments { get; }

  AptVariable[] Components { get; }

  AptInheritance[] BaseInheritance { get; }

  AptClass[] Descendants { get; }
  bool Class { get; }
  bool Interface { get; }
  bool Struct { get; }
  bool String { get; }
  bool Object { get; }
  bool Template { get; }

  AptExpression[] Invariants { get; }

  AptClassPart[] getClassParts();

  AptDeclaration[] getMembers();

  AptDeclaration findMember(string name, bool searchInherited);

  AptDeclaration findVisibleMember(string name);

  AptVariable findField(string name, bool searchInherited);

  AptProperty findProperty(string name, bool searchInherited);

  AptEnum findEnum(string name, bool searchInherited);

  AptClass findInnerClass(string name, bool searchInherited);

  /// <summary>
  /// Looks up by signature string and returns a single method; findMethodByName returns an array
  /// because a name alone can match several overloads.
  /// </summary>
  AptMethod findMethod(string signature, bool searchInherited);

  AptMethod[] findMethodByName(string name, bool searchInherited);

  AptMethod findConstructor(string signature);

  AptMethod findDelegate(string name, bool searchInherited);

  AptClass[] getAncestors();

  /// <summary>
  /// Returns an array, so a class may report more than one superclass.
  /// </summary>
  AptClass[] getSuperClass();

  AptClass[] getFriends();

  bool isDerivedFrom(AptClass type);

  bool isSuperclassMemberAccessible(AptDeclaration member);
  bool Local { get; }
  bool Anonymous { get; }
  bool IsLibrary { get; }
}
}
