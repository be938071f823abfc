
/*
 * Literal node that holds its value as an object, with typed accessors, the source text and a
 * macro check.
 */
namespace com.elrevia.sapient.apt
{
public interface AptLiteralExpression : AptExpression, AptObject
{
  object Value { get; }
  bool BooleanValue { get; }
  long LongValue { get; }
  int IntValue { get; }
  char CharValue { get; }
  double DoubleValue { get; }
  string StringValue { get; }

  string Text { get; }

  bool isMacro();
}
}
