
/*
 * Root model declaration that lists packages and finds packages or classes by name.
 */
namespace com.elrevia.sapient.apt
{
public interface AptModel : AptDeclaration, AptObject
{
  AptPackage[] Packages { get; }

  AptPackage findPackage(string name);

  AptClass findClass(string name);
}
}
