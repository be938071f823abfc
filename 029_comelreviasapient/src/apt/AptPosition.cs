/*
 * Source location with offsets, lines, columns, file path and enclosing scope. It is comparable,
 * and getSubposition derives a narrower range from an offset and a length.
 */
using System;


namespace com.elrevia.sapient.apt
{
public interface AptPosition : IComparable
{
  int StartOffset { get; }
  int EndOffset { get; }
  string FilePath { get; }
  int StartLine { get; }
  int EndLine { get; }
  int StartColumn { get; }
  int EndColumn { get; }
  AptDeclaration Scope { get; }
  AptMethod DeclaringMethod { get; }
  AptClass DeclaringClass { get; }
  string Comment { get; }
  bool SourcePosition { get; }

  AptPosition getSubposition(int offs, int length);

  string ScopeName { get; }
}
}
