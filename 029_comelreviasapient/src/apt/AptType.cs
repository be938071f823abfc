
/*
 * Type descriptor with category flags, element and referenced declarations, per-dimension array
 * bounds, language-specific naming, and derivation and assignability checks.
 */
namespace com.elrevia.sapient.apt
{
public interface AptType : AptObject
{
  int NumberOfArrayDimensions { get; }
  bool BuitlinType { get; }
  bool FixedSize { get; }
  bool BooleanType { get; }
  bool IntegerType { get; }
  bool SignedIntegerType { get; }
  bool UnsignedIntegerType { get; }
  bool RealType { get; }
  bool DecimalType { get; }
  bool Interface { get; }
  bool Class { get; }
  bool Struct { get; }
  bool Array { get; }
  bool Pointer { get; }
  bool IsString { get; }
  bool Root { get; }
  bool Enum { get; }
  bool Event { get; }
  bool Delegate { get; }

  AptType ElementType { get; }

  AptDeclaration ReferencedDeclaration { get; }

  AptClass ReferencedClass { get; }

  AptDeclaration ReferencedTemplateDeclaration
  { get; }

  AptClass ReferencedTemplateClass { get; }

  AptObject[] getTemplateParameters();

  /// <summary>
  /// The array-bound methods take a dimension index; NumberOfArrayDimensions gives how many
  /// dimensions can be queried.
  /// </summary>
  bool dimensionIsSet(int index);

  int getLowArrayBound(int index);

  int getHighArrayBound(int index);

  AptExpression getArrayBoundExpression(int index);

  bool isNullable();

  bool isPackage();

  bool isBad();

  bool isConst();

  bool isVolatile();

  /// <summary>
  /// Takes an int language code, the same shape as AptObject.Language.
  /// </summary>
  string getTypeName(int language);

  bool isDerivedFrom(AptType type);

  bool isAssignableTo(AptType type);
}
}
