/*
 * Walks an APT object tree depth-first, handing each node to the wrapped visitor and then
 * recursing into its children with itself.
 */
namespace com.elrevia.sapient.apt
{
	public class AptRecursiveVisitor:AptVisitor
	{
		private AptVisitor visitor;
		
		public AptRecursiveVisitor(AptVisitor visitor)
		{
			this.visitor = visitor;
		}

		public AptRecursiveVisitor()
		{
			visitor = null;
		}

		public override void  visit(AptObject obj)
		{
			if (obj != null)
			{
				if (visitor != null)
				{
					obj.visit(visitor);
				}
				obj.visitChildren(this);
			}
		}
	}
}
