
/*
 * Import of one declaration, with an on-demand flag and an alias string.
 */
namespace com.elrevia.sapient.apt
{
public interface AptImport : AptObject
{
  AptDeclaration ImportedDeclaration { get; }
  bool OnDemand { get; }
  string Alias { get; }
}
}
