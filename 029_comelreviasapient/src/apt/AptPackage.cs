
/*
 * Package declaration: a default-package flag, its classes, and lookup of members or classes by
 * name.
 */
namespace com.elrevia.sapient.apt
{
public interface AptPackage : AptDeclaration, AptObject
{
  bool DefaultPackage { get; }
  AptClass[] Classes { get; }

  AptDeclaration[] getMembers();

  AptDeclaration findMember(string name);

  AptClass findClass(string name);
}
}
