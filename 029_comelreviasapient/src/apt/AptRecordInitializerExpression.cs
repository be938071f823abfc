
/*
 * Record initializer holding its field assignments as assignment expressions.
 */
namespace com.elrevia.sapient.apt
{
public interface AptRecordInitializerExpression : AptExpression, AptObject
{
  AptAssignmentExpression[] Initializers { get; }
}
}
