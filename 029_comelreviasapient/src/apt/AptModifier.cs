
namespace com.elrevia.sapient.apt
{
/// <summary>
/// Modifier node carrying one integer code. AptModifier_Fields lists these codes; each one is a
/// distinct power of two, so several can be combined with bitwise OR.
/// </summary>
public interface AptModifier : AptObject
{
  int Modifier { get; }
}

/// <summary>
/// Test flags with AND: PUBLIC|STATIC gives 1|16 = 17; 17 &amp; STATIC is 16, which is nonzero,
/// while 17 &amp; PRIVATE is 0.
/// </summary>
public struct AptModifier_Fields
{
  public const int PUBLIC=1;
  public const int PRIVATE=2;
  public const int PROTECTED=4;
  public const int INTERNAL=8;
  public const int STATIC=16;
  public const int FINAL=32;
  public const int SYNCHRONIZED=64;
  public const int VOLATILE=128;
  public const int TRANSIENT=256;
  public const int NATIVE=512;
  public const int ABSTRACT=1024;
  public const int CONST=2048;
  public const int OVERRIDE=4096;
  public const int READONLY=8192;
  public const int UNSAFE=16384;
  public const int VIRTUAL=32768;
  public const int IMPLICIT=65536;
  public const int EXPLICIT=131072;
  public const int OUT=262144;
  public const int REF=524288;
  public const int PARAMS=1048576;
  public const int PROPERTY_DEFAULT=2097152;
  public const int OPERATOR=4194304;
  public const int RESOURCE_STRING=8388608;
  public const int IMPLEMENTS=16777216;
  public const int INLINE=33554432;
  public const int UNNAMED=67108864;
  public const int MUTABLE=134217728;
  public const int GETTER=268435456;
  public const int DELPHI_MESSAGE=536870912;
  /// <summary>
  /// NEW is bit 30, the highest bit a positive int holds, so the next flag has to use the sign bit.
  /// </summary>
  public const int NEW=1073741824;
  /// <summary>
  /// Bit 31: a declaration whose meaning is not resolved yet; rules that judge names skip it.
  /// </summary>
  public const int NEEDS_SEMANTIC_RESOLUTION=unchecked((int)0x80000000);
}
}
