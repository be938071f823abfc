/*
 * Declares the abstract domain for object references. It answers null and non-null queries and
 * array and string checks, gives array length as an integral domain, and tests equality into
 * boolean domains, with bit flags for nullness.
 */
using com.elrevia.sapient.internals.dataflow;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow.values {
  public interface AptObjectDomain : AptValueDomain {
      bool    Null            { get; }
      bool    ArrayDomain     { get; }
      AptType CompileTimeType { get; }

      int  getMask();
      bool containsNull();
      bool containsNonNull();
      bool mayBeNull();
      bool mayBeNonNull();
      bool isStringDomain();

      AptIntegralDomain arrayLengthDomain();

      AptBooleanDomain doEQ(AptObjectDomain domain);
      AptBooleanDomain doNE(AptObjectDomain domain);
  }

  /// <summary>
  /// Each flag is its own bit, so flags combine with OR without overlap; for example, CONTAINS_NULL
  /// | MAY_BE_NON_NULL gives 0x9.
  /// </summary>
  public  struct AptObjectDomain_Fields {
      public const int CONTAINS_NULL = 0x1;
      public const int CONTAINS_NON_NULL = 0x2;
      public const int MAY_BE_NULL = 0x4;
      public const int MAY_BE_NON_NULL = 0x8;
  }
}
