
/*
 * Synchronized statement: the expression it synchronizes on and its body.
 */
namespace com.elrevia.sapient.apt
{
public interface AptSynchronizedStatement : AptStatement, AptObject
{

  AptExpression Expression { get; }

  AptStatement Body { get; }
}
}
