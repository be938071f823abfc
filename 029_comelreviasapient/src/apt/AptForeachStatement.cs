
/*
 * Foreach loop: the iteration variable and the collection expression it walks over.
 */
namespace com.elrevia.sapient.apt
{
public interface AptForeachStatement : AptLoopStatement, AptStatement, AptObject
{

  AptVariable IteratorVariable { get; }
  AptExpression EnumerableCollection { get; }
}
}
