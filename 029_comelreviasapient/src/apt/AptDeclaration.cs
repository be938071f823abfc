/*
 * Base contract for declarations: names, modifier sets with one Boolean per modifier, attributes,
 * comments, an analyze hook and audit data kept per type. Modifiers and DeclaredModifiers are both
 * plain ints.
 */
using System;


namespace com.elrevia.sapient.apt
{
public interface AptDeclaration : AptObject
{
  string Name { get; }
  string QualifiedName { get; }
  int Modifiers { get; }
  int DeclaredModifiers { get; }
  bool Public { get; }
  bool Protected { get; }
  bool Internal { get; }
  bool Private { get; }
  bool Static { get; }
  bool Final { get; }
  bool Const { get; }
  bool Mutable { get; }
  bool Unsafe { get; }
  bool ReadOnly { get; }
  bool Synchronized { get; }
  bool Override { get; }
  bool Virtual { get; }
  bool Volatile { get; }
  bool Transient { get; }
  bool Native { get; }
  bool Abstract { get; }
  bool OutParameter { get; }
  bool RefParameter { get; }
  bool OptionalParametersList { get; }
  bool Implicit { get; }
  bool Explicit { get; }

  bool isTopScope();

  /// <summary>
  /// Audit data is fetched and removed by System.Type, but stored by passing only the data object.
  /// </summary>
  AptAuditData getAuditData(Type cls);

  void setAuditData(AptAuditData data);

  void removeAuditData(Type cls);

  AptAttribute[] getAttributes();

  AptComment getDocumentationComment();

  void analyze(AptAnalyzer analyzer);

  AptComment getComment(bool before);
}
}
