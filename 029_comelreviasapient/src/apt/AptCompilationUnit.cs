
/*
 * Compilation unit as a package-like declaration carrying its imports and comments.
 */
namespace com.elrevia.sapient.apt
{
public interface AptCompilationUnit : AptPackage, AptDeclaration, AptObject
{

  AptImport[] Imports { get; }

  AptComment[] Comments { get; }
}
}
